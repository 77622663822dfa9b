using UnityEngine;

/// <summary>
/// The player level-up window of the quest result: the new level and what grew with it. A tap
/// closes it.
/// </summary>
public class LevelUpWindow : MonoBehaviour
{
    public UILabel levelLabel;
    public UILabel addLevelLabel;
    public UILabel questActionPointLabel;
    public UILabel addQuestActionPointLabel;
    public UILabel maxFriendCountLabel;
    public UILabel addMaxFriendCountLabel;
    // The LINE timeline post that earns a level-up reward.
    public GameObject lineTimelineRewardButton;

    public void Initialize(int tAfterLevel, int tAddLevel, int tAfterQuestActionPoint, int tAddMaxQuestActionPoint,
        int tAfterMaxFriendCount, int tAddMaxFriendCount, bool tCanGetLineTimelineReward)
    {
        levelLabel.text = "Lv." + tAfterLevel;
        addLevelLabel.text = "+" + tAddLevel;
        questActionPointLabel.text = tAfterQuestActionPoint.ToString();
        addQuestActionPointLabel.text = "+" + tAddMaxQuestActionPoint;
        maxFriendCountLabel.text = tAfterMaxFriendCount.ToString();
        addMaxFriendCountLabel.text = "+" + tAddMaxFriendCount;
        lineTimelineRewardButton.SetActive(tCanGetLineTimelineReward);
    }

    void OnClick()
    {
        Destroy(gameObject);
    }
}
