/*
 * Holds the values shown in the card list's bottom panel as EZData properties that views can bind
 * to, and passes its two button clicks on to callbacks supplied by the caller. SetData copies in a
 * CardListStates.BottomUiInfo. In that info, -1 in a number field and null in a callback mean
 * "keep the current value", so a caller can update only the fields it has. The two level-max flags
 * drive a third, combined flag through their setters. The cost colour is worked out from
 * RequireCost against MenuHeaderUi.Instance.GameMoney whenever a cost is supplied.
 */
using UnityEngine;
using EZData;

public class MenuCardListBottomUi : Context
{
    /// <summary>
    /// Backing stores for the public properties below; each plain property reads and writes through
    /// its matching Property accessor, so every set goes through Property.SetValue rather than a
    /// bare field.
    /// </summary>
    private readonly Property<int> _privateHpProperty = new Property<int>();
    private readonly Property<int> _privatePhysicalOffencePowerProperty = new Property<int>();
    private readonly Property<int> _privateMagicalOffencePowerProperty = new Property<int>();
    private readonly Property<int> _privateHealPowerProperty = new Property<int>();
    private readonly Property<int> _privateMoneyProperty = new Property<int>();
    private readonly Property<int> _privateRequireCostProperty = new Property<int>();
    /// <summary>
    /// Starts with COLOR_DARK_BLOWN; static fields are initialised before any instance field, so
    /// the colour is already set when this initialiser runs.
    /// </summary>
    private readonly Property<Color> _privateBuildupCostColorProperty = new Property<Color>(COLOR_DARK_BLOWN);
    private readonly Property<int> _privateBeforeLevelProperty = new Property<int>();
    private readonly Property<int> _privateAfterLevelProperty = new Property<int>();
    private readonly Property<int> _privateExpProperty = new Property<int>();
    private readonly Property<int> _privateSellMoneyProperty = new Property<int>();
    private readonly Property<bool> _privateIsBeforeLevelMaxProperty = new Property<bool>();
    private readonly Property<bool> _privateIsAfterLevelMaxProperty = new Property<bool>();
    private readonly Property<bool> _privateIsBeforeOrAfterLevelMaxProperty = new Property<bool>();

    /// <summary>
    /// COLOR_DARK_BLOWN is used when the cost fits within GameMoney and COLOR_RED when it exceeds
    /// it; each channel is a 0-255 value divided by 255f to give Unity's 0-1 range.
    /// </summary>
    static readonly Color COLOR_DARK_BLOWN = new Color( 37/255f, 22/255f, 0/255f );
    static readonly Color COLOR_RED = new Color( 193/255f, 23/255f, 0/255f );

    public int Hp
    {
        get { return HpProperty.GetValue(); }
        set { HpProperty.SetValue(value); }
    }

    public int PhysicalOffencePower
    {
        get { return PhysicalOffencePowerProperty.GetValue(); }
        set { PhysicalOffencePowerProperty.SetValue(value); }
    }

    public int MagicalOffencePower
    {
        get { return MagicalOffencePowerProperty.GetValue(); }
        set { MagicalOffencePowerProperty.SetValue(value); }
    }

    public int HealPower
    {
        get { return HealPowerProperty.GetValue(); }
        set { HealPowerProperty.SetValue(value); }
    }

    public int Money
    {
        get { return MoneyProperty.GetValue(); }
        set { MoneyProperty.SetValue(value); }
    }

    public int RequireCost
    {
        get { return RequireCostProperty.GetValue(); }
        set { RequireCostProperty.SetValue(value); }
    }

    public Color BuildupCostColor
    {
        get { return BuildupCostColorProperty.GetValue(); }
        set { BuildupCostColorProperty.SetValue(value); }
    }

    public int BeforeLevel
    {
        get { return BeforeLevelProperty.GetValue(); }
        set { BeforeLevelProperty.SetValue(value); }
    }

    public int AfterLevel
    {
        get { return AfterLevelProperty.GetValue(); }
        set { AfterLevelProperty.SetValue(value); }
    }

    public int Exp
    {
        get { return ExpProperty.GetValue(); }
        set { ExpProperty.SetValue(value); }
    }

    public int SellMoney
    {
        get { return SellMoneyProperty.GetValue(); }
        set { SellMoneyProperty.SetValue(value); }
    }

    public bool IsBeforeLevelMax
    {
        get { return IsBeforeLevelMaxProperty.GetValue(); }
        set
        {
            IsBeforeLevelMaxProperty.SetValue(value);
            // Recomputed after the store, so the combined flag sees the new value of this flag
            // together with the current value of the other one.
            SetIsBeforeOrAfterLevelMax();
        }
    }

    public bool IsAfterLevelMax
    {
        get { return IsAfterLevelMaxProperty.GetValue(); }
        set
        {
            IsAfterLevelMaxProperty.SetValue(value);
            SetIsBeforeOrAfterLevelMax();
        }
    }

    /// <summary>
    /// Normally derived by SetIsBeforeOrAfterLevelMax; its setter is public, so a direct set lasts
    /// only until either level-max flag is next set.
    /// </summary>
    public bool IsBeforeOrAfterLevelMax
    {
        get { return IsBeforeOrAfterLevelMaxProperty.GetValue(); }
        set { IsBeforeOrAfterLevelMaxProperty.SetValue(value); }
    }

    /// <summary>
    /// Invoked by OkButtonClicked and ClearSelectionButtonClicked; while null, a click does
    /// nothing.
    /// </summary>
    public System.Action OnOkButtonClicked { get; set; }
    public System.Action OnClearSelectionButtonClicked { get; set; }

