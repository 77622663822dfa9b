using System;

/// <summary>
/// A skill's main effect.
/// </summary>
[Serializable]
public class CommonMainSkillData : CommonBaseSkillData
{
    // The attack effect the skill shows.
    public int EffectId;
}
