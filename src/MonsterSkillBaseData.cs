using System;
using Newtonsoft.Json;

/// <summary>
/// A card skill as one JSON object of the master data.
/// </summary>
[Serializable]
public class MonsterSkillBaseData
{
    public int Id;
    public SkillTypes SkillType;
    public int MainValue;
    public int Turn;

    public void LoadJson(string json)
    {
        JsonConvert.PopulateObject(json, this);
    }
}