    public Property<int> HpProperty
    {
        get { return _privateHpProperty; }
    }

    public Property<int> PhysicalOffencePowerProperty
    {
        get { return _privatePhysicalOffencePowerProperty; }
    }

    public Property<int> MagicalOffencePowerProperty
    {
        get { return _privateMagicalOffencePowerProperty; }
    }

    public Property<int> HealPowerProperty
    {
        get { return _privateHealPowerProperty; }
    }

    public Property<int> MoneyProperty
    {
        get { return _privateMoneyProperty; }
    }

    public Property<int> RequireCostProperty
    {
        get { return _privateRequireCostProperty; }
    }

    public Property<Color> BuildupCostColorProperty
    {
        get { return _privateBuildupCostColorProperty; }
    }

    public Property<int> BeforeLevelProperty
    {
        get { return _privateBeforeLevelProperty; }
    }

    public Property<int> AfterLevelProperty
    {
        get { return _privateAfterLevelProperty; }
    }

    public Property<int> ExpProperty
    {
        get { return _privateExpProperty; }
    }

    public Property<int> SellMoneyProperty
    {
        get { return _privateSellMoneyProperty; }
    }

    public Property<bool> IsBeforeLevelMaxProperty
    {
        get { return _privateIsBeforeLevelMaxProperty; }
    }

    public Property<bool> IsAfterLevelMaxProperty
    {
        get { return _privateIsAfterLevelMaxProperty; }
    }

    public Property<bool> IsBeforeOrAfterLevelMaxProperty
    {
        get { return _privateIsBeforeOrAfterLevelMaxProperty; }
    }

    /// <summary>
    /// Copies one BottomUiInfo into the properties field by field. A value of -1, or null for a
    /// callback, leaves the current value in place, so -1 itself can never be shown and a callback
    /// cannot be cleared through this method.
    /// </summary>
    public void SetData( CardListStates.BottomUiInfo bottomUiInfo )
    {
        if ( bottomUiInfo.Hp != -1 )
        {
            Hp = bottomUiInfo.Hp;
        }
        if ( bottomUiInfo.PhysicalOffencePower != -1 )
        {
            PhysicalOffencePower = bottomUiInfo.PhysicalOffencePower;
        }
        if ( bottomUiInfo.MagicalOffencePower != -1 )
        {
            MagicalOffencePower = bottomUiInfo.MagicalOffencePower;
        }
        if ( bottomUiInfo.HealPower != -1 )
        {
            HealPower = bottomUiInfo.HealPower;
        }
        if ( bottomUiInfo.Money != -1 )
        {
            Money = bottomUiInfo.Money;
        }
        if ( bottomUiInfo.RequireCost != -1 )
        {
            RequireCost = bottomUiInfo.RequireCost;
            // The colour is chosen only here, when a cost arrives: RequireCost 500 with GameMoney
            // 500 gives COLOR_DARK_BLOWN, and with GameMoney 499 it gives COLOR_RED.
            BuildupCostColor = RequireCost <= MenuHeaderUi.Instance.GameMoney ? COLOR_DARK_BLOWN : COLOR_RED;
        }
        if ( bottomUiInfo.BeforeLevel != -1 )
        {
            BeforeLevel = bottomUiInfo.BeforeLevel;
        }
        if ( bottomUiInfo.AfterLevel != -1 )
        {
            AfterLevel = bottomUiInfo.AfterLevel;
        }
        // One flag gates both level-max updates, since a bool has no -1 form; the two sets run in
        // turn, so the combined flag is recomputed twice and ends on the new pair.
        if ( bottomUiInfo.IsChangeLevelMaxFlag )
        {
            IsBeforeLevelMax = bottomUiInfo.IsBeforeLevelMax;
        }
        if ( bottomUiInfo.IsChangeLevelMaxFlag )
        {
            IsAfterLevelMax = bottomUiInfo.IsAfterLevelMax;
        }
        if ( bottomUiInfo.Exp != -1 )
        {
            Exp = bottomUiInfo.Exp;
        }
        if ( bottomUiInfo.SellMoney != -1 )
        {
            SellMoney = bottomUiInfo.SellMoney;
        }
        if ( bottomUiInfo.OnOkButtonClicked != null )
        {
            OnOkButtonClicked = bottomUiInfo.OnOkButtonClicked;
        }
        if ( bottomUiInfo.OnClearSelectionButtonClicked != null )
        {
            OnClearSelectionButtonClicked = bottomUiInfo.OnClearSelectionButtonClicked;
        }
    }

    /// <summary>
    /// Forwards the OK click to whatever callback SetData or a direct set last installed, and
    /// ignores the click when none is set.
    /// </summary>
    public void OkButtonClicked()
    {
        if ( OnOkButtonClicked != null )
        {
            OnOkButtonClicked();
        }
    }

    public void ClearSelectionButtonClicked()
    {
        if ( OnClearSelectionButtonClicked != null )
        {
            OnClearSelectionButtonClicked();
        }
    }

    /// <summary>
    /// The combined flag is the OR of the two: false and false give false, and any true gives true.
    /// </summary>
    void SetIsBeforeOrAfterLevelMax()
    {
        if ( IsBeforeLevelMax || IsAfterLevelMax )
        {
            IsBeforeOrAfterLevelMax = true;
        }
        else
        {
            IsBeforeOrAfterLevelMax = false;
        }
    }
}
