/*
 * Shows one player's job icon on the quest result. Initialize fills the bound fields and shows or
 * hides the reward part; then a caller either runs IE_PlayRewardAnimation as a coroutine or calls
 * CompleteAnimForSkip. Both set isPlayCommandFinished at once and ShowRewardFinished at their end,
 * so a caller can poll them. Both make the reward icon only while mRewardIcon is null, so skipping
 * during the animation never adds a second icon.
 */
using System.Collections;
using EZData;
using UnityEngine;

/// <summary>
/// A player's job icon on the quest result: name, leader card and level, and the reward it carries.
/// Its reward animation shows the job icon, then reveals the reward under it.
/// </summary>
public class QuestResultFriendJobModel : MonoBehaviourContext
{
    // Seconds the job icon's entrance takes before the reward comes out.
    const float JOB_ANIM_TIME = 0.4f;

    public DropItemInfo itemInfo;

    /// <summary>
    /// Needs a state named "Show", which IE_PlayRewardAnimation plays.
    /// </summary>
    public Animator animator;
    public GameObject rewardRoot;
    public GameObject rewardIconPrefab;

    /// <summary>
    /// Stays null until the reward icon exists; both play paths check it before creating one.
    /// </summary>
    private AcquistionAnimComponent mRewardIcon;

    public bool isPlayCommandFinished { get; private set; }
    /// <summary>
    /// With no itemInfo, the coroutine sets this right after JOB_ANIM_TIME with no icon made.
    /// </summary>
    public bool ShowRewardFinished { get; private set; }

    private Property<string> _privateUserNameProperty = new Property<string>();
    private Property<int> _privateLeaderCardIdProperty = new Property<int>();
    private Property<int> _privateLevelProperty = new Property<int>();
    private Property<bool> _privateIsFriendProperty = new Property<bool>(false);
    private Property<string> _privateJobSpriteNameProperty = new Property<string>();
    private Property<int> _privateFamousnessProperty = new Property<int>();
    private Property<bool> _privateIsOtherProperty = new Property<bool>(false);

    #region Properties

    public string UserName
    {
        get { return this.UserNameProperty.GetValue(); }
        set { this.UserNameProperty.SetValue(value); }
    }

    public Property<string> UserNameProperty
    {
        get { return this._privateUserNameProperty; }
    }

    public int LeaderCardId
    {
        get { return this.LeaderCardIdProperty.GetValue(); }
        set { this.LeaderCardIdProperty.SetValue(value); }
    }

    public Property<int> LeaderCardIdProperty
    {
        get { return this._privateLeaderCardIdProperty; }
    }

    public int Level
    {
        get { return this.LevelProperty.GetValue(); }
        set { this.LevelProperty.SetValue(value); }
    }

    public Property<int> LevelProperty
    {
        get { return this._privateLevelProperty; }
    }

    public bool IsFriend
    {
        get { return this.IsFriendProperty.GetValue(); }
        set { this.IsFriendProperty.SetValue(value); }
    }

    public Property<bool> IsFriendProperty
    {
        get { return this._privateIsFriendProperty; }
    }

    public string JobSpriteName
    {
        get { return this.JobSpriteNameProperty.GetValue(); }
        set { this.JobSpriteNameProperty.SetValue(value); }
    }

    public Property<string> JobSpriteNameProperty
    {
        get { return this._privateJobSpriteNameProperty; }
    }

    public int Famousness
    {
        get { return this.FamousnessProperty.GetValue(); }
        set { this.FamousnessProperty.SetValue(value); }
    }

    public Property<int> FamousnessProperty
    {
        get { return this._privateFamousnessProperty; }
    }

    // Another player's icon, not the user's own.
    public bool IsOther
    {
        get { return this.IsOtherProperty.GetValue(); }
        set { this.IsOtherProperty.SetValue(value); }
    }

    public Property<bool> IsOtherProperty
    {
        get { return this._privateIsOtherProperty; }
    }

    #endregion

    public void Initialize(string tName, int tCardId, int tLevel, JobConfig.JOB tJob, int tFamousness, bool tIsReward,
        bool tIsFriend, DropItemInfo tItemInfo, bool tIsOther)
    {
        UserName = tName;
        LeaderCardId = tCardId;
        Level = tLevel;
        IsFriend = tIsFriend;
        itemInfo = tItemInfo;
        // The cast gives the job's numeric value, e.g. a job whose value is 3 yields "job_icon_3".
        JobSpriteName = "job_icon_" + (int)tJob;
        Famousness = tFamousness;
        IsOther = tIsOther;
        // Without the reward part only the job icon shows; an icon made only for that has none.
        if (rewardRoot != null)
        {
            rewardRoot.SetActive(tIsReward);
        }
    }

    public IEnumerator IE_PlayRewardAnimation()
    {
        isPlayCommandFinished = true;
        animator.Play("Show");
        // Waits a fixed time rather than reading the animator's state, so a longer Show clip
        // overlaps the reward.
        yield return new WaitForSeconds(JOB_ANIM_TIME);
        // If the skip path already made the icon, no second icon is made and there is no wait.
        if (itemInfo != null && mRewardIcon == null)
        {
            CreateRewardIcon();
            // Polls once a frame until the icon reports that its own animation has finished.
            while (!mRewardIcon.ShowRewardFinished)
            {
                yield return null;
            }
        }
        ShowRewardFinished = true;
    }

    /// <summary>
    /// Ends the animation at once, the reward shown.
    /// </summary>
    public void CompleteAnimForSkip()
    {
        isPlayCommandFinished = true;
        // The icon's Play still starts, but ShowRewardFinished is set without waiting for it.
        if (itemInfo != null && mRewardIcon == null)
        {
            CreateRewardIcon();
        }
        ShowRewardFinished = true;
    }

    private void CreateRewardIcon()
    {
        // The prefab must carry AcquistionAnimComponent and rewardRoot must be set; SetParent with
        // false keeps the local transform, so the icon is placed in rewardRoot's space.
        GameObject lObj = Instantiate(rewardIconPrefab);
        lObj.transform.SetParent(rewardRoot.transform, false);
        mRewardIcon = lObj.GetComponent<AcquistionAnimComponent>();
        mRewardIcon.Initialize(itemInfo);
        mRewardIcon.Play();
    }
}
