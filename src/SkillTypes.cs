/// <summary>
/// What a skill or a status does. The values are the skill type codes of the master data.
/// </summary>
public enum SkillTypes
{
    /// <summary>
    /// The default of any unset SkillTypes field, such as a new CommonBaseSkillData's SkillType.
    /// </summary>
    NONE = 0,

    // Damage
    PYS_DAMAGE = 1,
    /// <summary>
    /// Codes come from the master data, so renumbering a member changes which skill it reads as;
    /// codes 17 to 20, 43 to 50 and 63 to 70 have no name.
    /// </summary>
    MAGIC_DAMAGE = 2,
    FIX_DAMAGE = 3,
    CARD_PYS_DAMAGE = 4,
    ENEMY_HP_RATE_DAMAGE = 5,
    MAGIC_SWORD = 6,
    PYS_BUF_DAMAGE = 7,
    MAG_BUF_DAMAGE = 8,
    MY_DAMAGE = 9,
    MY_DAMAGE_RATE = 10,

    // Recovery
    RECOVERY = 11,
    REGENERATION = 12,
    RECOVERY_DAMAGE_VALUE = 13,
    RECOVERY_DAMAGE_VALUE_STATE = 14,
    RECOVERY_BUF = 15,
    RECOVERY_DEBUF = 16,

    // Stats up and down
    PYS_ATK_BUF = 21,
    /// <summary>
    /// Codes 21 to 32 come in threes (physical, magical and all) for attack up, defence up, attack
    /// down and defence down; each three is one of CommonBaseSkillData's buff and debuff tests.
    /// </summary>
    MAG_ATK_BUF = 22,
    ALL_ATK_BUF = 23,
    PYS_DEF_BUF = 24,
    MAG_DEF_BUF = 25,
    ALL_DEF_BUF = 26,
    PYS_ATK_DEBUF = 27,
    MAG_ATK_DEBUF = 28,
    ALL_ATK_DEBUF = 29,
    PYS_DEF_DEBUF = 30,
    MAG_DEF_DEBUF = 31,
    ALL_DEF_DEBUF = 32,
    ONE_TARGET_BUF = 33,
    COLLECT_PYS_ATK = 34,
    SP_FIRE_BUF = 35,
    SP_ICE_BUF = 36,
    SP_WIND_BUF = 37,
    SP_HOLY_BUF = 38,
    SP_DERK_BUF = 39,
    SP_PYS_BUF = 40,
    SP_MAG_BUF = 41,
    SP_REC_BUF = 42,

    // Other states
    POISON = 51,
    DAMAGE_POISON = 52,
    COUNTER_PYS = 53,
    COUNTER_MAG = 54,
    PROTECT = 55,
    HOLD_ON_HP = 56,
    COST_DOWN = 57,
    MESSAGE_SKILL = 58,
    ATR_CHANGE = 59,
    ALL_SHIELD = 60,
    PYS_SHIELD = 61,
    MAG_SHIELD = 62,

    // Sub-skill effects
    ALL_TARGET = 71,
    ADD_TURN = 72,
    ADD_SKILL_VALUE = 73,
    ADD_SKILL_HP_VALUE = 74,
    CHAIN_BUFF = 75,
    DAMAGE_BUF = 76,
    CRITICAL_UP = 77,
    CRITICAL_ADD_VALUE = 78,
    PHYSICAL_DEF_NEGLECT = 79,
    MAGIC_DEF_NEGLECT = 80,
    ENEMY_CARD_REC = 81,
    STOP = 82,
    NOT_STOP = 83,
    DRAW = 84,
    DRAW_DOWN = 85,
}
