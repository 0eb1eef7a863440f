/// <summary>
/// Whether a round is running (SceneController).
/// </summary>
public enum GameState
{
    Playing,
    GameOver
}
