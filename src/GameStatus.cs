/// <summary>
/// Start is the in-game state, set on every level load.
/// </summary>
public enum GameStatus
{
    Start,
    Pause,
    Win,
    Loose,
    Exit,
}
