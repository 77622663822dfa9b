using System.Collections.Generic;
using EZData;

/// <summary>
/// The group's login bonus of the day: which day of the run it is and how much it gave.
/// </summary>
public class GroupLoginBonusDialog : ChatDialogBase
{
    private Property<int> _privateDayProperty = new Property<int>();
    private Property<int> _privateAmountProperty = new Property<int>();

    public int Day
    {
        get { return this.DayProperty.GetValue(); }
        set { this.DayProperty.SetValue(value); }
    }

    public Property<int> DayProperty
    {
        get { return this._privateDayProperty; }
    }

    public int Amount
    {
        get { return this.AmountProperty.GetValue(); }
        set { this.AmountProperty.SetValue(value); }
    }

    public Property<int> AmountProperty
    {
        get { return this._privateAmountProperty; }
    }

    public void Setup(Dictionary<string, object> tDic)
    {
        var tBonus = tDic.GetDictionary("loginBonus");
        Day = tBonus.GetInt("day");
        Amount = tBonus.GetInt("amount");
    }
}
