public class AppConfig
{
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
}
