/*
 * Runs the play-state machine each frame, driving the other static game scripts. While waiting, a
 * start action from the menu readies score, player, ball and music, and closing the tutorial
 * switches to playing. Playing turns to lost as soon as the ball lands or the player dies.
 */
using UnityEngine;

public class GameControl : MonoBehaviour {
	static PlayState state;
	
	void Update () {
		switch (state) {
		case PlayState.PLAYSTATE_WAITING_TO_START:
			if (MainMenu.getAction() == MenuActions.START_GAME) {
				Score.reset();
				PlayerMovement.readyToStart();
				BallMovement.readyToStart();
				Music.stopIntroMusic();
			}
			if (!Tutorial.isShowing()) Tutorial.Show();
			if (Tutorial.hasClosed()) {
				Background.setMoving(true);
				Score.reset();
				Music.playGameMusic();
				state = PlayState.PLAYSTATE_PLAYING;
				GameMaster.setState(GameState.GAMESTATE_PLAY);
			}
		break;
		case PlayState.PLAYSTATE_PLAYING:
			if (BallMovement.hasLost() || PlayerMovement.isDead()) {
				Score.setAddScore(false);
				Background.setMoving(false);
				state = PlayState.PLAYSTATE_LOST;
			}
		break;
		case PlayState.PLAYSTATE_LOST:
			Music.stopGameMusic();
			// Waits for the ball's stop animation and the player's movement to end before
			// recording the game. On the ad path the play state stays LOST. Clearing showAd first
			// keeps the next loss from showing another ad unless the flag is set again.
			if (BallMovement.finishedMoving() && (GameMaster.getState() == GameState.GAMESTATE_PLAY) && PlayerMovement.hasFinishedMoving()) {
				Score.finishedGame();
				if (GameMaster.showAd && Ads.canShowIntersitial()) {
					GameMaster.showAd = false;
					GameMaster.setState(GameState.GAMESTATE_AD);
					Ads.showIntersitial();					
				}
				else {
					GameMaster.setState(GameState.GAMESTATE_AFTERPLAY);
					state = PlayState.PLAYSTATE_BEFORE;
				}
			}
		break;
		}
	}

	public static PlayState getState() {
		return state;
	}

	public static void setState(PlayState s) {
		state = s;
	}

	/// <summary>
	/// Rebuilds the backdrop without scrolling and puts score, player and ball back to their
	/// starting state.
	/// </summary>
	public static void reset() {
		Score.reset();
		Background.reset(false);
		PlayerMovement.reset();
		PlayerMovement.readyToStart();
		BallMovement.readyToStart();
	}

	public static void willStartGame() {
		state = PlayState.PLAYSTATE_WAITING_TO_START;
	}
}
