/*
 * Two bird objects, typed 1 and 2, take turns crossing the screen from level 4 on. Each bird moves
 * left at 5 units per second along its own parabola and plays its sound once when x drops below 3.
 * On reaching -6 it is sent back to a start x that depends on the level, and the turn passes to
 * the other bird. On the title and tutorial screens, and below level 4, both birds are parked off
 * screen at x 16.
 */
using UnityEngine;

public class Bird : MonoBehaviour {

	public int type;
	static int turn = 1;
	private const float FREQUENCY_LEVEL_2 = 16f;
	private const float FREQUENCY_LEVEL_3 = 14f;
	private const float FREQUENCY_LEVEL_4 = 12f;

	Vector3 position;
	Vector3 speed;
	bool hasSpoken = false;

	void Start () {
	
		position = new Vector3(5,5,-5);
	
	}
	

	void Update () {

		if ((GameMaster.getState() == GameState.GAMESTATE_TITLE) || (GameMaster.getState() == GameState.GAMESTATE_TUTORIAL)) {
			if (type == 1) position = new Vector3(FREQUENCY_LEVEL_2,5,-5);
			if (type == 2) position = new Vector3(FREQUENCY_LEVEL_2,0,-5);
			transform.position = position;
			return;
		}

		if (Music.getLevel() < 4) {
			turn = 1;
			hasSpoken = false;
			if (type == 1) position = new Vector3(FREQUENCY_LEVEL_2,5,-5);
			if (type == 2) position = new Vector3(FREQUENCY_LEVEL_2,0,-5);
			transform.position = position;
			return;	
		}

		if (type == turn) {

			// Birds advance only during play on levels other than 5 and 7. Otherwise a bird
			// already past x 5 keeps flying, so it finishes its crossing.
			if ((GameControl.getState() == PlayState.PLAYSTATE_PLAYING) && (Music.getLevel() != 5) && (Music.getLevel() != 7))
				position.x = position.x - (5*Time.deltaTime);
			else {
				if (position.x < 5) {
					position.x = position.x - (5*Time.deltaTime);
				}
			}

			if ((!hasSpoken) && (position.x < 3) && (GameControl.getState() == PlayState.PLAYSTATE_PLAYING)){ 
				if (type == 1) SFX.playSFX(2);
				if (type == 2) SFX.playSFX(1);

				hasSpoken = true;
			}
			// At x 0 bird 1 sits at height 1.25 and bird 2 at 0.25. At x -6 they reach 3.25 and
			// 6.25.
			if (type == 1) position.y = 1+(((position.x/3)+0.5f)*((position.x/3)+0.5f));
			if (type == 2) position.y = ((position.x/3)-0.5f)*((position.x/3)-0.5f);

			// Moving at 5 units per second, a restart from 16 takes 4.4 s to reach -6, from 14 it
			// takes 4 s, and from 12 it takes 3.6 s. At levels 5 and 7, or outside play, the bird
			// is held at -6.
			if (position.x <= -6) {

				if ((GameControl.getState() == PlayState.PLAYSTATE_PLAYING) && (Music.getLevel() != 5) && (Music.getLevel() != 7)){
					hasSpoken = false;
					if (Music.getLevel() == 4) {
						position.x = FREQUENCY_LEVEL_2;
					}
					
					if (Music.getLevel() == 6) {
						position.x = FREQUENCY_LEVEL_3;
					}
					
					if (Music.getLevel() >= 8) {
						position.x = FREQUENCY_LEVEL_4;
					}
					BallMovement.allowBird();
					if (turn == 1) turn = 2;
					else turn = 1;
				}
				else {
					position.x = -6;
				}

			}
			
			transform.position = position;
		}
	}
}
