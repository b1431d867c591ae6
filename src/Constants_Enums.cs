/// <summary>
/// Enumerations for GUI screens, game genres, game-over kinds and state phases; each begins at
/// zero, its default.
/// </summary>
public enum GUIState
{
    Inactive = 0,
    MainMenu,
    InGame,
    EndGame,
    Store,
    Stats,
    Pause,
	HowToPlay,
	Missions,
	HighScores,
    Credits
}

public enum GameGenre
{
    Runner = 0,
    Topdown,
    Sidescroller
}

public enum GameOverType
{
    Normal = 0,
    Quit
}

public enum StateEvent
{
    ENTER = 0,
    UPDATE = 1,
    EXIT = 2
}
