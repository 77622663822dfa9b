/// <summary>
/// The search quest that was run.
/// </summary>
public class SearchQuestDto
{
    public int id;
    public int weekDayId;
    public int searchQuestRankId;
    public string name;
    public int backgroundId;
}
