namespace MasterData
{
    /// <summary>
    /// When a sub-skill takes effect. The values are the condition codes of the skill master data.
    /// </summary>
    public enum ConditionType
    {
        NONE = 0,
        CHAIN_MORE = 1,
        CHAIN_LESS = 2,
        HP_MORE = 3,
        HP_LESS = 4,
        TURN_MORE = 5,
        TURN_LESS = 6,
        ENEMY_POISON = 7,
        MY_POISON = 8,
        MY_CARD_MORE = 9,
        MY_CARD_LESS = 10,
        ATTRIBUTE_CARD_MORE = 11,
        ATTRIBUTE_CARD_LESS = 12,
        SUPPORT_CARD_MORE = 13,
        SUPPORT_CARD_LESS = 14,
        MY_DISTURB_MORE = 15,
        TARGET_ATR_FIRE = 16,
        TARGET_ATR_ICE = 17,
        TARGET_ATR_WIND = 18,
        TARGET_ATR_LIGHT = 19,
        TARGET_ATR_DARK = 20,
    }
}
