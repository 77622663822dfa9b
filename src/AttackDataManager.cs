using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The attacks chosen for the round, and the card counts the skill conditions ask about.
/// </summary>
[Serializable]
public class AttackDataManager
{
    List<AttackData> attackDataList = new List<AttackData>();

    public void Add(AttackData data)
    {
        attackDataList.Add(data);
    }

    public List<AttackData> GetAttackData()
    {
        return attackDataList;
    }

    public void AllRemove()
    {
        attackDataList.Clear();
    }

    /// <summary>
    /// The jobs' side plays first, then the enemies', each in the order the attacks were chosen.
    /// </summary>
    public void Srot()
    {
        Srot(true);
    }

    /// <summary>
    /// isMyFarst false puts the enemies' side first.
    /// </summary>
    public void Srot(bool isMyFarst)
    {
        attackDataList = attackDataList.OrderBy(t => isMyFarst ? (int)t.attacker.GetKind() : -(int)t.attacker.GetKind()).ToList();
    }

    /// <summary>
    /// The order Srot() gives: the jobs' attacks before the enemies'.
    /// </summary>
    public static int CompareKind(AttackData obj, AttackData obj2)
    {
        return obj.attacker.GetKind() - obj2.attacker.GetKind();
    }

    int CountCards(Predicate<AttackData> match)
    {
        return attackDataList.FindAll(t => t.card != null && match(t)).Count;
    }

    /// <summary>
    /// Cards played by the jobs' side.
    /// </summary>
    public int GetMyTeamCardNum()
    {
        return CountCards(t => t.attacker.GetKind() == GameConfig.ACTOR_KIND.JOB);
    }

    public int GetEnemyTeamCardNum()
    {
        return CountCards(t => t.attacker.GetKind() != GameConfig.ACTOR_KIND.JOB);
    }

    public int GetUseCardNum(IBattleObject attacker)
    {
        return CountCards(t => t.attacker == attacker);
    }

    public int GetUseCardNum(IBattleObject attacker, AppConfig.ATTRIBUTE atr)
    {
        return CountCards(t => t.attacker == attacker && t.card.Attribute == atr);
    }

    /// <summary>
    /// Cards that neither attack nor weaken: heals, buffs, protection.
    /// </summary>
    public int GetUseCardSuport(IBattleObject attacker)
    {
        return CountCards(t => t.attacker == attacker && !t.skill.IsAttackSkill() && !t.skill.IsDebufSkill());
    }

    public int GetUseCardDisturb(IBattleObject attacker)
    {
        return CountCards(t => t.attacker == attacker && t.skill.IsDebufSkill());
    }
}
