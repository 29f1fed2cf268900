/*
 * Scrolls one strip of a pair left while the backdrop moves. When it passes MIN_X, it wraps
 * forward so the two strips keep tiling without a gap.
 */
using UnityEngine;

public class bgLoopMovement : MonoBehaviour {

	float INIT_POSITION_X;
	float INIT_POSITION_Y;
	float WIDTH;
	float MIN_X;
	float SPEED;
	float Z;
	Vector3 position;

	public void init(float x, float y, float z, float w, float min_x, float speed) {
		INIT_POSITION_X = x;
		INIT_POSITION_Y = y;
		Z = z;
		WIDTH = w;
		MIN_X = min_x;
		SPEED = speed;

		resetPosition();
	}

	public void resetPosition() {
		position = new Vector3(INIT_POSITION_X,INIT_POSITION_Y,Z);
		transform.position = position;
	}

	void Update () {
		if (Background.isMoving()) {
			position.x = (position.x - (SPEED*Time.deltaTime));
			if(position.x <= MIN_X) {
				
				// Jumping two widths puts the strip right behind its partner, which is one width
				// ahead.
				position.x = (position.x + (2*WIDTH));

			}
			transform.position = position;
		}
	}
}
