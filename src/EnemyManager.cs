using System;
using System.Collections.Generic;

/// <summary>
/// The enemies' side of the battle: the enemies of the quest (in PvP, the opponents).
/// </summary>
[Serializable]
public class EnemyManager
{
    List<IBattleObject> enemyList = new List<IBattleObject>();

    public void Add(IBattleObject enemy)
    {
        enemyList.Add(enemy);
    }

    public List<IBattleObject> GetEnemyList()
    {
        return enemyList;
    }

    public List<IBattleObject> GetIBattleObject()
    {
        return enemyList;
    }

    /// <summary>
    /// Parts (partsId above 1) do not count: the side is beaten when every body is down.
    /// </summary>
    public bool IsAllDeth()
    {
        return !enemyList.Exists(t => t.IsAlive() && t.partsId <= 1);
    }
}
