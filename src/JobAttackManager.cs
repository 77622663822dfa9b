/// <summary>
/// Names the attack effect files and their sounds: one per avatar, motion, effect, target (1 one, 2
/// all) and attribute.
/// </summary>
public class JobAttackManager
{
    public string GetFileName(int avatarId, int motion, int effectId, int target, int attribute)
    {
        return string.Format("atk_{0}_{1}_{2}_{3}_{4}", avatarId, motion, effectId, target, attribute);
    }

    public string GetSeNameByFileName(string fileName)
    {
        return "Battle/" + fileName + "_se";
    }
}
