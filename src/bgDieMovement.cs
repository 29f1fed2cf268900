/*
 * Scrolls a one-way backdrop piece left at its speed. When it passes its left limit, it hands its
 * category and slot to Background.willDestroy for replacement.
 */
using UnityEngine;

public class bgDieMovement : MonoBehaviour {

	float INIT_POSITION_X;
	float INIT_POSITION_Y;
	string CLASS_ID = string.Empty;
	float MIN_X;
	float SPEED;
	float Z;
	int nArray;
	Vector3 position;

	public void init(float x, float y, float z, float min_x, float speed, string classID, int n) {
		INIT_POSITION_X = x;
		INIT_POSITION_Y = y;
		Z = z;
		MIN_X = min_x;
		SPEED = speed;
		CLASS_ID = classID;
		nArray = n;
		position = new Vector3(INIT_POSITION_X,INIT_POSITION_Y,Z);
		transform.position = position;
	}

	void Update () {
		// Clouds keep drifting even while the backdrop is stopped.
		if (Background.isMoving() || (CLASS_ID == "NUBE")) {
			position.x = (position.x - (SPEED*Time.deltaTime));
			// willDestroy destroys this object, but the position is still written this frame
			// because Destroy is deferred.
			if(position.x <= MIN_X) {
				Background.willDestroy(CLASS_ID, nArray);
			}
			transform.position = position;
		}
	}
}
