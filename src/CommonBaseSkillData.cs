/*
 * Holds one skill's master-data values and sorts the skill into groups by SkillType. Each
 * Is...Skill test checks its own fixed list of codes, so a new type belongs to a group only after
 * it is added to that test. GetMainValue returns MainValue as stored, whatever MainValueType
 * holds.
 */
using System;

/// <summary>
/// What a main skill and a sub-skill share, as the skill master data holds it.
/// </summary>
[Serializable]
public class CommonBaseSkillData
{
    public enum ValueTypes
    {
        Normal = 0,
        // The main value is the whole effect, whatever the user's stats.
        Luck = 1,
    }

    public int Id;
    public SkillTypes SkillType;
    public TargetTypes TargetType;
    public ValueTypes MainValueType;
    public int MainValue;
    public float SubValue;
    public int Turn;

    public int GetMainValue()
    {
        return MainValue;
    }

    /// <summary>
    /// Only these eight damage codes count; MY_DAMAGE and MY_DAMAGE_RATE return false though they
    /// sit among the damage codes of SkillTypes.
    /// </summary>
    public bool IsAttackSkill()
    {
        switch (SkillType)
        {
            case SkillTypes.PYS_DAMAGE:
            case SkillTypes.MAGIC_DAMAGE:
            case SkillTypes.FIX_DAMAGE:
            case SkillTypes.CARD_PYS_DAMAGE:
            case SkillTypes.ENEMY_HP_RATE_DAMAGE:
            case SkillTypes.MAGIC_SWORD:
            case SkillTypes.PYS_BUF_DAMAGE:
            case SkillTypes.MAG_BUF_DAMAGE:
                return true;
        }

        return false;
    }

    /// <summary>
    /// RECOVERY_BUF is not included here; IsRecBufSkill tests it alone, so no single type passes
    /// both.
    /// </summary>
    public bool IsRecSkill()
    {
        return SkillType == SkillTypes.RECOVERY || SkillType == SkillTypes.REGENERATION;
    }

    public bool IsRecBufSkill()
    {
        return SkillType == SkillTypes.RECOVERY_BUF;
    }

    public bool IsAtkBufSkill()
    {
        return SkillType == SkillTypes.PYS_ATK_BUF || SkillType == SkillTypes.MAG_ATK_BUF || SkillType == SkillTypes.ALL_ATK_BUF;
    }

    public bool IsDefBufSkill()
    {
        return SkillType == SkillTypes.PYS_DEF_BUF || SkillType == SkillTypes.MAG_DEF_BUF || SkillType == SkillTypes.ALL_DEF_BUF;
    }

    public bool IsAtkDebufSkill()
    {
        return SkillType == SkillTypes.PYS_ATK_DEBUF || SkillType == SkillTypes.MAG_ATK_DEBUF || SkillType == SkillTypes.ALL_ATK_DEBUF;
    }

    public bool IsDefDebufSkill()
    {
        return SkillType == SkillTypes.PYS_DEF_DEBUF || SkillType == SkillTypes.MAG_DEF_DEBUF || SkillType == SkillTypes.ALL_DEF_DEBUF;
    }
}
