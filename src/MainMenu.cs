/*
 * Runs the title menu as a static state machine. reset starts the intro music, returns the player,
 * ball and background to the menu, and replays the intro animation with the buttons hidden. Update
 * shows Play once both the intro animation and the first intro music have finished, then polls
 * clicks. Play closes the menu with START_GAME, and one frame later the state becomes
 * READY_TO_RESET for GameMaster to act on. Buy sets loadingBuy, which blocks all clicks until
 * finishedBuying is called.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	private static MenuActions action;
	private static MenuState state;
	
	private static buttonScript btnPlay;
	private static buttonScript btnBuy;
	private static buttonScript btnMore;
	
	private static bool loadingBuy = false;
	
	private static MainMenu_Init initAnimation;
	
	public static MenuState getState(){
		return state;
	}
	
	public static MenuActions getAction(){
		return action;	
	}
	
	// Use this for initialization
	void Start () {
		initAnimation = GameObject.Find("MainMenu_Init").GetComponent(typeof(MainMenu_Init)) as MainMenu_Init;
		btnPlay = GameObject.Find("buttonPlay").GetComponent(typeof(buttonScript)) as buttonScript;
		btnBuy = GameObject.Find("buttonBuy").GetComponent(typeof(buttonScript))  as buttonScript;
		btnMore = GameObject.Find("buttonMore").GetComponent(typeof(buttonScript))  as buttonScript;
		
		// The arguments are the visible position and the up and down sprite indices into the
		// shared button sheet.
		btnPlay.init(new Vector2(0, 0.5f), 0, 0);
		btnBuy.init(new Vector2(0, -0.5f), 1, 1);
		btnMore.init(new Vector2(0, -1.5f), 2, 2);
		
	}
	
	public static void reset(){
		Music.playIntroMusic();
		PlayerMovement.resetToMenu();
		BallMovement.resetToMenu();
		Background.reset(false);

		state = MenuState.MENUSTATE_ANIMATING_INTRO;
		action = MenuActions.NONE;
		
		initAnimation.reset();
		
		makeMenuButtonsVisible(false);
		
		initAnimation.setPlay(true);
	}
	
	public void close(){
		state = MenuState.MENUSTATE_ANIMATING_CLOSE;
		
		makeMenuButtonsVisible(false);
	}
	
	// Update is called once per frame
	void Update () {
		switch(state){
		case MenuState.MENUSTATE_ANIMATING_INTRO:
			if(initAnimation.hasFinished()) {
				if(Music.hasFinishedFirstIntro()) {
					makeMenuButtonsVisible(true);
					state = MenuState.MENUSTATE_READY;
				}
			}
			break;
		case MenuState.MENUSTATE_READY:
			
			// More and Buy are re-checked every ready frame, so they appear or vanish as ad and
			// billing status change. Buy needs billing started and ready, and ads still active.
			btnMore.setVisible(Ads.canShowMoreApps());
			
			if(UnibilScript.started() && UnibilScript.ready() && Ads.haveAds()) {
				btnBuy.setVisible(true);
			}else{
				btnBuy.setVisible(false);
			}
			
			// While a purchase is pending, none of the three buttons reacts.
			if(Ads.canClick() && !loadingBuy){
				if(btnPlay.hasBeenClicked()) {
					close();
					action = MenuActions.START_GAME;
				}
				if(btnBuy.hasBeenClicked()) {
					loadingBuy = true;
					
					BuyAlert.showAlert();
				}
				if(btnMore.hasBeenClicked()) {
					Ads.moreApps();
				}
			}
			break;
		// The closing state lasts exactly one frame before the menu signals it is ready to reset.
		case MenuState.MENUSTATE_ANIMATING_CLOSE:
			state = MenuState.MENUSTATE_READY_TO_RESET;
			break;
		}
	}
	
	/// <summary>
	/// Passing true shows only Play. More and Buy are only ever hidden here, and the READY checks
	/// decide when they show.
	/// </summary>
	private static void makeMenuButtonsVisible(bool b) {
		btnPlay.setVisible(b);
		
		if(!b){
			btnMore.setVisible(b);
			btnBuy.setVisible(b);
		}
	}
	
	public static void finishedBuying() {
		loadingBuy = false;
	}
}
