/// <summary>
/// The reward at the end of a search quest.
/// </summary>
public class FinalRewardDto
{
    public int id;
    public int searchQuestId;
    public int goodsTypeId;
    public int goodsId;
    public int amount;
    public int level;
    public int luck;
    public int rate;
    public int searchQuestRewardRarityId;
    public int userCardSequenceId;
    public bool isNewCard;
}
