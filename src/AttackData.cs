using System.Collections.Generic;

/// <summary>
/// One attack chosen for the round: who plays which card (null for an enemy's own skill), its
/// skill and its targets.
/// </summary>
public class AttackData
{
    public IBattleObject attacker;
    public MonsterData card;
    public CommonSkillData skill;
    public List<IBattleObject> targets;
    // What the attack does, when it was worked out before it plays (poison ticks); else null.
    public BattleDamageOffsetList damageOffsetList;

    public AttackData(IBattleObject attacker, MonsterData card, CommonSkillData skill, List<IBattleObject> targets)
    {
        this.attacker = attacker;
        this.card = card;
        this.skill = skill;
        this.targets = targets;
    }
}
