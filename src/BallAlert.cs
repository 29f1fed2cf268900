/*
 * Parks this object at x -100 and brings it to x 0 only while play is running and the score is 4
 * or less.
 */
using UnityEngine;

public class BallAlert : MonoBehaviour {
	
	Vector3 position;

	void Start () {
		position = new Vector3(-100,0,-9.6f);
		transform.position = position;
	}
	
	void Update () {
		if (GameControl.getState() == PlayState.PLAYSTATE_PLAYING && Score.getScore() <= 4) {
			position = new Vector3(0,0,-9.6f);
		} else {
			position = new Vector3(-100,0,-9.6f);
		}
		transform.position = position;
	}
}
