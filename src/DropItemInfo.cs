/// <summary>
/// One reward a quest result gives.
/// </summary>
public class DropItemInfo
{
    // goodsTypeId: eDropGoodsType for cards.
    public int type;
    public int id;
    public int value;
    public bool isNewFlag;
    public int level;
    public int luck;
    // The user card's sequence id; 0 when the reply gives none.
    public int cardSequenceId;
    public eDropItemOpenType openType;
}
