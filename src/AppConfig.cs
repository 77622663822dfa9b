/// <summary>
/// The game's shared settings and kinds.
/// </summary>
public class AppConfig
{
    // Where the request layer sends to: the game server (its stand-in on this machine).
    public static string SERVER_URL = "http://127.0.0.1:8080";

    public enum ATTRIBUTE
    {
        NORMAL = 0,
        FIRE = 1,
        WATER = 2,
        WIND = 3,
        HOLY = 4,
        DARK = 5,
    }

    // Orders of the card lists.
    public enum SORT_TYPE
    {
        LEVEL,
    }

    // Text colours of LabelColorRuleComponent.
    public enum eLineColorType
    {
        Red,
        Brown,
        Faint,
    }

    // Outline colours of LabelColorRuleComponent.
    public enum eEffectColorType
    {
        DarkBrown,
        Faint,
        Gray,
        Green,
    }

    public enum eGuildTypeId
    {
        Guild = 1,
        Alone = 2,
    }
}
