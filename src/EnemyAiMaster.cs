using System.Collections;

/// <summary>
/// One step of an enemy's AI pattern, from its master data row: on the pattern's Turn-th round the
/// enemy uses Skill. The pattern starts again after its last turn.
/// </summary>
public class EnemyAiMaster
{
    public int Id;
    public int AiId;
    public int Turn;
    public CommonSkillData Skill;

    public EnemyAiMaster(IDictionary dic)
    {
        Id = dic.GetInt("id");
        AiId = dic.GetInt("aiId");
        Turn = dic.GetInt("turn");
        Skill = MasterDataLoadManager.LoadSkillData(dic.GetInt("skillId"));
    }
}
