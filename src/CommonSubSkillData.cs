using System;
using MasterData;

/// <summary>
/// An extra effect of a skill: it takes effect when its condition holds and its Rate (percent)
/// roll succeeds.
/// </summary>
[Serializable]
public class CommonSubSkillData : CommonBaseSkillData
{
    // The damage skills name the no-condition value this way.
    public static class ConditionTypes
    {
        public const ConditionType None = ConditionType.NONE;
    }

    public int Rate;
    public ConditionType ConditionType;
    public int ConditionValue;
}
