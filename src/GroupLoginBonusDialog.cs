using System.Collections.Generic;
using EZData;

/// <summary>
/// The group's login bonus of the day: which day of the run it is and what it gave.
/// </summary>
public class GroupLoginBonusDialog : ChatDialogBase
{
    private Property<int> _privateDayProperty = new Property<int>();
    private Property<string> _privateRewardProperty = new Property<string>();

    public int Day
    {
        get { return this.DayProperty.GetValue(); }
        set { this.DayProperty.SetValue(value); }
    }

    public Property<int> DayProperty
    {
        get { return this._privateDayProperty; }
    }

    public string Reward
    {
        get { return this.RewardProperty.GetValue(); }
        set { this.RewardProperty.SetValue(value); }
    }

    public Property<string> RewardProperty
    {
        get { return this._privateRewardProperty; }
    }

    public void Setup(Dictionary<string, object> tDic)
    {
        Day = tDic.GetInt("day");
        Reward = tDic.GetString("goodsName") + "×" + tDic.GetInt("amount");
    }
}
