using System.Collections.Generic;

/// <summary>
/// What one skill use does: the main effects, then the sub-skills' effects kept per sub-skill index.
/// </summary>
public class BattleDamageOffsetList
{
    public IBattleObject attacker;
    // The skill used; null for a poison tick.
    public CommonSkillData skill;

    List<SubDamage> mainList = new List<SubDamage>();
    SortedDictionary<int, List<SubDamage>> subList = new SortedDictionary<int, List<SubDamage>>();

    public void AddMain(SubDamage data)
    {
        mainList.Add(data);
    }

    public void AddSub(int index, SubDamage data)
    {
        if (!subList.ContainsKey(index))
        {
            subList[index] = new List<SubDamage>();
        }

        subList[index].Add(data);
    }

    public List<SubDamage> GetMainList()
    {
        return mainList;
    }

    /// <summary>
    /// The effects of the sub-skill at this index; empty when it did nothing.
    /// </summary>
    public List<SubDamage> GetSubList(int index)
    {
        return subList.ContainsKey(index) ? subList[index] : new List<SubDamage>();
    }

    /// <summary>
    /// Every sub-skill's effects, in sub-skill order.
    /// </summary>
    public List<SubDamage> GetAllSubList()
    {
        List<SubDamage> list = new List<SubDamage>();
        foreach (List<SubDamage> sub in subList.Values)
        {
            list.AddRange(sub);
        }
        return list;
    }

    /// <summary>
    /// The main effects on this target.
    /// </summary>
    public List<SubDamage> GetDamageList(IBattleObject target)
    {
        return mainList.FindAll(t => t.target == target);
    }
}
