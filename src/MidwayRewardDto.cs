/// <summary>
/// A reward found on the way through a search quest.
/// </summary>
public class MidwayRewardDto
{
    public int id;
    public int searchQuestId;
    public int goodsTypeId;
    public int goodsId;
    public int amount;
    public int exp;
    public int questActionPoint;
    public int rate;
    public int enemyId;
    public int prefabId;
    public float scale;
}
