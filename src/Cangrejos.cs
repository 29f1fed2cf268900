/*
 * A crab shown from level 6 on walks left at 1 unit per second from x 5 and stops at 2.5. It jumps
 * when Jump is called and kills the player on contact during play. Below level 6 it is reset to
 * its start point.
 */
using UnityEngine;

public class Cangrejos : MonoBehaviour {

    static Vector3 position;
	static Vector3 speed;
	static bool jump;
	static bool isVisible;
	
	void Start () {
		
		position = new Vector3(5,-3.15f);
		speed = new Vector3(-1,0);
		transform.position = position;
	
	}
	
	void Update () {
		if (Music.getLevel() >= (6)) {
			isVisible = true;
			if (position.x < 2.5f) {
				speed.x = 0f;
				position.x = 2.5f;

			}

			position = position + (speed*Time.deltaTime);
			transform.position = position;
			if (jump) {
				// Gravity here is 20. With a launch speed of 6.5 the crab rises about 1.06 units
				// and lands after about 0.65 s.
				speed.y = speed.y - (10*2*Time.deltaTime);
				// Landing snaps the crab back to ground height -3.15 and ends the jump.
				if (position.y <= (-3.15)) {
					speed.y = 0;
					position.y = -3.15f;
					jump = false;
				}
			}
		}
		else {
			isVisible = false;
			position = new Vector3(5,-3.15f);
			speed = new Vector3(-1,0);
			transform.position = position;

		}
	}

	public static void Jump() {
		if (isVisible) {
			jump = true;
			speed.y = 6.5f;
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (GameControl.getState() == PlayState.PLAYSTATE_PLAYING) {
			if (coll.gameObject.tag == "Player") {
				PlayerMovement.Die("Cangrejo");
			}
		}
}
}
