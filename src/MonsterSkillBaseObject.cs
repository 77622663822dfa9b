/// <summary>
/// Holds the skill data it was set up with.
/// </summary>
public class MonsterSkillBaseObject
{
    public MonsterSkillBaseData data;

    public void InitData(MonsterSkillBaseData data)
    {
        this.data = data;
    }
}
