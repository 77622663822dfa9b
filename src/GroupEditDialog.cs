/*
 * Holds the name edited in a group-chat dialog: Setup keeps the settings dialog it came from and
 * copies the chat info's "name" entry into GroupName, whose Property lets bound UI show and change
 * it.
 */
using System.Collections.Generic;
using EZData;

/// <summary>
/// Edits a group chat's name, opened from its settings.
/// </summary>
public class GroupEditDialog : ChatDialogBase
{
    private GroupSettingDialog mParent;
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

    public void Setup(Dictionary<string, object> tChatInfo, GroupSettingDialog tParent)
    {
        mParent = tParent;
        GroupName = tChatInfo.GetString("name");
    }
}
