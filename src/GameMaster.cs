/*
 * Runs the top-level game flow as a static state that other scripts read and set, advancing once
 * per frame. LOADING resets the main menu and moves to TITLE. TITLE waits for the main menu to
 * reach READY_TO_RESET with START_GAME, then starts a game in TUTORIAL. AD waits for the
 * interstitial and then moves to AFTERPLAY. AFTERPLAY drives the after-play menu to restart or
 * return to the title. Any other state is left to other scripts.
 */
using UnityEngine;

public class GameMaster : MonoBehaviour {
	public static GameState state;
	public GUISkin skin;
	public static bool firstRun = true;
	public static bool showAd = false;
	public static int maxScore = 0;
	
	public static GameState getState(){
		return state;	
	}
	
	public static void setState(GameState s){
		state = s;
	}
	
	// Update is called once per frame
	void Update () {
		switch(state){
		case GameState.GAMESTATE_LOADING:
			MainMenu.reset();
			state = GameState.GAMESTATE_TITLE;
			break;
		case GameState.GAMESTATE_TITLE:
			if(MainMenu.getState() == MenuState.MENUSTATE_READY_TO_RESET){
				var action = MainMenu.getAction();
				// showAd only ever turns on here, so Ads.willGameHaveAds is asked only while it is
				// still false.
				if(action == MenuActions.START_GAME){
					if(!showAd)
						showAd = Ads.willGameHaveAds();
                    GameControl.willStartGame();
					state = GameState.GAMESTATE_TUTORIAL;
				}
			}
			break;
		// Leaving the ad also puts play back to PLAYSTATE_BEFORE, so the after-play menu starts
		// from a stopped game.
		case GameState.GAMESTATE_AD:
			if(Ads.isFinishedWithIntersitial()){
				state = GameState.GAMESTATE_AFTERPLAY;
				GameControl.setState(PlayState.PLAYSTATE_BEFORE);
			}
			break;
		case GameState.GAMESTATE_AFTERPLAY:
			switch(AfterMenu.getState()){
				// The first AFTERPLAY frame finds the menu NOT_STARTED and resets it. Later frames
				// wait for a chosen action.
				case MenuState.MENUSTATE_NOT_STARTED:
					AfterMenu.reset();
					break;
				case MenuState.MENUSTATE_READY_TO_RESET:
					switch(AfterMenu.getAction()){
					case MenuActions.START_GAME:
							if(!showAd)
								showAd = Ads.willGameHaveAds();
							GameControl.reset();
                        GameControl.willStartGame();
							setState(GameState.GAMESTATE_TUTORIAL);
							// Returning the after-play menu to NOT_STARTED lets the next AFTERPLAY
							// visit reset it again.
							AfterMenu.setState(MenuState.MENUSTATE_NOT_STARTED);
						break;
					case MenuActions.BACK_TO_MAIN_MENU:
							MainMenu.reset();
						setState(GameState.GAMESTATE_TITLE);
						AfterMenu.setState(MenuState.MENUSTATE_NOT_STARTED);
						AfterMenu.setAction(MenuActions.NONE);
						break;
					default:
						break;
					}
					break;
			}
				break;
		default:
			break;
		}
		
	}
	
	void OnGUI() {
        GUI.skin = skin;
    }
	

}
