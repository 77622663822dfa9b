/*
 * Drives the battle tab of the group chat screen. A tab click sends a quest-menu request, and
 * OnResult stores the party battle ticket count and countdown target, enables the buttons and
 * plays the fade-in. Update turns that target into an hh:mm or mm:ss label every frame.
 * IsConnectFinished gates the PvP and Multi buttons until the response arrives, and IsOpened
 * records whether the fade-in or the fade-out played last. Both button handlers invite the current
 * chat's members through the quest tab's party battle page and then switch the menu to that page.
 */
using EZData;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChatBattleTabViewModel : MonoBehaviourContext
{
    /// <summary>
    /// Countdown target: either the end of the running battle or the start of the next one. Until
    /// OnResult sets it, it holds DateTime.MinValue, so Update shows "--:--".
    /// </summary>
    private System.DateTime pvpEndTime;

    public TweenPosition fadeInTween;
    public TweenPosition fadeOutTween;
    public UIWidget widget;

    bool IsOpened;
    bool IsConnectFinished;
    /// <summary>
    /// Party battle tickets from the last response. At zero, the PvP button opens the ticket dialog
    /// instead of inviting.
    /// </summary>
    private int mPartyTicket;

    #region Property

    private readonly Property<bool> _privateIsMultiEnableProperty = new Property<bool>(false);
    public bool IsMultiEnable
    {
        get { return IsMultiEnableProperty.GetValue(); }
        set { IsMultiEnableProperty.SetValue(value); }
    }
    public Property<bool> IsMultiEnableProperty { get { return _privateIsMultiEnableProperty; } }

    private readonly Property<bool> _privateIsPvPEnableProperty = new Property<bool>(false);
    public bool IsPvPEnable
    {
        get { return IsPvPEnableProperty.GetValue(); }
        set { IsPvPEnableProperty.SetValue(value); }
    }
    public Property<bool> IsPvPEnableProperty { get { return _privateIsPvPEnableProperty; } }

    private readonly Property<bool> _privateIsReleasePartyBattleProperty = new Property<bool>();
    public Property<bool> IsReleasePartyBattleProperty { get { return _privateIsReleasePartyBattleProperty; } }
    public bool IsReleasePartyBattle
    {
        get { return IsReleasePartyBattleProperty.GetValue(); }
        set { IsReleasePartyBattleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateInsessionTextProperty = new Property<string>();
    public Property<string> InsessionTextProperty { get { return _privateInsessionTextProperty; } }
    public string InsessionText
    {
        get { return InsessionTextProperty.GetValue(); }
        set { InsessionTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateEndTimeProperty = new Property<string>();
    public Property<string> EndTimeProperty { get { return _privateEndTimeProperty; } }
    public string EndTime
    {
        get { return EndTimeProperty.GetValue(); }
        set { EndTimeProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Deactivates the object now and reactivates it one frame later at full alpha. A coroutine
    /// cannot be started on a component whose object is inactive, so it runs on SystemManager.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(false);
        SystemManager.Instance.StartCoroutine(IE_Show());
    }

    IEnumerator IE_Show()
    {
        yield return null;

        gameObject.SetActive(true);
        widget.alpha = 1f;
    }

    public void Hide()
    {
        widget.alpha = 0f;
    }

    public void OnTabClicked()
    {
        // Alpha at or below 0.1 counts as hidden (Hide sets it to 0), so the click is ignored.
        if(widget.alpha <= 0.1f)
        {
            return;
        }
        if (IsOpened)
        {
            Close();
            return;
        }

        // Only a group chat page can open the tab.
        if (!(ChatViewModel.Instance.currentPage is ChatGroupPageViewModel))
        {
            return;
        }

        // Cleared until OnResult runs, so the PvP and Multi buttons ignore clicks while the
        // request is pending.
        IsConnectFinished = false;
        MenuQuestRequest request = new MenuQuestRequest();
        request.OnResult = OnResult;
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
    }

    public void OnResult(IDictionary tDict)
    {
        Debug.Log("MenuQuestRequest OnResult ... " + tDict.ToJsonString());

        // Passes the same response to the quest tab's first page so that page is updated from this
        // request too.
        var questTopViewModel = MenuViewModel.Instance.tabList[(int)eMenuTabType.Quest].PageDic[0] as MenuQuestTopViewModel;
        questTopViewModel.OnResult(tDict);

        IsReleasePartyBattle = SingletonMonoBehaviour<BeginnerMissionManager>.Instance.IsUnlockedFunction(BeginnerMissionManager.ELockFunction.PartyBattle);
        // The ticket count and the schedule both come from the partyBattle section of the
        // response.
        var pvpParam = tDict.GetDictionary("partyBattle") as Dictionary<string, object>;
        mPartyTicket = pvpParam.GetInt("partyBattleTicketAmount");
        var isDuringPartyBattle = pvpParam.GetBool("isDuringPartyBattle");
        // During a battle the countdown runs to its end, otherwise to the next start;
        // InsessionText labels which of the two is shown.
        if (isDuringPartyBattle)
        {
            pvpEndTime = pvpParam.GetDateTime("partyBattleEndDatetime");
            InsessionText = "開催中";
        }
        else
        {
            pvpEndTime = pvpParam.GetDateTime("nextPartyBattleStartDatetime");
            InsessionText = "開催まで";
        }

        IsConnectFinished = true;

        // Multi is enabled unconditionally; PvP is enabled only if the beginner mission check
        // reports party battle as unlocked.
        IsMultiEnable = true;
        IsPvPEnable = IsReleasePartyBattle;
        fadeInTween.ResetToBeginning();
        fadeInTween.enabled = true;
        fadeInTween.Play();
        IsOpened = true;
    }

    void Update()
    {
        // Worked examples: 1h05m30s left gives "01:05" (hours:minutes). 45m12s left gives "45:12"
        // (minutes:seconds). 26h10m left gives "26:10", because TotalHours is truncated rather
        // than wrapped at 24. Zero or negative time gives "--:--".
        System.TimeSpan endTimeSpan = pvpEndTime - MenuHeaderUi.Instance.GetCurrentTime();

        if (endTimeSpan.Ticks > 0)
        {
            if (endTimeSpan.TotalHours >= 1)
            {
                EndTime = string.Format("{0:D2}:{1:D2}", (int)endTimeSpan.TotalHours, endTimeSpan.Minutes);
            }
            else
            {
                EndTime = string.Format("{0:D2}:{1:D2}", endTimeSpan.Minutes, endTimeSpan.Seconds);
            }
        }
        else
        {
            EndTime = "--:--";
        }
    }

    public void Close()
    {
        // すでに閉じている場合
        if (!IsOpened)
        {
            return;
        }

        // Rewinds the tween so each close replays the fade-out from its start.
        fadeOutTween.ResetToBeginning();
        fadeOutTween.enabled = true;
        fadeOutTween.Play();
        IsOpened = false;
    }

    public void OnUsed()
    {
        // Callback from the ticket dialog. A non-zero count lets the next PvP click go through to
        // the invite path.
        mPartyTicket = 1;
    }

    public void OnPvPClicked()
    {
        // チャットが出てる時はクリックできない
        if (widget.alpha <= 0.1f)
        {
            return;
        }

        if (MenuUserCardUi.Instance.CheckIsCardAmountMaxAndCreateDialog())
        {
            return;
        }

        if (!IsConnectFinished)
        {
            return;
        }
        if (mPartyTicket == 0)
        {
            SingletonDialogViewModel<BattleTicketDialogViewModel>.Instance.Show(OnUsed);
        }
        else
        {
            // Invites the current chat's members with true for PvP (the Multi handler passes
            // false), then hides the chat and clears prevPageName before switching.
            SystemManager.Instance.appData.offerType = -1;
            ((PartyBattleViewModel)MenuViewModel.Instance.tabList[(int)eMenuTabType.Quest].PageDic[(int)eMenuQuestSceneType.PartyBattle]).InviteChatMember(ChatViewModel.Instance.currentPage.chatId, true);
            ChatViewModel.Instance.Hide();
            MenuViewModel.Instance.prevPageName = string.Empty;

            // If the Quest tab is already shown, only the page changes. Otherwise the target page
            // is stored in appData before ChangeTab, so it is in place when the Quest tab opens.
            if (MenuViewModel.Instance.currentTabType == eMenuTabType.Quest)
            {
                MenuViewModel.Instance.CurrentTab.ChangePage((int)eMenuQuestSceneType.PartyBattle);
            }
            else
            {
                SystemManager.Instance.appData.firstMenuPageIndex = (int)eMenuQuestSceneType.PartyBattle;
                MenuViewModel.Instance.ChangeTab(eMenuTabType.Quest);
            }
        }
    }

    public void OnMultiClicked()
    {
        // チャットが出てる時はクリックできない
        if (widget.alpha <= 0.1f)
        {
            return;
        }

        if (MenuUserCardUi.Instance.CheckIsCardAmountMaxAndCreateDialog())
        {
            return;
        }

        if (!IsConnectFinished)
        {
            return;
        }

        //　解放されていない機能はクリック出来てしまわない様にする
        if (!IsMultiEnable)
        {
            MenuUtility.CreateLockMultiDialog();
            return;
        }

        SystemManager.Instance.appData.offerType = -1;
        ((PartyBattleViewModel)MenuViewModel.Instance.tabList[(int)eMenuTabType.Quest].PageDic[(int)eMenuQuestSceneType.PartyBattle]).InviteChatMember(ChatViewModel.Instance.currentPage.chatId, false);
        ChatViewModel.Instance.Hide();
        MenuViewModel.Instance.prevPageName = string.Empty;

        // Same tab switch as the PvP path, but targeting the PartyMulti page.
        if (MenuViewModel.Instance.currentTabType == eMenuTabType.Quest)
        {
            MenuViewModel.Instance.CurrentTab.ChangePage((int)eMenuQuestSceneType.PartyMulti);
        }
        else
        {
            SystemManager.Instance.appData.firstMenuPageIndex = (int)eMenuQuestSceneType.PartyMulti;
            MenuViewModel.Instance.ChangeTab(eMenuTabType.Quest);
        }
    }
}
