/*
 * Row model for selecting friends. Initialize fills the bindable fields from one friend entry and
 * darkens rows that can't be messaged. UpdateCheckBoxSprite turns IsSelected and VisibleBlack into
 * a sprite name, and OnClicked hands the row to its FriendLinePresentViewModel. GetDeepCopy copies
 * every field, parent included, onto another instance.
 */
using System.Collections;
using EZData;

/// <summary>
/// One LINE friend of FriendLinePresentViewModel's pooled list. A black row can't be chosen: the
/// friend can't get a message, or the limit is reached. A chosen row is black too, with its number.
/// </summary>
public class LineFriendItemData : Context
{
    /// <summary>
    /// Set by Initialize or GetDeepCopy; OnClicked calls through it, so it must be set before the
    /// row can be clicked.
    /// </summary>
    public FriendLinePresentViewModel presentViewModel;
    private Property<string> _privateUserKeyProperty = new Property<string>();
    private Property<string> _privateNameProperty = new Property<string>();
    private Property<string> _privatePictureUrlProperty = new Property<string>();
    private Property<bool> _privateCanSendMessageProperty = new Property<bool>(false);
    private Property<bool> _privateIsSelectedProperty = new Property<bool>(false);
    /// <summary>
    /// Only written through its public setter and by GetDeepCopy; Initialize leaves it, and
    /// IsSelected, as they were.
    /// </summary>
    private Property<int> _privateSelectCountProperty = new Property<int>();
    private Property<bool> _privateVisibleBlackProperty = new Property<bool>(false);
    private Property<string> _privateCheckBoxSpriteNameProperty = new Property<string>();

    #region Properties

    public string UserKey
    {
        get { return this.UserKeyProperty.GetValue(); }
        set { this.UserKeyProperty.SetValue(value); }
    }

    public Property<string> UserKeyProperty
    {
        get { return this._privateUserKeyProperty; }
    }

    public string Name
    {
        get { return this.NameProperty.GetValue(); }
        set { this.NameProperty.SetValue(value); }
    }

    public Property<string> NameProperty
    {
        get { return this._privateNameProperty; }
    }

    public string PictureUrl
    {
        get { return this.PictureUrlProperty.GetValue(); }
        set { this.PictureUrlProperty.SetValue(value); }
    }

    public Property<string> PictureUrlProperty
    {
        get { return this._privatePictureUrlProperty; }
    }

    public bool CanSendMessage
    {
        get { return this.CanSendMessageProperty.GetValue(); }
        set { this.CanSendMessageProperty.SetValue(value); }
    }

    public Property<bool> CanSendMessageProperty
    {
        get { return this._privateCanSendMessageProperty; }
    }

    public bool IsSelected
    {
        get { return this.IsSelectedProperty.GetValue(); }
        set { this.IsSelectedProperty.SetValue(value); }
    }

    public Property<bool> IsSelectedProperty
    {
        get { return this._privateIsSelectedProperty; }
    }

    public int SelectCount
    {
        get { return this.SelectCountProperty.GetValue(); }
        set { this.SelectCountProperty.SetValue(value); }
    }

    public Property<int> SelectCountProperty
    {
        get { return this._privateSelectCountProperty; }
    }

    public bool VisibleBlack
    {
        get { return this.VisibleBlackProperty.GetValue(); }
        set { this.VisibleBlackProperty.SetValue(value); }
    }

    public Property<bool> VisibleBlackProperty
    {
        get { return this._privateVisibleBlackProperty; }
    }

    public string CheckBoxSpriteName
    {
        get { return this.CheckBoxSpriteNameProperty.GetValue(); }
        set { this.CheckBoxSpriteNameProperty.SetValue(value); }
    }

    public Property<string> CheckBoxSpriteNameProperty
    {
        get { return this._privateCheckBoxSpriteNameProperty; }
    }

    #endregion

    public void Initialize(IDictionary tDict, FriendLinePresentViewModel tParent)
    {
        presentViewModel = tParent;
        UserKey = tDict.GetString("userKey");
        Name = tDict.GetString("displayName");
        PictureUrl = tDict.GetString("pictureUrl");
        CanSendMessage = tDict.GetBool("canSendMessage");
        // Resets any darkening set earlier, so calling Initialize again keeps a row dark only when
        // it can't receive messages.
        VisibleBlack = !CanSendMessage;
        // Runs after VisibleBlack is set so the sprite reflects the new state.
        UpdateCheckBoxSprite();
    }

    public void UpdateCheckBoxSprite()
    {
        // Selection wins over darkening: a selected row shows the on sprite even while
        // VisibleBlack is true, and only unselected rows show black or off. Setting IsSelected or
        // VisibleBlack does not refresh the sprite, so this must be called after changing either.
        CheckBoxSpriteName = IsSelected ? "chat_checkbox_on" : VisibleBlack ? "chat_checkbox_black" : "chat_checkbox_off";
    }

    public void OnClicked()
    {
        presentViewModel.OnFriendClicked(this);
    }

    public void GetDeepCopy(LineFriendItemData target)
    {
        // Copies the sprite name too, so the target needs no UpdateCheckBoxSprite call to match
        // this row.
        target.presentViewModel = presentViewModel;
        target.UserKey = UserKey;
        target.Name = Name;
        target.PictureUrl = PictureUrl;
        target.CanSendMessage = CanSendMessage;
        target.IsSelected = IsSelected;
        target.SelectCount = SelectCount;
        target.VisibleBlack = VisibleBlack;
        target.CheckBoxSpriteName = CheckBoxSpriteName;
    }
}
