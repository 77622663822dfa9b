/*
 * Base of a member-list view model for GroupMemberDialog. Initialize only stores the parent dialog
 * and ignores the dictionary and hidden user ids, so overrides that use them should still call it
 * to keep mParent set. MemberExsited is a bindable flag that starts false.
 */
using System.Collections.Generic;
using EZData;

/// <summary>
/// A friend list of GroupMemberDialog, shown through a pooled scroll list.
/// </summary>
public class MemberViewModelBase : MonoBehaviourContext
{
    public GroupMemberSelectDataPicker picker;

    protected GroupMemberDialog mParent;

    private Property<bool> _privateMemberExsitedProperty = new Property<bool>(false);

    public bool MemberExsited
    {
        get { return this.MemberExsitedProperty.GetValue(); }
        set { this.MemberExsitedProperty.SetValue(value); }
    }

    public Property<bool> MemberExsitedProperty
    {
        get { return this._privateMemberExsitedProperty; }
    }

    public virtual void Initialize(Dictionary<string, object> tDict, GroupMemberDialog tParent, List<int> tHideUserIds)
    {
        mParent = tParent;
    }
}
