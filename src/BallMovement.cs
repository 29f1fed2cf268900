/*
 * Moves the ball with hand-rolled gravity and keeps all its state static, so the static reset and
 * query methods can reach it. On the title screen the ball only slides horizontally with decaying
 * speed. In play it stays parked until the score passes 4, then falls from its start point. Once
 * past MIN_X its x is clamped to the court, and touching the sand marks the game lost and switches
 * the animator. Start must run before any static method, because it fetches the Animator and the
 * player script those methods use.
 */
using UnityEngine;

public class BallMovement : MonoBehaviour {

	public const float GRAVITY = 10f;
	public const float SAND_Y = -3.5f;
	public const float OK_Y = -1.8f;
	public const float MAX_X = 2.2f;
	public const float MIN_X = -2.2f;
	public const float START_X = -4.2f;
	public const float START_Y = 0f;

	/// <summary>
	/// Shared by every BallMovement instance, so the static methods act on the same ball.
	/// </summary>
	static Vector3 position;
	static Vector3 speed;
	static Vector3 gravity;
	static bool lost = false;
	static bool bird;
	static Animator ballAnimator;
	static PlayerMovement playerMovement;
	static bool startAnimation;

	void Start () {
		playerMovement = (PlayerMovement)GameObject.Find("Miguelinho").GetComponent(typeof (PlayerMovement));
		ballAnimator = (Animator)GetComponent(typeof (Animator));
		reset();
	}

	/// <summary>
	/// Moves the ball 7 units to whichever side it is already on and stops its horizontal motion.
	/// </summary>
	public static void changeDirectioninMenu() {
		if (position.x > 0) {
			position.x = 7;
			speed.x = 0;
		}	
		else {
			position.x = -7;
			speed.x = 0;
		}
	}

	public void reset() {
		lost = false;
		position = new Vector3(-9,SAND_Y,-1);
		speed = new Vector3(10,0,0);
		gravity = new Vector3(0,-GRAVITY,0);
		startAnimation = false;
		ballAnimator.SetInteger("state", 10);
		transform.position = position;
	}

	public static void resetToMenu() {
		lost = false;
		position = new Vector3(-9,SAND_Y,-1);
		speed = new Vector3(10,0,0);
		gravity = new Vector3(0,-GRAVITY,0);
		ballAnimator.SetInteger("state", 10);
	}

	void Update () {
		if (GameMaster.getState() == GameState.GAMESTATE_TITLE) {
			// Multiplies speed by 0.9 each frame, so 10 drops to about 3.5 after ten frames. The
			// decay depends on frame rate.
			speed.x = speed.x * 0.9f;
			position = position + (speed*Time.deltaTime);
			transform.position = position;
			return;
		}
		// The ball stays put until the score exceeds 4. It then falls under gravity, and clamping
		// only starts once x passes MIN_X.
		if (!startAnimation) {
			if (Score.getScore() > 4) {
				speed = speed + (gravity*Time.deltaTime);
				position = position + (speed*Time.deltaTime);
				
				if (position.x > MIN_X) startAnimation = true;
			}
			transform.position = position;
		} else {

			if (!lost) {
				speed = speed + (gravity*Time.deltaTime);
				position = position + (speed*Time.deltaTime);
			}

			// Confines the ball to x between -2.2 and 2.2.
			if (position.x < MIN_X) position.x = MIN_X; 
			if (position.x > MAX_X) position.x = MAX_X;

			// The lost flag makes the landing sound, the animator switch and the y snap happen
			// once per fall.
			if ((position.y <= SAND_Y) && (!lost)) {
				SFX.playSFX(4);
				position.y = SAND_Y;
				lost = true;
				ballAnimator.SetInteger("state", 1);	
			}
			transform.position = position;
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (GameMaster.getState() == GameState.GAMESTATE_TITLE) {
			if (PlayerMovement.goingRight()) {
				speed = new Vector3(10,0,0);
				transform.localScale = new Vector3(1,1,1);
			}
			else {
				speed = new Vector3(-10,0,0);
				transform.localScale = new Vector3(-1,1,1);
			}
			
		}
		if (GameMaster.getState() == GameState.GAMESTATE_PLAY) {
			if (((coll.gameObject.tag == "Player") && (!lost) && (!PlayerMovement.isDead()))) {
				// The player's script turns the hit height and head offset into the new vertical
				// and horizontal speed.
				speed.y = playerMovement.getJumpPercent(position.y);
				speed.x = playerMovement.getHeadPercentRelativeTo(position.x);
				// At a wall corner the horizontal speed is forced to point back into the court.
				if (PlayerMovement.isOnLeftCorner()) {
					if (speed.x < 0) speed.x = speed.x * -1;
				}

				if (PlayerMovement.isOnRightCorner()) {
					if (speed.x > 0) speed.x = speed.x * -1;
				}
				bird  = false;
			}
			if (((coll.gameObject.tag == "Bird") && (!lost) && (!PlayerMovement.isDead()))) {
				// The bird flag stops a lingering overlap from reversing the ball again. A player
				// hit or allowBird clears it.
				if (bird == false) {
					speed.x = speed.x * -1;
					speed.y = speed.y * -1;
					bird = true;
				}
			}
		}
	}

	public static void allowBird() {
		bird = false;
	}

	public static bool hasLost() {
		return lost;
	}

	public static bool finishedMoving() {
		// nameHash is compared with the hash of the full layer-and-state path of the stop
		// animation.
		int stateCode = ballAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
		if (stateCode == Animator.StringToHash ("Base Layer.Ball stop"))
			return true;
		return false;
	}

	/// <summary>
	/// Puts the ball back at its start point with speed (2, 6). The animator returns to state 10
	/// only if it was in the landed state 1.
	/// </summary>
	public static void readyToStart() {
		lost = false;
		position = new Vector3(START_X,START_Y,0);
		speed = new Vector3(2,6,0);
		startAnimation = false;
		if (ballAnimator.GetInteger("state") == 1)
			ballAnimator.SetInteger("state", 10);
	}
}
