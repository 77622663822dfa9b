/// <summary>
/// The server's goods type ids (goodsTypeId) of the rewards that are cards.
/// </summary>
public enum eDropGoodsType
{
    CARD_BASE = 2,
    CARD_TARGET = 4,
}
