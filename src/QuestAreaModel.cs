/// <summary>
/// A quest area (the area master's questAreaTypeId).
/// </summary>
public class QuestAreaModel
{
    public enum eAreaType
    {
        NORMAL = 1,
        EXTRA = 2,
        EXTRA2 = 3,
    }
}
