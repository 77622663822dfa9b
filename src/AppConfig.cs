/// <summary>
/// The game's shared settings and kinds.
/// </summary>
public class AppConfig
{
    // Orders of the card lists.
    public enum SORT_TYPE
    {
        LEVEL,
    }
}
