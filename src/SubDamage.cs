/// <summary>
/// One effect of one skill use on one target: damage, a heal, or a status with its turns.
/// </summary>
public class SubDamage
{
    public SkillTypes damageType;
    public TargetTypes targetType;
    public IBattleObject target;
    // The target the hit was aimed at, when a protector took it instead.
    public IBattleObject protecter;
    public int param;
    public int turn;
    public bool isCritical;
    public Skill.Tolerance tolerance;
}
