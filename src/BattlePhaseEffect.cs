using UnityEngine;

/// <summary>
/// The banner shown when a PvP combat phase starts.
/// </summary>
public class BattlePhaseEffect
{
    public void ShowBattle()
    {
        Debug.Log("BATTLE!");
    }
}
