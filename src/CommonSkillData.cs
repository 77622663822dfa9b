using System;

/// <summary>
/// One skill of the master data: a main effect and its sub-skills.
/// </summary>
[Serializable]
public class CommonSkillData
{
    public int Id;
    public string Name;
    public CommonMainSkillData MainSkill;
    public CommonSubSkillData[] SubSkill = new CommonSubSkillData[0];

    public bool IsAttackSkill()
    {
        return MainSkill.IsAttackSkill();
    }

    public bool IsDebufSkill()
    {
        return MainSkill.IsAtkDebufSkill() || MainSkill.IsDefDebufSkill() || MainSkill.SkillType == SkillTypes.RECOVERY_DEBUF || MainSkill.SkillType == SkillTypes.POISON;
    }

    public TargetTypes GetTargetType()
    {
        return MainSkill.TargetType;
    }

    /// <summary>
    /// The sum of the main values of the sub-skills of this type, whatever their conditions.
    /// </summary>
    public int GetAddSubValue(SkillTypes type)
    {
        int value = 0;

        foreach (var subSkill in SubSkill)
        {
            if (subSkill != null && subSkill.SkillType == type)
            {
                value += subSkill.GetMainValue();
            }
        }

        return value;
    }
}
