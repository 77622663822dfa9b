/// <summary>
/// What one scene leaves for the next, held by SystemManager.
/// </summary>
public class AppData
{
    public GameManager.GameMode gameMode;
}
