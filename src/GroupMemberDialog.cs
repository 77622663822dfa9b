using System;
using System.Collections.Generic;

/// <summary>
/// Chooses friends for a group chat from the LINE friends who play the game, or in LineDirect mode
/// the one friend of a new one-to-one chat.
/// </summary>
public class GroupMemberDialog : ChatDialogBase
{
    public enum eDialogMode
    {
        Create,
        Invite,
        LineDirect,
    }

    /// <summary>
    /// A chosen user and the number on their row, which counts the choices in order from 1.
    /// </summary>
    public class SelectedMember
    {
        public int userId;
        public int SelectCount;
    }

    public MemberViewModelBase memberViewModel;
    public int selectLimit = 10;

    [NonSerialized]
    public List<SelectedMember> selectedList = new List<SelectedMember>();

    public int DialogMode { get; set; }

    private List<int> mHideUserIds;

    /// <summary>
    /// Users in tHideUserIds (already in the group) are shown as invited.
    /// </summary>
    public void Setup(eDialogMode tMode, List<int> tHideUserIds)
    {
        DialogMode = (int)tMode;
        mHideUserIds = tHideUserIds;
        var request = new GetLinePlayableFriendListForGuildInviteRequest(0);
        request.OnResult = OnFriendListFinished;
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
    }

    public void OnFriendListFinished(Dictionary<string, object> tDic)
    {
        memberViewModel.Initialize(tDic, this, mHideUserIds);
    }

    public bool IsSelectedLimitOver()
    {
        return selectedList.Count >= selectLimit;
    }

    public void Register(GroupMemberSelectViewModel tRow)
    {
        tRow.SelectCount = Add(tRow.userId);
        ReflectSelection();
    }

    public void Register(GroupMemberSelectData tRow)
    {
        tRow.SelectCount = Add(tRow.UserId);
        ReflectSelection();
    }

    public void UnRegister(GroupMemberSelectViewModel tRow)
    {
        Remove(tRow.userId);
        ReflectSelection();
    }

    public void UnRegister(GroupMemberSelectData tRow)
    {
        Remove(tRow.UserId);
        ReflectSelection();
    }

    private int Add(int tUserId)
    {
        var tMember = new SelectedMember();
        tMember.userId = tUserId;
        tMember.SelectCount = selectedList.Count + 1;
        selectedList.Add(tMember);
        return tMember.SelectCount;
    }

    /// <summary>
    /// The numbers after the removed one move up, e.g. removing 2 of 1,2,3 leaves 1,2.
    /// </summary>
    private void Remove(int tUserId)
    {
        var tMember = selectedList.Find(tSelected => tSelected.userId == tUserId);
        // A row ticked at the limit was never registered.
        if (tMember == null)
        {
            return;
        }
        selectedList.Remove(tMember);
        foreach (var tSelected in selectedList)
        {
            if (tSelected.SelectCount > tMember.SelectCount)
            {
                tSelected.SelectCount--;
            }
        }
    }

    private int GetSelectCount(int tUserId)
    {
        var tMember = selectedList.Find(tSelected => tSelected.userId == tUserId);
        return tMember == null ? 0 : tMember.SelectCount;
    }

    /// <summary>
    /// The rows on screen and the picker's data (which its pooled rows are filled from) take the
    /// numbers as they now are.
    /// </summary>
    private void ReflectSelection()
    {
        foreach (var tRow in GetComponentsInChildren<GroupMemberSelectViewModel>())
        {
            tRow.SelectCount = GetSelectCount(tRow.userId);
        }
        foreach (var tData in memberViewModel.picker.DataList)
        {
            tData.SelectCount = GetSelectCount(tData.UserId);
            tData.IsSelected = tData.SelectCount > 0;
        }
        memberViewModel.picker.Cycler.RefreshAll();
    }
}
