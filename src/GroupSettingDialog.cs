/*
 * Backs a group-chat settings dialog: Setup copies the chat info's "name" entry into GroupName for
 * bound UI. Parent is assigned by other code and is marked NonSerialized, so Unity never
 * serializes it.
 */
using System;
using System.Collections.Generic;
using EZData;

/// <summary>
/// The settings of a group chat, opened from its page.
/// </summary>
public class GroupSettingDialog : ChatDialogBase
{
    [NonSerialized]
    public ChatGroupPageViewModel Parent;

    private Property<string> _privateGroupNameProperty = new Property<string>();

    public string GroupName
    {
        get { return this.GroupNameProperty.GetValue(); }
        set { this.GroupNameProperty.SetValue(value); }
    }

    public Property<string> GroupNameProperty
    {
        get { return this._privateGroupNameProperty; }
    }

    public void Setup(Dictionary<string, object> tChatInfo)
    {
        GroupName = tChatInfo.GetString("name");
    }
}
