using System;
using System.Collections.Generic;

/// <summary>
/// The battle's round count, and which attributes each fighter has played in a chain.
/// </summary>
[Serializable]
public class BattleRoundData
{
    int roundCount;

    List<KeyValuePair<IBattleObject, AppConfig.ATTRIBUTE>> chainList = new List<KeyValuePair<IBattleObject, AppConfig.ATTRIBUTE>>();

    public int GetRoundCunt()
    {
        return roundCount;
    }

    public void AddRound()
    {
        roundCount++;
    }

    /// <summary>
    /// PvP plays two rounds a turn, and the side that leads changes every turn: true on the turns
    /// the first player leads (the first turn is rounds 1 and 2).
    /// </summary>
    public bool IsFarstTurn()
    {
        return (roundCount + 1) / 2 % 2 == 1;
    }

    /// <summary>
    /// A chain lasts one round.
    /// </summary>
    public void ClearChain()
    {
        chainList.Clear();
    }

    public void AddChain(IBattleObject attacker, AppConfig.ATTRIBUTE atr)
    {
        chainList.Add(new KeyValuePair<IBattleObject, AppConfig.ATTRIBUTE>(attacker, atr));
    }

    /// <summary>
    /// How many times the attacker has played this attribute, the current card included.
    /// </summary>
    public int GetChainCount(IBattleObject attacker, AppConfig.ATTRIBUTE atr)
    {
        return chainList.FindAll(t => t.Key == attacker && t.Value == atr).Count;
    }
}
