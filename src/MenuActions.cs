/// <summary>
/// Three menu outcomes: none, start a game, or back to the main menu.
/// </summary>
public enum MenuActions {
	NONE,
	START_GAME,
	BACK_TO_MAIN_MENU
}
