using System.Collections;

/// <summary>
/// A card, from its master data row.
/// </summary>
public class MonsterData
{
    public int MasterId;
    public string Name;
    public AppConfig.ATTRIBUTE Attribute;
    public int Cost;
    public int SkillType;
    public int BonusHp;
    public int BonusPhysicalAttack;
    public int BonusHealPower;

    // The skill id for each job, keyed by the job id.
    IDictionary skillIds;

    // Chosen for this round's attacks and not yet played out of the hand.
    bool selected;

    public MonsterData(IDictionary dic)
    {
        MasterId = dic.GetInt("id");
        Name = dic.GetString("name");
        Attribute = (AppConfig.ATTRIBUTE)dic.GetInt("attribute");
        Cost = dic.GetInt("cost");
        SkillType = dic.GetInt("skillType");
        BonusHp = dic.GetInt("bonusHp");
        BonusPhysicalAttack = dic.GetInt("bonusPhysicalAttack");
        BonusHealPower = dic.GetInt("bonusHealPower");
        skillIds = dic["skill"] as IDictionary;
    }

    public bool IsSelected()
    {
        return selected;
    }

    public void SetSelected(bool value)
    {
        selected = value;
    }

    /// <summary>
    /// The skill the card has in the hands of this job; null when it has none.
    /// </summary>
    public CommonSkillData GetSkill(JobConfig.JOB job)
    {
        return MasterDataLoadManager.LoadSkillData(skillIds.GetInt(((int)job).ToString()));
    }
}
