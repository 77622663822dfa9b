/*
 * Drives the quest result screen as a state machine over eRewardMode. The sequence runs fade-in,
 * first-clear reward, experience, level-up, clear reward icons, luck rewards, friend invitation,
 * an optional quest-jump dialog, and finally a switch to the home or quest tab. OnEnterState maps
 * each state to a coroutine started on SystemManager.Instance, and that coroutine calls
 * SwitchState to move on, so the order is held by the chain rather than by callers. Initialize has
 * to run before OnPlayableStateEnterded starts the chain. The server result dictionary mNetDec is
 * read by most states. The mSkipRewardAnim flag is set from OnClicked and cleared by the reward
 * coroutines; modal windows are guarded by a block panel keyed on BLOCK_KEY.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base result controller whose virtual hooks (IE_ExpAnim, IE_CreateNewFaceBonus,
/// IsLuckRewardShown, CreateLuckReward and others) let a derived controller change single phases
/// while keeping the state chain built here.
/// </summary>
[System.Serializable]
public class QuestResultControllerBase : StateObject<eRewardMode>
{
    #region member
    /// <summary>
    /// Hides the inherited constant with new; every CreateBlockPanel call in this class uses this
    /// key, and each opened panel is expected to be released with DestroyBlockPanel under the same
    /// key when its window or dialog closes.
    /// </summary>
    protected new const string BLOCK_KEY = "BLOCK_RESULT_KEY";

    /// <summary>
    /// Server result read by key: firstClearFlag, levelup, luckBonus, friendPoint, tutorial,
    /// missionAnimation and releaseQuestStage. CreateFriendInvitationWindow,
    /// ShowPopupQuestJumpWindow and OnBonusYesTapped index releaseQuestStage directly, so that key
    /// has to be present whenever they run.
    /// </summary>
    protected Dictionary<string, object> mNetDec;
    /// <summary>
    /// Used as a set of card ids already shown with the new-card frame; the value is always 1.
    /// CreateLuckReward checks it before adding, so a card id is never added twice.
    /// </summary>
    protected Dictionary<int, int> mNewCardList = new Dictionary<int, int>();

    /// <summary>
    /// Drops for the clear reward; CreateClearReward makes one icon per entry, and
    /// IE_LoadAssetBundle preloads card textures for the card-type entries.
    /// </summary>
    protected List<DropItemInfo> mDropItemInfo = new List<DropItemInfo>();
    /// <summary>
    /// Handed to the first-clear reward window when firstClearFlag is true.
    /// </summary>
    protected List<DropItemInfo> mFirstClearDropItemInfo = new List<DropItemInfo>();
    /// <summary>
    /// Icons built by CreateClearReward, in drop order; IE_ShowClearReward plays them in this
    /// order.
    /// </summary>
    protected List<AcquistionAnimComponent> mClearRewardlist = new List<AcquistionAnimComponent>();
    /// <summary>
    /// Cleared by Initialize, filled by CreateLuckReward and animated by IE_ShowLuckReward.
    /// </summary>
    protected List<QuestResultFriendJobModel> friendJobList = new List<QuestResultFriendJobModel>();
    protected QuestResultClearRewardPageModel mParent;

    /// <summary>
    /// Stored by ConnectNetworkByEnd; it is invoked at the end of IE_LoadAssetBundle or directly by
    /// OnEndNetworkFinished.
    /// </summary>
    protected System.Action onEndNetworkFinished;

    public System.Action OnTutorialLevelup;
    /// <summary>
    /// Invoked once, after IE_ShowClearReward has switched to ClearReward.
    /// </summary>
    public System.Action OnTutorialReward;

    /// <summary>
    /// Set by OnClicked to cut the reward and experience waits short. IE_ShowClearReward and
    /// IE_ShowLuckReward reset it to false when they finish, so a skip never carries into the next
    /// phase.
    /// </summary>
    protected bool mSkipRewardAnim;

    /// <summary>
    /// Set only by the unlock dialog's button callback; IE_PvPUnlock polls it each frame.
    /// </summary>
    private bool mUnlockPvPWindowFinished;

    /// <summary>
    /// Kept so OnCardExtendUiFinished can call Retry on the invitation window after the card box
    /// has been extended.
    /// </summary>
    public FriendInvitationWindow mFriendInvitationWindow;

    #endregion

    #region function
    public QuestResultControllerBase()
    {

    }

    /// <summary>
    /// Keeps the parent page and clears luck jobs from an earlier run. It then shows exactly the
    /// background whose index equals the game mode's integer value: a mode of value k activates
    /// bgRoots[k] and hides every other root, and a value at or beyond the array length leaves all
    /// roots hidden.
    /// </summary>
    public virtual void Initialize(QuestResultClearRewardPageModel tParent)
    {
        mParent = tParent;

        friendJobList.Clear();

        SetClearTitleLabel();

        GameManager.GameMode lType = SystemManager.Instance.appData.gameMode;
        // Tutorial PvP is folded into PvP so both use the same background index.
        if (lType == GameManager.GameMode.TUTORIAL_PVP)
        {
            lType = GameManager.GameMode.PVP;
        }
        for (int i = 0; i < mParent.bgRoots.Length; ++i)
        {
            mParent.bgRoots[i].SetActive((int)lType == i);
        }
    }

    /// <summary>
    /// Virtual so a derived controller can set a different title; the base writes a fixed caption.
    /// </summary>
    protected virtual void SetClearTitleLabel()
    {
        mParent.ClearTitleLabel = "クリア報酬";
    }

    /// <summary>
    /// The base version only stores the callback; nothing is sent here, and the callback fires
    /// later from IE_LoadAssetBundle or OnEndNetworkFinished.
    /// </summary>
    public virtual void ConnectNetworkByEnd(System.Action tOnEndNetworkFinished)
    {
        onEndNetworkFinished = tOnEndNetworkFinished;
    }

    /// <summary>
    /// Walks the drops and, for each card-type drop, loads its small texture and, when the drop is
    /// new, its large texture, one load at a time. Then it hides the loading tips, waits for them
    /// to be gone, and only after that invokes the end callback. The tDic argument is not read.
    /// </summary>
    protected IEnumerator IE_LoadAssetBundle(Dictionary<string, object> tDic)
    {
        string texturePath = "Assets/29_CommonScene/Resources/Textures/Monster/S/";
        string largeTexturePath = "Assets/29_CommonScene/Resources/Textures/Monster/L/";

        foreach (DropItemInfo tData in mDropItemInfo)
        {
            int typeId = tData.type;
            if (typeId == (int)eDropGoodsType.CARD_BASE || typeId == (int)eDropGoodsType.CARD_TARGET)
            {
                Texture tex = null;
                // The path is folder + card id + ".png"; for a drop with id 123 this gives the S
                // folder followed by "123.png".
                IEnumerator tCoroutine = SingletonMonoBehaviour<AssetBundleLoader>.Instance.IE_Load<Texture>(texturePath + tData.id + ".png");
                // Yielding the started coroutine suspends until the load finishes. Current then
                // holds the last value the loader yielded, which is read as the asset, and null
                // means nothing was returned.
                yield return SystemManager.Instance.StartCoroutine(tCoroutine);
                if (tCoroutine.Current != null)
                {
                    tex = tCoroutine.Current as Texture;
                }

                if (tData.isNewFlag)
                {
                    Texture largeTex = null;
                    IEnumerator tLargeCoroutine = SingletonMonoBehaviour<AssetBundleLoader>.Instance.IE_Load<Texture>(largeTexturePath + tData.id + ".png");
                    yield return SystemManager.Instance.StartCoroutine(tLargeCoroutine);
                    if (tLargeCoroutine.Current != null)
                    {
                        largeTex = tLargeCoroutine.Current as Texture;
                    }
                }
            }
        }

        SingletonMonoBehaviour<DialogViewModel>.Instance.ActivateLoadingTips(false);

        // Polled once per frame, so the callback below runs only once the tips object is no longer
        // active.
        while (SingletonMonoBehaviour<DialogViewModel>.Instance.loadingTipsController.gameObject.activeSelf)
        {
            yield return null;
        }

        if (onEndNetworkFinished != null)
        {
            onEndNetworkFinished();
        }
    }

    /// <summary>
    /// Same callback as IE_LoadAssetBundle but without any asset loading; the dictionary argument
    /// is not read.
    /// </summary>
    protected virtual void OnEndNetworkFinished(Dictionary<string, object> tDic)
    {
        if (onEndNetworkFinished != null)
        {
            onEndNetworkFinished();
        }
    }

    /// <summary>
    /// Resets the experience gauge, then instantiates one reward icon per drop under the matching
    /// icon root. Drops beyond the number of roots are skipped, because i keeps counting: five
    /// drops with three roots give three icons, for drops 0 to 2.
    /// </summary>
    protected void CreateClearReward()
    { 
        GameObject[] tIconRoots = mParent.rewardIconRoots;
        mParent.expGaugeUI.value = 0.0f;

        int i = 0;
        foreach (DropItemInfo tData in mDropItemInfo)
        {
            if (i < tIconRoots.Length)
            {
                GameObject lObj = GameObject.Instantiate(mParent.clearRewardPrefab);
                // The parent is set first and the local transform reset afterwards, so each icon
                // sits at its root's origin with unit scale and no rotation.
                lObj.transform.parent = tIconRoots[i].transform;
                lObj.transform.localPosition = Vector3.zero;
                lObj.transform.localRotation = Quaternion.identity;
                lObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                AcquistionAnimComponent lC = lObj.GetComponent<AcquistionAnimComponent>();
                lC.Initialize(tData);

                mClearRewardlist.Add(lC);
            }
            i++;
        }
    }

    /// <summary>
    /// Entry point of the chain: when the card view helper is idle, the sequence starts at FadeIn.
    /// Otherwise the helper's flags are cleared, and clearing IsPlaying releases the waits on it
    /// inside IE_ShowClearReward and IE_ShowLuckReward.
    /// </summary>
    public virtual void OnPlayableStateEnterded()
    { 
        if (!mParent.animViewHelper.IsPlaying)
        {
            SwitchState(eRewardMode.FadeIn);
        }
        else
        {
            mParent.animViewHelper.IsPlaying = false;
            mParent.animViewHelper.IsSkipEnable = false;
        }
    }

    /// <summary>
    /// Plays each icon in turn, giving it up to one second before the next. A new card drop, when
    /// not skipped, waits for the icon's own reveal, then opens the large card view and waits until
    /// it stops playing. After the loop, a skip speeds every icon's animator threefold for 0.8
    /// seconds, then the state moves to ClearReward.
    /// </summary>
    protected virtual IEnumerator IE_ShowClearReward()
    {
        foreach (AcquistionAnimComponent tC in mClearRewardlist)
        {
            // Icons that have already finished their play command are not replayed.
            if(tC.isPlayCommandFinished)
            {
                continue;
            }
            tC.Play();
            float tTime = 1.0f;
            float tElapsedTime = 0.0f;
            bool tNewFlag = (tC.IsNew) && (tC.dropInfo.type == (int)eDropGoodsType.CARD_BASE || tC.dropInfo.type == (int)eDropGoodsType.CARD_TARGET);
            // Elapsed time grows by frame time until it reaches one second, about 60 frames at 60
            // fps. Once skip is set this loop exits at once, so every remaining icon is started in
            // the same frame.
            while (!mSkipRewardAnim)
            {
                if (tElapsedTime < tTime)
                {
                    tElapsedTime += Time.deltaTime;
                }
                else
                {
                    break;
                }
                yield return null;
            }

            // Only card-type drops flagged new get the large card view, and never while skipping.
            if (tNewFlag && !mSkipRewardAnim)
            {
                while (!tC.ShowRewardFinished)
                {
                    yield return null;
                }

                mParent.animViewHelper.gameObject.SetActive(true);
                mParent.gachaHideFadeObj.gameObject.SetActive(false);
                mParent.animViewHelper.Show(tC.dropInfo);
                while (mParent.animViewHelper.IsPlaying)
                {
                    yield return null;
                }
                tC.Play();
            }
        }

        // Icons started late during a skip play at triple speed, and the 0.8-second wait gives
        // them time to settle before the tap prompt appears.
        if (mSkipRewardAnim)
        {
            foreach (AcquistionAnimComponent tC in mClearRewardlist)
            {
                tC.animator.speed = 3.0f;
            }

            yield return new WaitForSeconds(0.8f);
        }

        // Cleared before the state change so the next phase starts unskipped.
        mSkipRewardAnim = false;
        SwitchState(eRewardMode.ClearReward);

        if (OnTutorialReward != null)
        {
            OnTutorialReward();
        }
    }

    /// <summary>
    /// Plays each luck job in order and gives each one up to one second. For a new card, it waits
    /// for the job's reveal and for any card view still open, then shows this card in the large
    /// view and waits again. A skip makes every job jump to its end state before the state becomes
    /// LuckReward.
    /// </summary>
    protected virtual IEnumerator IE_ShowLuckReward()
    {
        // Cleared at entry so a skip left over from an earlier phase does not cut this one short.
        mSkipRewardAnim = false;
        int tPlayerIndex = MenuUserDeckUi.Instance.GetMainDeck().JobTypeId - 1;
        if (tPlayerIndex < 0)
        {
            tPlayerIndex = 0;
        }

        foreach (QuestResultFriendJobModel tJob in friendJobList)
        {
            if(tJob.isPlayCommandFinished)
            {
                continue;
            }
            // Started as its own coroutine and not awaited, so the job's animation runs alongside
            // this loop.
            SystemManager.Instance.StartCoroutine(tJob.IE_PlayRewardAnimation());

            if (!mSkipRewardAnim)
            {
                float tTime = 1.0f;
                float tElapsedTime = 0.0f;
                while (tElapsedTime < tTime)
                {
                    if (mSkipRewardAnim)
                    {
                        break;
                    }
                    tElapsedTime += Time.deltaTime;
                    yield return null;
                }
            }
            if (!mSkipRewardAnim && tJob.itemInfo != null)
            { 
                if (tJob.itemInfo.isNewFlag)
                {
                    if (tJob.itemInfo.type == (int)eDropGoodsType.CARD_BASE || tJob.itemInfo.type == (int)eDropGoodsType.CARD_TARGET)
                    {
                        while (!tJob.ShowRewardFinished)
                        {
                            yield return null;
                        }
                        // A card view still playing from an earlier job is allowed to finish
                        // before the next one is shown.
                        while (mParent.animViewHelper.IsPlaying)
                        {
                            yield return null;
                        }
                        mParent.gachaHideFadeObj.gameObject.SetActive(false);

                        mParent.animViewHelper.gameObject.SetActive(true);
                        mParent.animViewHelper.Show(tJob.itemInfo);
                        while (mParent.animViewHelper.IsPlaying)
                        {
                            yield return null;
                        }
                    }
                }
            }
        }

        // CompleteAnimForSkip runs on every job in the list, including jobs whose animation had
        // already started.
        if (mSkipRewardAnim)
        {
            foreach (QuestResultFriendJobModel tJob in friendJobList)
            {
                tJob.CompleteAnimForSkip();
            }
        }

        mSkipRewardAnim = false;
        SwitchState(eRewardMode.LuckReward);
    }

    /// <summary>
    /// Routes a tap by the current state. During experience or rate animation it only sets the skip
    /// flag. During the reward reveals it opens the card detail when the card view allows skipping,
    /// and otherwise sets the skip flag. In ClearReward it defers to OnClickedByClearReward, and in
    /// LuckReward it moves on to FriendInvitation. Taps in all other states are ignored.
    /// </summary>
    public void OnClicked()
    {
        switch (mCurrentState)
        {
            case eRewardMode.ExpAnim:
            case eRewardMode.RateAnim:
                mSkipRewardAnim = true;
                break;
            case eRewardMode.ShowClearReward:
            case eRewardMode.ShowLuckReward:
                if (mParent.animViewHelper.IsSkipEnable)
                {
                    mParent.animViewHelper.gameObject.SetActive(false);

                    CardDetailViewModel lPage = (CardDetailViewModel)mParent.mParent.PageDic[(int)eCardTabViewModel.ShowDetail];
                    // The card is looked up by its user sequence id; a sequence id of 0 falls back
                    // to a lookup by card id, so a drop with sequence id 0 and id 123 resolves
                    // through GetCardByCardId(123).
                    MenuMonsterUi lCard = MenuUserCardUi.Instance.GetCard(mParent.animViewHelper.dropInfo.cardSequenceId);
                    if (mParent.animViewHelper.dropInfo.cardSequenceId == 0)
                    {
                        lCard = MenuUserCardUi.Instance.GetCardByCardId(mParent.animViewHelper.dropInfo.id);
                    }
                    CardDetailAdditionalInfo lAddition = new CardDetailAdditionalInfo();
                    // Tapping the detail background returns the card tab to its list page.
                    lAddition.onClickBackgroundCollider = OnCardDetailButtonClicked;
                    (MenuViewModel.Instance.tabList[(int)eMenuTabType.CARD] as CardTabViewModel).GetTempCardDetail().Initialize(CardTabViewModel.TempCardDetail.TYPE_SHOW.SPECIAL, lCard, lAddition);

                    mParent.mParent.ChangePage((int)eCardTabViewModel.ShowDetail);
                }
                else
                {
                    mSkipRewardAnim = true;
                }
                break;
            case eRewardMode.ClearReward:
                OnClickedByClearReward();
                break;
            case eRewardMode.LuckReward:
                SwitchState(eRewardMode.FriendInvitation);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// With the base IsLuckRewardShown returning true, a tap on the clear reward always leads to
    /// the luck reward; a controller that returns false goes straight to the friend invitation.
    /// </summary>
    protected virtual void OnClickedByClearReward()
    {
        if (IsLuckRewardShown())
        {
            SwitchState(eRewardMode.ChangeLuckReward);
        }
        else
        {
            SwitchState(eRewardMode.FriendInvitation);
        }
    }

    protected virtual bool IsLuckRewardShown()
    {
        return true;
    }

    private void OnCardDetailButtonClicked()
    {
        mParent.mParent.ChangePage((int)eCardTabViewModel.List);
    }

    /// <summary>
    /// Entry action of each state. Timed states start their coroutine, which switches onward by
    /// itself. ClearReward and LuckReward only show the tap icon and wait for OnClicked.
    /// QuestJumpWindow, GotoHome and GotoQuest act directly on the menu.
    /// </summary>
    protected override void OnEnterState(eRewardMode tNewState)
    {
        switch (tNewState)
        {
            case eRewardMode.FadeIn:
                SystemManager.Instance.StartCoroutine(IE_FadeIn());
                break;
            case eRewardMode.FirstReward:
                SystemManager.Instance.StartCoroutine(IE_CreateFirstReward());
                break;
            case eRewardMode.ExpAnim:
                SystemManager.Instance.StartCoroutine(IE_ExpAnim());
                break;
            case eRewardMode.LevelUp:
                SystemManager.Instance.StartCoroutine(IE_LevelUp());
                break;
            case eRewardMode.ShowClearReward:
                SystemManager.Instance.StartCoroutine(IE_ShowClearReward());
                break;
            case eRewardMode.ClearReward:
                mParent.mTapIcon.SetActive(true);
                break;
            case eRewardMode.ChangeLuckReward:
                // The luck jobs are created before the tweens start, so friendJobList is filled
                // before ShowLuckReward iterates it.
                CreateLuckReward();
                SystemManager.Instance.StartCoroutine(IE_ChangeLuckReward());
                break;
            case eRewardMode.ShowLuckReward:
                SystemManager.Instance.StartCoroutine(IE_ShowLuckReward());
                break;
            case eRewardMode.LuckReward:
                mParent.mTapIcon.SetActive(true);
                break;
            case eRewardMode.FriendInvitation:
                {
                    SystemManager.Instance.StartCoroutine(IE_CreateFriendInvitation());
                }
                break;
            case eRewardMode.QuestJumpWindow:
                {
                    // A dialog is shown only when releaseQuestStage exists and is a dictionary;
                    // otherwise the result goes straight home. ShowPopupQuestJumpWindow itself
                    // also falls back to home when neither a bonus stage nor a next stage is set.
                    bool tIsReleaseQuestJump = false;
                    if (mNetDec.ContainsKey("releaseQuestStage"))
                    {
                        IDictionary tReleaseQuestStage = mNetDec["releaseQuestStage"] as IDictionary;
                        if (tReleaseQuestStage != null)
                        {
                            tIsReleaseQuestJump = true;
                            ShowPopupQuestJumpWindow();
                        }
                    }
                    if (!tIsReleaseQuestJump)
                    {
                        SwitchState(eRewardMode.GotoHome);
                    }
                }

                break;
            case eRewardMode.GotoHome:
                {
                    // Builds the mission model from missionAnimation. When practice bonus time is
                    // present, the switch to the home tab waits for the bonus view's completion
                    // callback; otherwise it happens at once.
                    Tonic.Practice.MissionAnimationModel missionAnimation = new Tonic.Practice.MissionAnimationModel(mNetDec.GetDictionary("missionAnimation"));
                    missionAnimation.UpdateCompleteMissionGroupId();
                    if(missionAnimation.HasPracticeBonusTime())
                    {
                        Tonic.Practice.PracticeBonusViewHelper.Manifestation(SingletonMonoBehaviour<DialogViewModel>.Instance, missionAnimation, delegate() { 
                        MenuViewModel.Instance.ChangeTab(eMenuTabType.Home); 
                        }); 
                    }
                    else
                    { 
                    MenuViewModel.Instance.ChangeTab(eMenuTabType.Home);
                    }
                }
                return;
            case eRewardMode.GotoQuest:
                {
                    // Acts only when releaseQuestStage carries a nextQuestStage; in every other
                    // case the branch is skipped and the quest tab opens plainly.
                    if (mNetDec.ContainsKey("releaseQuestStage") && mNetDec.GetDictionary("releaseQuestStage").GetDictionary("nextQuestStage") != null)
                    {
                        Dictionary<string, object> lNextQuestStage = (Dictionary<string, object>)mNetDec.GetDictionary("releaseQuestStage").GetDictionary("nextQuestStage");
                        QuestStageModel attentionReleaseQuestStage = new QuestStageModel();
                        attentionReleaseQuestStage.Initialize(lNextQuestStage);

                        //スペシャルタブにシフトする
                        Dictionary<string, object> tAreaDic = MasterDataLoadManager.Instance.LoadArea();
                        // In multi mode the party battle page's room creation is triggered before
                        // the tab changes.
                        if (SystemManager.Instance.appData.gameMode == GameManager.GameMode.MULTI)
                        {
                            PartyBattleViewModel lMultiVm = ((MenuViewModel.Instance.tabList[(int)eMenuTabType.QUEST] as QuestTabViewModel).
                                PageDic[(int)eQuestTabViewModel.PVP] as PartyBattleViewModel);
                            lMultiVm.OnRoomCreateClicked();
                        }

                        bool isSpecialArea = false;
                        // An area id that is absent from the area master counts as not special; a
                        // special area is one whose questAreaTypeId equals EXTRA2, and it opens
                        // the special area tab with that area forced.
                        if (tAreaDic.ContainsKey(attentionReleaseQuestStage.questAreaId.ToString()))
                        {
                            Dictionary<string, object> tSelectArea = tAreaDic[attentionReleaseQuestStage.questAreaId.ToString()] as Dictionary<string, object>;
                            isSpecialArea = tSelectArea.GetInt("questAreaTypeId") == (int)QuestAreaModel.eAreaType.EXTRA2;
                        }
                        if (isSpecialArea)
                        {
                            SystemManager.Instance.appData.forceShowSpecialAreaId = attentionReleaseQuestStage.questAreaId;
                            SystemManager.Instance.appData.firstMenuPageIndex = (int)eMenuTabType.SPECIAL_AREA;
                        }
                        else
                        {
                            SystemManager.Instance.appData.firstMenuPageIndex = (int)eMenuTabType.QUEST;
                        }
                        SystemManager.Instance.appData.showNewestStageListInQuestTab = true;
                        // Novel stages load their story first and return early, so the tab change
                        // happens in OnStoryQuestEndRequest instead. The loading tips are shown
                        // while the story loads, shown again when the story closes, and hidden
                        // half a second after the tab change.
                        if (attentionReleaseQuestStage.questStageTypeId == (int)QuestStageModel.eStageType.NOVEL)
                        {
                            var storyRequester = new Story.Common.StoryRequest(SystemManager.Instance);
                            storyRequester.OnStoryClosed += () =>
                            {
                                SingletonMonoBehaviour<DialogViewModel>.Instance.ActivateLoadingTips(true);
                            };
                            storyRequester.OnStoryQuestEndRequest += (Story.Common.StoryCompleteResultData resultData) =>
                            {
                                SystemManager.Instance.appData.ContinuousProgressStoryCompleteResultData = resultData;
                                // The released stage travels inside the story result data, and
                                // appData's own AttentionReleaseQuestStage is cleared.
                                SystemManager.Instance.appData.ContinuousProgressStoryCompleteResultData.AttentionReleaseQuestStage = attentionReleaseQuestStage;
                                SystemManager.Instance.appData.AttentionReleaseQuestStage = null;

                                MenuViewModel.Instance.ChangeTab(eMenuTabType.QUEST, new  MenuViewModel.ChangeTabOption { IsForceOverwriteNoneBackground = true });
                                SystemManager.Instance.StartCoroutine(IE_waitAfterAction(0.5f, () =>
                            {
                                SingletonMonoBehaviour<DialogViewModel>.Instance.ActivateLoadingTips(false);
                                }));
                            };
                            SingletonMonoBehaviour<DialogViewModel>.Instance.ActivateLoadingTips(true);
                            storyRequester.RequestAndLoadStory(attentionReleaseQuestStage, isSpecialArea ? Story.Common.StoryActivity.EStoryType.EXTRA : Story.Common.StoryActivity.EStoryType.NORMAL);
                            return;
                        }
                        else
                        {
                            SystemManager.Instance.appData.AttentionReleaseQuestStage = attentionReleaseQuestStage;
                        }
                    }
                    // Reached both when there is no next stage and after the non-novel branch has
                    // stored the attention stage.
                    MenuViewModel.Instance.ChangeTab(eMenuTabType.QUEST, new MenuViewModel.ChangeTabOption { IsForceOverwriteNoneBackground = true });
                    break;
                }
        }
    }

    /// <summary>
    /// Waits the given number of seconds, then invokes the action; the action is called without a
    /// null check.
    /// </summary>
    private IEnumerator IE_waitAfterAction(float delay, System.Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// Staggers the entrance: left UI after 0.5 seconds, right UI 0.2 seconds later, then 0.6
    /// seconds more before FirstReward, 1.3 seconds in all.
    /// </summary>
    protected virtual IEnumerator IE_FadeIn()
    {
        yield return new WaitForSeconds(0.5f);
        FadeInLeftUI();
        yield return new WaitForSeconds(0.2f);
        FadeInRightUI();
        yield return new WaitForSeconds(0.6f);
        SwitchState(eRewardMode.FirstReward);
    }

    protected void FadeInLeftUI()
    { 
        MenuUtility.PlayTween(mParent.titleFadeInTween);
        MenuUtility.PlayTween(mParent.avatarFadeInTween);
        MenuUtility.PlayTween(mParent.avatarFadeInAlphaTween);
    }

    protected void FadeInRightUI()
    {
        MenuUtility.PlayTween(mParent.rewardFadeInTween);
        MenuUtility.PlayTween(mParent.rewardFadeInAlphaTween);
        MenuUtility.PlayTween(mParent.statusPanelFadeInTween);
        MenuUtility.PlayTween(mParent.statusPanelFadeInAlphaTween);
        // Only the multi result controller adds the bonus prefab and its sound effect to the
        // right-side fade-in.
        if (this is MultiResultController)
        {
            GameObject lObj = GameObject.Instantiate(mParent.multiBonusPrefab);
            lObj.transform.parent = mParent.multiBonusRoot.transform;
            lObj.transform.localPosition = Vector3.zero;
            lObj.transform.localScale = Vector3.one;
            lObj.transform.localRotation = Quaternion.identity;

            AudioManager.PlaySE("CommonSe/tonic_uianime001_se002_obj");
        }
    }

    /// <summary>
    /// When levelup exists and addLevel is above 0, it shows the level-up window behind a block
    /// panel and waits for the window to be destroyed. The 0.2-second pause runs whenever the
    /// levelup key exists, even for addLevel 0. ShowClearReward follows in every case.
    /// </summary>
    protected virtual IEnumerator IE_LevelUp()
    {
        if (mNetDec.ContainsKey("levelup"))
        {
            Dictionary<string, object> tDic = mNetDec.GetObject("levelup") as Dictionary<string, object>;
            if (tDic.GetInt("addLevel") > 0)
            {
                mParent.mTapIcon.SetActive(true);

                GameObject tObj = GameObject.Instantiate(mParent.levelUpWindowPrefab);
                tObj.transform.parent = mParent.gameObject.transform;
                tObj.transform.localScale = Vector3.one;
                tObj.transform.localPosition = Vector3.zero;
                tObj.transform.localRotation = Quaternion.identity;

                tObj.GetComponent<LevelUpWindow>().Initialize(
                    tDic.GetInt("afterLevel"),
                    tDic.GetInt("addLevel"),
                    tDic.GetInt("afterQuestActionPoint"),
                    tDic.GetInt("addMaxQuestActionPoint"),
                    tDic.GetInt("afterMaxFriendCount"),
                    tDic.GetInt("addMaxFriendCount"),
                    mNetDec.GetBool("canGetLineTimelineUserLevelUpReward"));

                MenuViewModel.Instance.CreateBlockPanel(BLOCK_KEY, 500);
                // Unity's overloaded equality reports a destroyed object as null, so this loop
                // ends once the window destroys itself.
                while (tObj != null)
                {
                    yield return null;
                }
                MenuViewModel.Instance.DestroyBlockPanel(BLOCK_KEY);
                mParent.mTapIcon.SetActive(false);
            }
            yield return new WaitForSeconds(0.2f);
        }
        SwitchState(eRewardMode.ShowClearReward);
    }

    /// <summary>
    /// Shows the unlock dialog and polls each frame until its button callback has set the finished
    /// flag.
    /// </summary>
    protected IEnumerator IE_PvPUnlock()
    {
        ShowPUnlockPvPWindowWindow();
        while (!mUnlockPvPWindowFinished)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Builds a normal dialog from parallel lists: one text line with its color, and one button
    /// whose close flag and callback share index 0.
    /// </summary>
    private void ShowPUnlockPvPWindowWindow()
    {
        List<string> lTextList = new List<string>();
        List<TEXT_COLOR> lTextColorList = new List<TEXT_COLOR>();
        List<string> lButtonTextList = new List<string>();
        List<BUTTON_COLOR> lButtonColorList = new List<BUTTON_COLOR>();
        List<bool> lCloseFlagList = new List<bool>();
        List<System.Action<DialogButtonUi>> lCallbackList = new List<System.Action<DialogButtonUi>>();

        lTextList.Add("[3d2100][c11700]4vs4バトルに参戦[-]できるようになりました！[-]");
        lTextColorList.Add(TEXT_COLOR.WHITE);
        lCloseFlagList.Add(true);
        lCallbackList.Add(OnUnlockWindowFinished);

        lButtonTextList.Add("閉じる");
        lButtonColorList.Add(BUTTON_COLOR.BLUE);

        DialogViewModel.CreateNormalDialog("4vs4バトル解放", lTextList, lTextColorList, lButtonTextList, lButtonColorList, lCloseFlagList, lCallbackList);
    }

    public void OnUnlockWindowFinished(DialogButtonUi tUi)
    {
        mUnlockPvPWindowFinished = true;
    }

    /// <summary>
    /// firstClearFlag is unboxed with a direct cast, so when the key exists its value has to be a
    /// boxed bool. After the optional window, the new-face hook always runs before ExpAnim.
    /// </summary>
    private IEnumerator IE_CreateFirstReward()
    {
        if (mNetDec.ContainsKey("firstClearFlag") && (bool)mNetDec["firstClearFlag"])
        {
            FirstClearRewardWindow window = CreateFirstClearRewardWindow();
            MenuViewModel.Instance.CreateBlockPanel(BLOCK_KEY, 500);

            while (window != null)
            {
                yield return null;
            }
            MenuViewModel.Instance.DestroyBlockPanel(BLOCK_KEY);
        }

        yield return SystemManager.Instance.StartCoroutine(IE_CreateNewFaceBonus());

        SwitchState(eRewardMode.ExpAnim);
    }

    protected virtual FirstClearRewardWindow CreateFirstClearRewardWindow()
    {
        GameObject lObj = GameObject.Instantiate(mParent.firstClearRewardWindowPrefab);
        // SetParent with false keeps the prefab's local position, rotation and scale under the
        // page.
        lObj.transform.SetParent(mParent.gameObject.transform, false);
        FirstClearRewardWindow lWindow = lObj.GetComponent<FirstClearRewardWindow>();
        lWindow.Initialize(mFirstClearDropItemInfo, false);

        return lWindow;
    }

    /// <summary>
    /// The base yields one frame and calls no SwitchState, so leaving ExpAnim is left to a derived
    /// controller's override.
    /// </summary>
    protected virtual IEnumerator IE_ExpAnim()
    { 
        yield return null;
    }

    /// <summary>
    /// Returns how full the given level's bar is. A level absent from the table gives 1.0, and so
    /// does exp at or above totalExp + nextExp. Otherwise the result reduces to (exp − totalExp) /
    /// nextExp: with totalExp 100, nextExp 50 and exp 120, the remainder is 30 and the rate is (50
    /// − 30) / 50 = 0.4. Exp below totalExp gives a negative rate.
    /// </summary>
    protected float CalculateRate(int tExp, Dictionary<string, object> tDic, int tLevel)
    {
        if (!tDic.ContainsKey(tLevel.ToString()))
        {
            return 1.0f;
        }
        Dictionary<string, object> lExpDic = tDic[tLevel.ToString()] as Dictionary<string, object>;
        int tTotalExp = lExpDic.GetInt("totalExp");
        int tNextExp = lExpDic.GetInt("nextExp");
        if (tExp >= tTotalExp + tNextExp)
        {
            return 1.0f;
        }

        int lRemainExp = tTotalExp + tNextExp - tExp;

        return ((float)(tNextExp - lRemainExp)) / tNextExp;
    }

    /// <summary>
    /// Counts the label up from 0 toward tExp over 0.7 seconds and truncates to an integer: for
    /// tExp 300, at 0.35 seconds it reads "+150". A skip ends the count early, and the final line
    /// always writes the full value.
    /// </summary>
    protected virtual IEnumerator IE_PlayExpAnim(float tExp)
    {
        float tTime = 0.7f;
        float tElapsedTime = 0.0f;
        while (!mSkipRewardAnim)
        {
            if (tElapsedTime < tTime)
            {
                mParent.Exp = "+" + ((int)(Mathf.Lerp(0.0f, tExp, tElapsedTime / tTime))).ToString();
            }
            else
            {
                break;
            }

            tElapsedTime += Time.deltaTime;
            yield return null;
        }
        mParent.Exp = "+" + ((int)(tExp));
    }

    /// <summary>
    /// Shows the mini level-up effect and the gauge particle for 1.3 seconds, then destroys both.
    /// </summary>
    protected IEnumerator IE_CreateMiniLevelup()
    { 
        GameObject tObj = GameObject.Instantiate(mParent.miniLevelupPrefab);
        tObj.transform.parent = mParent.miniLevelupRoot.transform;
        tObj.transform.localPosition = Vector3.zero;
        tObj.transform.localScale = Vector3.one;
        tObj.transform.localRotation = Quaternion.identity;

        GameObject tParticle = GameObject.Instantiate(mParent.levelupGaugeParticePrefab);
        tParticle.transform.parent = mParent.levelupGaugeRoot.transform;
        tParticle.transform.localPosition = Vector3.zero;
        tParticle.transform.localScale = Vector3.one;
        tParticle.transform.localRotation = Quaternion.identity;

        yield return new WaitForSeconds(1.3f);

        GameObject.Destroy(tObj);
        GameObject.Destroy(tParticle);
    }

    private IEnumerator IE_ShowFriendPointLabel()
    {
        // ミニレベルアップ演出の直後に表示する
        yield return new WaitForSeconds(0.75f);

        // Both a present and a non-null friendPoint entry are required; a label appears only when
        // its amount is above 0.
        if (mNetDec.ContainsKey("friendPoint") && mNetDec["friendPoint"] != null)
        {
            int tFriendPoint = 0;
            Dictionary<string, object> tFriendPointDic = mNetDec.GetDictionary("friendPoint") as Dictionary<string, object>;
            tFriendPoint += tFriendPointDic.GetInt("amount");
            if (tFriendPoint > 0)
            {
                LabelViewModel.CreateLabel("友情ポイントを" + tFriendPoint + "ポイント入手しました");
            }
        }
    }

    /// <summary>
    /// Starts the friend-point label in parallel, opens the invitation window behind a block panel
    /// and waits for it to close. Without tutorial data it goes to QuestJumpWindow. With tutorial
    /// data it shows the tutorial rewards in a first-clear window, waits for it to close, then
    /// opens the beginner mission dialog, whose button leads to GotoHome.
    /// </summary>
    protected virtual IEnumerator IE_CreateFriendInvitation()
    {
        SystemManager.Instance.StartCoroutine(IE_ShowFriendPointLabel());
        GameObject lInvitationWindow = CreateFriendInvitationWindow();
        MenuViewModel.Instance.CreateBlockPanel(BLOCK_KEY, 500);
        while (lInvitationWindow != null)
        {
            yield return null;
        }

        if (mNetDec.ContainsKey("tutorial") && mNetDec.GetDictionary("tutorial") != null)
        {
            Dictionary<string, object> lTutorial = mNetDec.GetDictionary("tutorial") as Dictionary<string, object>;
            // The reward list sits one level deeper, under tutorial then tutorial again inside
            // mNetDec.
            lTutorial = lTutorial.GetDictionary("tutorial") as Dictionary<string, object>;
            
            // チュートリアルが終わっているが回収忘れの報酬を獲得したときにチュートリアルクエストIDが
            // 送られないようにしているため、ここで送られたとしても100であるはず。
            TutorialManager.Instance.tutorialProgressId = 100;
            
            // The window is instantiated before the reward list is checked.
            GameObject lFirstClearRewardWindow = GameObject.Instantiate(mParent.firstClearRewardWindowPrefab);
            lFirstClearRewardWindow.transform.SetParent(mParent.gameObject.transform, false);
            List<DropItemInfo> tFirstClearDropItemInfo = new List<DropItemInfo>();
            var tRewards = lTutorial.GetDictionaryList("rewardList");
            if (tRewards == null)
            {
                MenuViewModel.Instance.DestroyBlockPanel(BLOCK_KEY);
                Debug.Log("tReward is not initialized.");
            }
            else
            {
                foreach (var tReward in tRewards)
                {
                    // Entries that are not dictionaries are logged and skipped; each remaining
                    // entry maps goodsTypeId, goodsId and amount to one drop.
                    var tRewardDic = tReward as Dictionary<string, object>;
                    if (tRewardDic == null)
                    {
                        Debug.LogError("tRewardDic is not initialized.");
                        continue;
                    }
                    var tDropItem = new DropItemInfo();
                    tDropItem.type = tRewardDic.GetInt("goodsTypeId");
                    tDropItem.id = tRewardDic.GetInt("goodsId");
                    tDropItem.value = tRewardDic.GetInt("amount");
                    tDropItem.openType = eDropItemOpenType.ClearBonus;  // チュートリアルでもらった報酬はらっくん抽選の前に表示
                    tFirstClearDropItemInfo.Add(tDropItem);
                }
                FirstClearRewardWindow lFirstClearWindow = lFirstClearRewardWindow.GetComponent<FirstClearRewardWindow>();
                if (lFirstClearWindow == null)
                {
                    MenuViewModel.Instance.DestroyBlockPanel(BLOCK_KEY);
                    Debug.LogError("window is not initialized.");
                }
                else
                {
                    lFirstClearWindow.Initialize(tFirstClearDropItemInfo, false);
                    lFirstClearWindow.SetupTutorialClearRewardMode();
                    while (lFirstClearWindow != null)
                    {
                        yield return null;
                    }
                    // The dialog is opened only after the tutorial window has closed.
                    ShowBeginnerMissionWindow();
                    MenuViewModel.Instance.DestroyBlockPanel(BLOCK_KEY);
                }
            }
        }
        else
        {
            SwitchState(eRewardMode.QuestJumpWindow);
            MenuViewModel.Instance.DestroyBlockPanel(BLOCK_KEY);
        }
    }

    /// <summary>
    /// One line of text and one close button whose callback moves the result to GotoHome.
    /// </summary>
    private void ShowBeginnerMissionWindow()
    {
        List<string> lTextList = new List<string>();
        List<TEXT_COLOR> lTextColorList = new List<TEXT_COLOR>();
        List<string> lButtonTextList = new List<string>();
        List<BUTTON_COLOR> lButtonColorList = new List<BUTTON_COLOR>();
        List<bool> lCloseFlagList = new List<bool>();
        List<System.Action<DialogButtonUi>> lCallbackList = new List<System.Action<DialogButtonUi>>();

        lTextList.Add("初心者ミッションが解放されました");
        lTextColorList.Add(TEXT_COLOR.BROWN);
        lCloseFlagList.Add(true);
        lCallbackList.Add(OnBeginnerMissionWindowFinished);

        lButtonTextList.Add("閉じる");
        lButtonColorList.Add(BUTTON_COLOR.BLUE);

        DialogViewModel.CreateNormalDialog("初心者ミッション", lTextList, lTextColorList, lButtonTextList, lButtonColorList, lCloseFlagList, lCallbackList);
    }

    public void OnBeginnerMissionWindowFinished(DialogButtonUi tUi)
    {
        SwitchState(eRewardMode.GotoHome);
    }

    /// <summary>
    /// The base yields nothing and ends at once; IE_CreateFirstReward waits on it before ExpAnim.
    /// </summary>
    protected virtual IEnumerator IE_CreateNewFaceBonus()
    {
        yield break;
    }

    /// <summary>
    /// Builds the invitation window and marks whether a quest stage was released, then adds one
    /// team panel per non-player participant. The &amp;&amp; operators bind tighter than ||, so the
    /// flag is true when bonusQuestStage or nextQuestStage is present and non-null.
    /// </summary>
    protected virtual GameObject CreateFriendInvitationWindow()
    {
        GameObject lObj = GameObject.Instantiate(mParent.friendInvitationWindow);
        lObj.transform.parent = mParent.gameObject.transform;
        lObj.transform.localScale = Vector3.one;
        lObj.transform.localPosition = Vector3.zero;
        lObj.transform.localRotation = Quaternion.identity;
        FriendInvitationWindow lWindow = lObj.GetComponent<FriendInvitationWindow>();
        lWindow.Initialize();

        // クエストリザルトでのフレンドスカウト画面表示判定
        bool lIsReleaseQuestStage = false;
        IDictionary tReleaseQuestStage = mNetDec["releaseQuestStage"] as IDictionary;
        if (tReleaseQuestStage != null)
        {
            if (tReleaseQuestStage.Contains("bonusQuestStage") && tReleaseQuestStage["bonusQuestStage"] != null ||
                tReleaseQuestStage.Contains("nextQuestStage") && tReleaseQuestStage["nextQuestStage"] != null)
            {
                lIsReleaseQuestStage = true;
            }
        }
        lWindow.SetIsReleaseQuestStage(lIsReleaseQuestStage);

        // Only other participants get panels; the local player is skipped.
        foreach (BattleConfig.PlayerConfig lPlayer in SystemManager.Instance.appData.battleConfig.players)
        {
            if (lPlayer.isPlayer)
            {
                continue;
            }
            lWindow.CreateTeamPanel(
                lPlayer.name,
                lPlayer.leaderCardId,
                lPlayer.level,
                lPlayer.deckRankId,
                lPlayer.famousness,
                lPlayer.isOffered,
                lPlayer.isFriend,
                lPlayer.jobType,
                lPlayer.userId,
                false,
                -1,
                false,
                false,
                false
            );
        }
        // Stored for OnCardExtendUiFinished, which calls Retry on it.
        mFriendInvitationWindow = lWindow;

        return lObj;
    }

    /// <summary>
    /// A bonus stage takes priority and opens the bonus unlock dialog with the bonus callbacks.
    /// Failing that, a next stage builds a three-line text, two buttons and a block panel. With
    /// neither, it behaves as if No had been tapped and goes home.
    /// </summary>
    private void ShowPopupQuestJumpWindow()
    {
        IDictionary tReleaseQuestStage = mNetDec["releaseQuestStage"] as IDictionary;
        if (tReleaseQuestStage.Contains("bonusQuestStage") && tReleaseQuestStage["bonusQuestStage"] != null)
        {
            tReleaseQuestStage = tReleaseQuestStage.GetDictionary("bonusQuestStage");
            SingletonMonoBehaviour<MenuDialogViewModel>.Instance.CreateBonusQuestUnlockDialog(OnBonusYesTapped, OnBonusNoTapped);
        }
        else if (tReleaseQuestStage.Contains("nextQuestStage") && tReleaseQuestStage["nextQuestStage"] != null)
        {
            tReleaseQuestStage = tReleaseQuestStage.GetDictionary("nextQuestStage");
            List<string> lTextList = new List<string>();
            List<TEXT_COLOR> lTextColorList = new List<TEXT_COLOR>();
            List<string> lButtonTextList = new List<string>();
            List<BUTTON_COLOR> lButtonColorList = new List<BUTTON_COLOR>();
            List<bool> lCloseFlagList = new List<bool>();
            List<System.Action<DialogButtonUi>> lCallbackList = new List<System.Action<DialogButtonUi>>();

            Dictionary<string, object> tAreaDictionary = MasterDataLoadManager.Instance.LoadArea();
            Dictionary<string, object> tStageDictionary = MasterDataLoadManager.Instance.LoadStage();
            // The existence check uses the stage master's questAreaId, while the name lookup uses
            // the questAreaId of the released stage entry; when the check fails the area name
            // stays empty.
            Dictionary<string, object> tStageData = tStageDictionary.GetDictionary(tReleaseQuestStage.GetInt("id").ToString()) as Dictionary<string, object>;
            string tAreaName = string.Empty;
            if (tAreaDictionary.ContainsKey(tStageData.GetInt("questAreaId").ToString()))
            {
                Dictionary<string, object> tAreaData = tAreaDictionary.GetDictionary(tReleaseQuestStage.GetInt("questAreaId").ToString()) as Dictionary<string, object>;
                tAreaName = tAreaData.GetString("name");
            }
            string lQuestStageName = tReleaseQuestStage["name"] as string;

            lTextList.Add("「" + tAreaName + "」のエリアに");
            lTextList.Add("「" + lQuestStageName + "」が");
            lTextList.Add("解放されました");
            lTextColorList.Add(TEXT_COLOR.BROWN);
            lTextColorList.Add(TEXT_COLOR.BROWN);
            lTextColorList.Add(TEXT_COLOR.BROWN);
            // Button lists line up by index: entry 0 (red) calls OnNoTapped and entry 1 (green)
            // calls OnYesTapped, each closing the dialog. The three text colors line up with the
            // three text lines.
            lCloseFlagList.Add(true);
            lCloseFlagList.Add(true);
            lCallbackList.Add(OnNoTapped);
            lCallbackList.Add(OnYesTapped);

            // A battle stage gets the close and challenge captions; every other type gets the
            // read-later and read-now captions.
            if (tReleaseQuestStage.GetInt("questStageTypeId") == (int)QuestStageModel.eStageType.BATTLE)
            {
                lButtonTextList.Add("閉じる");
                lButtonTextList.Add("挑戦する");
            }
            else
            {
                lButtonTextList.Add("後で読む");
                lButtonTextList.Add("今すぐ読む");
            }

            lButtonColorList.Add(BUTTON_COLOR.RED);
            lButtonColorList.Add(BUTTON_COLOR.GREEN);

            // This panel is released by OnNoTapped or OnYesTapped, whichever button is pressed.
            MenuViewModel.Instance.CreateBlockPanel(BLOCK_KEY, 500);
            DialogViewModel.CreateNormalDialog("クエスト解放", lTextList, lTextColorList, lButtonTextList, lButtonColorList, lCloseFlagList, lCallbackList);
        }
        else
        {
            OnNoTapped(null);
        }
    }

    /// <summary>
    /// Releases the block panel first. When the card box is full, the check shows its own dialog
    /// and the flow stops here until OnCardExtendUiFinished runs; otherwise it goes to GotoQuest.
    /// </summary>
    public void OnYesTapped(DialogButtonUi tUi)
    {
        MenuViewModel.Instance.DestroyBlockPanel(BLOCK_KEY);

        if (MenuUserCardUi.Instance.CheckIsCardAmountMaxAndCreateDialog())
        {
            return;
        }

        SwitchState(eRewardMode.GotoQuest);
    }

    /// <summary>
    /// Checks the card box again and stops if it is still full. In FriendInvitation it retries the
    /// stored invitation window, or goes home when there is none. In every other state it continues
    /// to GotoQuest.
    /// </summary>
    public void OnCardExtendUiFinished()
    {
        if (MenuUserCardUi.Instance.CheckIsCardAmountMaxAndCreateDialog())
        {
            return;
        }

        if (mCurrentState == eRewardMode.FriendInvitation)
        {
            // フレンドスカウトの招待でカードのアップデートが必要な場合
            if (mFriendInvitationWindow != null)
            {
                mFriendInvitationWindow.Retry();
            }
            else
            {
                SwitchState(eRewardMode.GotoHome);
            }
        }
        else
        {
            // クエストクリア報酬でカードのアップデートが必要な場合
            SwitchState(eRewardMode.GotoQuest);
        }
    }

    /// <summary>
    /// The argument may be null, since ShowPopupQuestJumpWindow calls this directly when no stage
    /// was released.
    /// </summary>
    public void OnNoTapped(DialogButtonUi tUi)
    {
        MenuViewModel.Instance.DestroyBlockPanel(BLOCK_KEY);

        SwitchState(eRewardMode.GotoHome);
    }

    /// <summary>
    /// Unless the card box is full, it stores the bonus stage's area id as the first area to select
    /// in the normal area list before switching to GotoQuest.
    /// </summary>
    public void OnBonusYesTapped()
    {
        MenuViewModel.Instance.DestroyBlockPanel(BLOCK_KEY);

        if (MenuUserCardUi.Instance.CheckIsCardAmountMaxAndCreateDialog())
        {
            return;
        }

        IDictionary tReleaseQuestStage = mNetDec["releaseQuestStage"] as IDictionary;
        tReleaseQuestStage = tReleaseQuestStage.GetDictionary("bonusQuestStage");
        SystemManager.Instance.appData.normalAreaFirstSelectId = tReleaseQuestStage.GetInt("questAreaId");
        SwitchState(eRewardMode.GotoQuest);
    }

    public void OnBonusNoTapped()
    {
        MenuViewModel.Instance.DestroyBlockPanel(BLOCK_KEY);

        SwitchState(eRewardMode.GotoHome);
    }

    /// <summary>
    /// Creates one job icon per battle participant, attaching the luckBonus drop to the local
    /// player in quest mode and to every participant in other modes. In non-quest modes every
    /// participant shares the same bonus: only the first keeps isNewFlag, since its card id enters
    /// mNewCardList. The last Initialize argument is true when the participant is not the logged-in
    /// user.
    /// </summary>
    protected virtual void CreateLuckReward()
    {
        foreach (BattleConfig.PlayerConfig lPlayer in SystemManager.Instance.appData.battleConfig.players)
        {
            GameObject lObj = GameObject.Instantiate(mParent.jobIconPrefab);
            lObj.transform.SetParent(mParent.jobIconRoot.transform, false);
            QuestResultFriendJobModel lJob = lObj.GetComponent<QuestResultFriendJobModel>();
            DropItemInfo lBonusInfo = null;
            if (lPlayer.isPlayer || SystemManager.Instance.appData.gameMode != GameManager.GameMode.QUEST)
            {
                if (mNetDec.ContainsKey("luckBonus"))
                {
                    Dictionary<string, object> tLuckDic = mNetDec.GetObject("luckBonus") as Dictionary<string, object>;
                    lBonusInfo = new DropItemInfo();
                    lBonusInfo.type = tLuckDic.GetInt("goodsTypeId");
                    lBonusInfo.id = tLuckDic.GetInt("goodsId");
                    lBonusInfo.value = tLuckDic.GetInt("amount");
                    lBonusInfo.isNewFlag = tLuckDic.GetBool("isNewFlag");
                    // A card id already shown as new loses its flag here, so the Add below only
                    // runs for ids not yet in the set.
                    if (mNewCardList.ContainsKey(lBonusInfo.id))
                    {
                        lBonusInfo.isNewFlag = false; // 同じカードの場合はフォトフレームを表示しない
                    }
                    if (lBonusInfo.isNewFlag)
                    {
                        mNewCardList.Add(lBonusInfo.id, 1);
                    }
                    lBonusInfo.level = tLuckDic.GetInt("level");
                    lBonusInfo.luck = tLuckDic.GetInt("luck");
                    lBonusInfo.cardSequenceId = MenuUserCardUi.Instance.GetCard(lBonusInfo.id, lBonusInfo.level, lBonusInfo.luck).UserCardSequenceId;
                    lBonusInfo.openType = eDropItemOpenType.LuckBonus;
                }
            }
            lJob.Initialize(lPlayer.name, lPlayer.leaderCardId, lPlayer.level, lPlayer.jobType,
                lPlayer.famousness, true, lPlayer.isFriend, lBonusInfo, lPlayer.userId != MenuHeaderUi.Instance.UserId);
            friendJobList.Add(lJob);
        }
    }

    /// <summary>
    /// Runs the out/in tween swap to completion and waits 0.2 seconds, cut short only if the skip
    /// flag is already set, then enters ShowLuckReward.
    /// </summary>
    protected virtual IEnumerator IE_ChangeLuckReward()
    {
        yield return SystemManager.Instance.StartCoroutine(IE_PlayTweenForChangeLuckReward());
        float tElapsedTime = 0.0f;
        while (!mSkipRewardAnim && (tElapsedTime < 0.2f))
        {
            tElapsedTime += Time.deltaTime;
            yield return null;
        }

        SwitchState(eRewardMode.ShowLuckReward);
    }

    /// <summary>
    /// Plays every out tween from its start and waits 0.2 seconds before hiding their objects. It
    /// then shows and plays every in tween and returns without waiting for them to finish.
    /// </summary>
    protected IEnumerator IE_PlayTweenForChangeLuckReward()
    {
        foreach (UITweener tTweener in mParent.outTweens)
        {
            tTweener.enabled = true;
            tTweener.ResetToBeginning();
            tTweener.Play(true);
        }
        float tElapsedTime = 0.0f;
        while (tElapsedTime < 0.2f)
        {
            tElapsedTime += Time.deltaTime;
            yield return null;
        }
        foreach (UITweener tTweener in mParent.outTweens)
        {
            tTweener.gameObject.SetActive(false);
        }

        foreach (UITweener tTweener in mParent.inTweens)
        {
            tTweener.gameObject.SetActive(true);
            tTweener.enabled = true;
            tTweener.ResetToBeginning();
            tTweener.Play(true);
        }
    }

    #endregion
}
