using System.Collections.Generic;

/// <summary>
/// One quest stage from server data.
/// </summary>
public class QuestStageModel
{
    public int id { get; set; }

    public void Initialize(Dictionary<string, object> dic)
    {
        VariableAssigner.Instance.Assign(dic, this);
    }
}
