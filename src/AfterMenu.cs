using UnityEngine;

/// <summary>
/// Runs the after-game menu's replay and quit buttons as a small state machine that other code
/// drives and reads through the static accessors. reset places and hides both buttons and enters
/// the intro state. The next Update shows them and moves to ready. A click hides them and records
/// START_GAME or BACK_TO_MAIN_MENU. One frame later the state becomes READY_TO_RESET. Start must
/// run before reset, since reset uses the buttons found there.
/// </summary>
public class AfterMenu : MonoBehaviour {
	static MenuActions action;
	static MenuState state;
	
	static buttonScript btnRePlay;
	static buttonScript btnQuit;
	
	public static MenuState getState()
	{
		return state;
	}
	
	public static void setState(MenuState s)
	{
		state=s;
	}	
	
	public static MenuActions getAction()
	{
		return action;
	}
	
	public static void setAction(MenuActions a)
	{
		action=a;
	}
	
	void Start () 
	{
		btnRePlay=(buttonScript) GameObject.Find("buttonRePlay").GetComponent(typeof(buttonScript));
		
		btnQuit=(buttonScript) GameObject.Find("buttonQuit").GetComponent(typeof(buttonScript));
	}
	
	public static void reset()
	{
		btnRePlay.init(new Vector2(0f,0.5f),0,0);
		
		btnQuit.init(new Vector2(0f,-0.5f),3,3);
		
		state=MenuState.MENUSTATE_ANIMATING_INTRO;
		makeMenuButtonsVisible(false);
	}
	
	public void close()
	{
		state =MenuState.MENUSTATE_ANIMATING_CLOSE;
		makeMenuButtonsVisible(false);
	}
	
	void Update () 
	{
		switch(state) {
		case MenuState.MENUSTATE_ANIMATING_INTRO:
			state=MenuState.MENUSTATE_READY;
			makeMenuButtonsVisible(true);
			break;
		case MenuState.MENUSTATE_READY:
			if(btnRePlay.hasBeenClicked())
			{
				close();
				action=MenuActions.START_GAME;
			}
			

			// Both checks run in the same frame, so if both buttons report a click, the quit
			// action overwrites the replay action.
			if(btnQuit.hasBeenClicked())
			{
				close();
				action=MenuActions.BACK_TO_MAIN_MENU;
			}

			break;
		case MenuState.MENUSTATE_ANIMATING_CLOSE:
			state=MenuState.MENUSTATE_READY_TO_RESET;
			break;
		}
	}

	static void makeMenuButtonsVisible(bool b)
	{
		btnRePlay.setVisible(b);

		btnQuit.setVisible(b);
	}
}
