using System;

/// <summary>
/// A skill's main effect.
/// </summary>
[Serializable]
public class CommonMainSkillData : CommonBaseSkillData
{
}
