using System;
using System.Collections.Generic;

/// <summary>
/// The fighters' motions in a combat phase: stnList holds the fighters a STOP effect stunned in it.
/// </summary>
[Serializable]
public class BattleMotionService
{
    public List<IBattleObject> stnList = new List<IBattleObject>();
}
