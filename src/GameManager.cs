/// <summary>
/// Game-wide state: daily or regular play, the main menu and the tutorial.
/// </summary>
public static class GameManager {

	// Set by the menu when the daily game is chosen.
	public static bool playingDaily = false;
	// Set by the tutorial while it runs.
	public static bool tutorialMode = false;
	static bool mainMenu = true;

	static GameManager () {
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent> (e => mainMenu = false);
		EventManager.Instance.AddListener<GameEventType.QuitGame> (e => mainMenu = true);
	}

	public static bool inMainMenu () {
		return mainMenu;
	}

	public static bool tutorialModeOn () {
		return tutorialMode;
	}
}
