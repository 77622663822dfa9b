using System;
using UnityEngine;

/// <summary>
/// The chat screen.
/// </summary>
public class ChatViewModel : SingletonMonoBehaviour<ChatViewModel>
{
    public const string PROFILE_DIALOG_PREFAB_PATH = "Prefabs/Chat/ChatProfileDialog";

    /// <summary>
    /// The tabs of the chat; values index pages.
    /// </summary>
    public enum eChatTabType
    {
        All,
        Group,
        Greeting,
    }

    public ChatPageViewModelBase[] pages;
    public ChatDialogManager dialogManager;

    [NonSerialized]
    public ChatPageViewModelBase currentPage;

    private bool mIsOpened;
    private eChatTabType mRecordTabIndex;

    void Awake()
    {
        dialogManager.chatViewModel = this;
    }

    public bool IsChatOpened()
    {
        return mIsOpened;
    }

    /// <summary>
    /// The tab the chat opens on.
    /// </summary>
    public void SetRecordTabIndex(eChatTabType tType)
    {
        mRecordTabIndex = tType;
    }

    public void Show()
    {
        mIsOpened = true;
        ChangePage(mRecordTabIndex);
    }

    public void Hide()
    {
        mIsOpened = false;
        currentPage.gameObject.SetActive(false);
    }

    public void OnGreetingTabClicked()
    {
        ChangePage(eChatTabType.Greeting);
    }

    private void ChangePage(eChatTabType tType)
    {
        mRecordTabIndex = tType;
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].gameObject.SetActive(i == (int)tType);
        }
        currentPage = pages[(int)tType];
        currentPage.OnFocus();
    }

    /// <summary>
    /// Opens the profile of the user whose thumbnail was tapped, as a dialog over the chat.
    /// </summary>
    public void OnThumbClicked(int userId)
    {
        var dialog = (GameObject)Instantiate(Resources.Load(PROFILE_DIALOG_PREFAB_PATH));
        dialog.SetActive(true);
        dialog.transform.parent = transform;
        dialog.transform.localPosition = Vector3.zero;
        dialog.transform.localScale = Vector3.one;
        dialog.GetComponent<ChatProfileDialog>().Open(userId);
    }
}
