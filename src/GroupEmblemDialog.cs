using System;

/// <summary>
/// Chooses a group chat's emblem, opened from its settings.
/// </summary>
public class GroupEmblemDialog : ChatDialogBase
{
    [NonSerialized]
    public GroupSettingDialog Parent;
}
