using System.Collections.Generic;

/// <summary>
/// The fighters who stand in for their side: each takes the attacks and debuffs aimed at one of
/// its allies, cut by its rate.
/// </summary>
public class ProtectManager
{
    public class ProtectData
    {
        public IBattleObject defender;
        // Percent of the damage taken off.
        public int cutRate;
        public int turn;
    }

    List<ProtectData> list = new List<ProtectData>();

    public void Add(IBattleObject defender, int cutRate, int turn)
    {
        ProtectData data = new ProtectData();
        data.defender = defender;
        data.cutRate = cutRate;
        data.turn = turn;
        list.Add(data);
    }

    /// <summary>
    /// At the end of a round: a protector guards for its number of rounds, the one it was added in
    /// included.
    /// </summary>
    public void UpdateTurn()
    {
        list.ForEach(t => t.turn--);
        list.RemoveAll(t => t.turn <= 0);
    }

    /// <summary>
    /// The first living protector on the target's side, when the skill is an attack or a debuff;
    /// otherwise null.
    /// </summary>
    public ProtectData GetProtector(IBattleObject target, CommonSkillData skill)
    {
        if (!skill.IsAttackSkill() && !skill.IsDebufSkill())
        {
            return null;
        }

        return list.Find(t => t.defender.IsAlive() && t.defender.GetKind() == target.GetKind());
    }
}
