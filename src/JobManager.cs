/*
 * Collects the battle objects given to Add in one list, which GetIBattleObject returns as is, and
 * answers queries over that list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The jobs' side of the battle.
/// </summary>
[Serializable]
public class JobManager
{
    List<IBattleObject> jobList = new List<IBattleObject>();

    public void Add(IBattleObject job)
    {
        jobList.Add(job);
    }

    public List<IBattleObject> GetIBattleObject()
    {
        return jobList;
    }

    public IBattleObject GetPlayerJob()
    {
        // Returns the first player object, or null when there is none.
        return jobList.Find(t => t.isPlayer);
    }

    public bool IsAllDeth()
    {
        // An empty list counts as all dead.
        return !jobList.Exists(t => t.IsAlive());
    }
}
