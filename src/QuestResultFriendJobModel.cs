using EZData;

/// <summary>
/// A player's job icon on the quest result: name, leader card and level, and the reward it carries.
/// </summary>
public class QuestResultFriendJobModel : MonoBehaviourContext
{
    public DropItemInfo itemInfo;

    private Property<string> _privateUserNameProperty = new Property<string>();
    private Property<int> _privateLeaderCardIdProperty = new Property<int>();
    private Property<int> _privateLevelProperty = new Property<int>();
    private Property<bool> _privateIsFriendProperty = new Property<bool>(false);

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

    #endregion

    public void Initialize(string tName, int tCardId, int tLevel, JobConfig.JOB tJob, int tFamousness, bool tIsReward,
        bool tIsFriend, DropItemInfo tItemInfo, bool tIsOther)
    {
        UserName = tName;
        LeaderCardId = tCardId;
        Level = tLevel;
        IsFriend = tIsFriend;
        itemInfo = tItemInfo;
    }
}
