/// <summary>
/// Lists the six game states as enum values, starting from Menu.
/// </summary>
public enum GameState
{
    Menu,
    Select,
    Shop,
    Game,
    Pause,
    Finish
}
