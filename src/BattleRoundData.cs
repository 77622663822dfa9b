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
