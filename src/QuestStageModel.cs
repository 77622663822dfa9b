using System.Collections.Generic;

/// <summary>
/// One quest stage from server data.
/// </summary>
public class QuestStageModel
{
    // questStageTypeId: a battle, or a story to read.
    public enum eStageType
    {
        BATTLE = 1,
        NOVEL = 2,
    }

    public int id { get; set; }
    public int questAreaId { get; set; }
    public int questStageTypeId { get; set; }

    public void Initialize(Dictionary<string, object> dic)
    {
        VariableAssigner.Instance.Assign(dic, this);
    }
}
