/// <summary>
/// Where on the quest result a reward is shown.
/// </summary>
public enum eDropItemOpenType
{
    Drop = 0,
    ClearBonus,
    LuckBonus,
}
