using System.Collections;

/// <summary>
/// A card, from its master data row.
/// </summary>
public class MonsterData
{
    public int MasterId;
    public AppConfig.ATTRIBUTE Attribute;
    public int Cost;
    public int SkillType;
    public int BonusHp;
    public int BonusPhysicalAttack;
    public int BonusHealPower;

    // The skill id for each job, keyed by the job id.
    IDictionary skillIds;

    public MonsterData(IDictionary dic)
    {
        MasterId = dic.GetInt("id");
        Attribute = (AppConfig.ATTRIBUTE)dic.GetInt("attribute");
        Cost = dic.GetInt("cost");
        SkillType = dic.GetInt("skillType");
        BonusHp = dic.GetInt("bonusHp");
        BonusPhysicalAttack = dic.GetInt("bonusPhysicalAttack");
        BonusHealPower = dic.GetInt("bonusHealPower");
        skillIds = dic["skill"] as IDictionary;
    }

    /// <summary>
    /// The skill the card has in the hands of this job; null when it has none.
    /// </summary>
    public CommonSkillData GetSkill(JobConfig.JOB job)
    {
        return MasterDataLoadManager.LoadSkillData(skillIds.GetInt(((int)job).ToString()));
    }
}
