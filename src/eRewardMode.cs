/// <summary>
/// The phases of the quest result screen, in the order they run.
/// </summary>
public enum eRewardMode
{
    None = 0,
    FadeIn,
    FirstReward,
    ExpAnim,
    RateAnim,
    LevelUp,
    ShowClearReward,
    ClearReward,
    ChangeLuckReward,
    ShowLuckReward,
    LuckReward,
    FriendInvitation,
    QuestJumpWindow,
    GotoHome,
    GotoQuest,
}
