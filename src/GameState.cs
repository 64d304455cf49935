/// <summary>
/// Where a round stands; MenuManager holds the current one.
/// </summary>
public enum GameState
{
    Pregame,
    InGame,
    GameOver,
    Pause
}
