/*
 * Drives the co-op quest result page from start to end. Open builds every prefab and view the page
 * expects, registers the ones it loads through Resources, and sets up the battle config and menu
 * singletons. It can replace the server's /multi/end reply, then runs the first frame that starts
 * the screen. Tests advance frames with PlayerLoop and tap through the steps, from first-clear
 * reward, exp count, level-up and new card through luck rewards, invitation and dialogs, asserting
 * on labels and active states. Errors and exceptions logged during a test are collected, and most
 * tests require none.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The quest result screen after a co-op battle, run by MultiResultController on the game
// server stand-in's /multi/end reply.
public class QuestResultTest : ServerSceneTest
{
    /// <summary>
    /// Empty component used as a menu tab page.
    /// </summary>
    public class Page : MonoBehaviour { }

    QuestResultClearRewardPageModel page;
    CardDetailViewModel detail;
    MenuTabViewModelBase home, quest;
    GameObject prefabs, labels;
    UISprite panels;
    /// <summary>
    /// Filled by the log handler that Open adds.
    /// </summary>
    readonly List<string> errors = new List<string>();

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local transform at its
    /// defaults under parent.
    /// </summary>
    static GameObject Go(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component { return Go(name, parent, active).AddComponent<T>(); }

    /// <summary>
    /// Creates an inactive tab with the given number of inactive pages, so the tests can check
    /// which tab the flow activates.
    /// </summary>
    static T Tab<T>(string name, int pages) where T : MenuTabViewModelBase
    {
        var tab = Add<T>(name, null, false);
        for (int i = 0; i < pages; i++) tab.pages.Add(Add<Page>("Page" + i, tab.gameObject, false));
        return tab;
    }

    // Each label, object and animator field not set yet gets a new child of that name.
    static T Wire<T>(T c) where T : Component
    {
        foreach (var f in typeof(T).GetFields())
        {
            if (f.GetValue(c) != null) continue;
            if (f.FieldType == typeof(UILabel)) f.SetValue(c, Add<UILabel>(f.Name, c.gameObject));
            else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Go(f.Name, c.gameObject));
            else if (f.FieldType == typeof(Animator)) f.SetValue(c, c.gameObject.AddComponent<Animator>());
        }
        return c;
    }

    /// <summary>
    /// Reward icon template under the inactive Prefabs root, with its label, object and animator
    /// fields filled.
    /// </summary>
    GameObject RewardIcon() { return Wire(Add<AcquistionAnimComponent>("RewardIcon", prefabs)).gameObject; }

    // The host's part: the players the battle had, the menu's tabs, the dialog layer, and the result
    // page with the prefabs the scene holds; the scene's first frame starts the screen.
    void Open(string reply = null)
    {
        // Collects Error and Exception messages into errors.
        Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
        // A reply given here: 40 exp at level 1, no drops, no level-up, plus what the test adds.
        if (reply != null) server.SetReply("/multi/end", ("{'exp':{'addExp':40,'afterExp':70,'afterLevel':1}," + reply + "}").Replace('\'', '"'));
        SystemManager.Instance.appData.gameMode = GameManager.GameMode.MULTI;
        // Two players: the local one with isPlayer, and one other marked isOffered, who is the one
        // the invitation panel is built for.
        SystemManager.Instance.appData.battleConfig = new BattleConfig { questId = 11, players = {
            new BattleConfig.PlayerConfig { name = "Kai", isPlayer = true, userId = 9001, leaderCardId = 1001, level = 2 },
            new BattleConfig.PlayerConfig { name = "Sora", userId = 9003, leaderCardId = 1002, level = 7, deckRankId = 3, famousness = 40, isOffered = true } } };
        // UserId matches the local player's userId in the battle config.
        MenuHeaderUi.Instance.UserId = 9001;
        MenuHeaderUi.Instance.MaxCardAmount = 100;
        MenuUserCardUi.Instance.MonsterCollection.Clear();
        // A single main deck with no cards.
        MenuUserDeckUi.Instance.SetProperties(new List<object> { new Dictionary<string, object> {
            { "deckId", 1 }, { "mainFlag", true }, { "deckCardList", new List<object>() }, { "userDeckSpecialCardList", new List<object>() } } });

        // Prefabs is inactive, so the templates under it run nothing themselves.
        prefabs = Go("Prefabs", null, false);
        var thumb = Add<CardThumbnail>("Thumb", null, false);
        thumb.cardSprite = thumb.gameObject.AddComponent<UISprite>();
        thumb.bottomLabel = thumb.gameObject.AddComponent<UILabel>();
        Resources.Register(CardManager.THUMBNAIL_PREFAB_PATH, thumb.gameObject);
        Resources.Register(CardManager.LARGE_PREFAB_PATH, Go("Large", null, false));
        labels = Go("Labels", null);
        var label = Add<LabelViewModel>("Label", labels, false);
        label.label = label.gameObject.AddComponent<UILabel>();
        Resources.Register(LabelViewModel.PREFAB_PATH, label.gameObject);
        // The tips controller starts inactive; the first test checks it shows while the reply
        // loads and hides afterwards.
        DialogViewModel.Instance.loadingTipsController = Add<LoadingTipsController>("Tips", DialogViewModel.Instance.gameObject, false);

        home = Tab<MenuTabViewModelBase>("Home", 1);
        quest = Tab<QuestTabViewModel>("Quest", 1);
        MenuViewModel.Instance.tabList = new List<MenuTabViewModelBase> { home, quest, Tab<CardTabViewModel>("Card", 0) };

        var resultTab = Add<MenuTabViewModelBase>("ResultTab", null);
        page = Add<QuestResultClearRewardPageModel>("ResultPage", resultTab.gameObject);
        detail = Wire(Add<CardDetailViewModel>("CardDetail", resultTab.gameObject, false));
        // Result page and card detail are the tab's two pages; tapping the new card switches
        // between them.
        resultTab.pages.AddRange(new MonoBehaviour[] { page, detail });
        var p = page.gameObject;
        page.mParent = resultTab;
        // One background per mode; index 1 is the multi one, the only one expected active for a
        // MULTI game.
        page.bgRoots = new[] { Go("BgQuest", p), Go("BgMulti", p), Go("BgPvP", p) };
        page.expGaugeUI = Add<UIProgressBar>("ExpGauge", p);
        page.rewardIconRoots = new[] { Go("Reward0", p), Go("Reward1", p), Go("Reward2", p) };
        page.clearRewardPrefab = RewardIcon();
        page.animViewHelper = Wire(Add<AnimViewHelper>("CardAnim", p, false));
        panels = Add<UISprite>("Panels", p);
        // Panels start transparent; one TweenAlpha from 0 over 0.2 s serves every fade-in field,
        // so panels.alpha reaching 1 shows the page has faded in.
        panels.alpha = 0f;
        var fade = panels.gameObject.AddComponent<TweenAlpha>();
        fade.from = 0f;
        fade.duration = 0.2f;
        fade.enabled = false;
        page.titleFadeInTween = page.avatarFadeInTween = page.avatarFadeInAlphaTween = page.rewardFadeInTween = fade;
        page.rewardFadeInAlphaTween = page.statusPanelFadeInTween = page.statusPanelFadeInAlphaTween = fade;
        page.outTweens = new UITweener[] { Add<TweenAlpha>("ClearPanel", p) };
        page.inTweens = new UITweener[] { Add<TweenAlpha>("LuckPanel", p, false) };
        page.multiBonusPrefab = Go("MultiBonus", prefabs);

        page.levelUpWindowPrefab = Wire(Add<LevelUpWindow>("LevelUpWindow", prefabs)).gameObject;
        var first = Add<FirstClearRewardWindow>("FirstClearWindow", prefabs);
        first.iconPrefab = RewardIcon();
        page.firstClearRewardWindowPrefab = Wire(first).gameObject;
        var job = Add<QuestResultFriendJobModel>("JobIcon", prefabs);
        job.rewardIconPrefab = RewardIcon();
        page.jobIconPrefab = Wire(job).gameObject;
        var window = Add<FriendInvitationWindow>("InvitationWindow", prefabs);
        window.panelGrid = Add<UIGrid>("Panels", window.gameObject);
        var panel = Add<FriendInvitationPanelViewModel>("Panel", prefabs);
        panel.jobModel = Add<QuestResultFriendJobModel>("Job", panel.gameObject);
        window.panelPrefab = panel.gameObject;
        page.friendInvitationWindow = Wire(window).gameObject;
        // Wire creates mTapIcon, which starts hidden and turns on when the page waits for a tap.
        Wire(page).mTapIcon.SetActive(false);

        // This first frame starts the result screen.
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Windows are instantiated under the page, so the first matching child is the one open.
    /// </summary>
    T Window<T>() where T : Component { return page.GetComponentInChildren<T>(); }

    string[] Texts(GameObject root) { return root.GetComponentsInChildren<UILabel>().Select(x => x.text).ToArray(); }

    void TapDialog(string caption)
    {
        // Clicks the dialog button whose first label equals caption; First throws if no button
        // matches.
        UICamera.Click(DialogViewModel.Instance.GetComponentsInChildren<DialogButtonUi>().First(b => Texts(b.gameObject)[0] == caption).gameObject);
        PlayerLoop.Frame();
    }

    void TapThroughInvitation()
    {
        // Taps until the invitation window opens, closes it with a tap on the window, and runs two
        // frames for the next step.
        TapUntil(() => Window<FriendInvitationWindow>() != null);
        UICamera.Click(Window<FriendInvitationWindow>().gameObject);
        PlayerLoop.Run(2);
    }

    // Taps on as the player would until the condition holds.
    void TapUntil(System.Func<bool> condition)
    {
        // At most 300 taps, one frame each; the assert fails the test if the condition still does
        // not hold.
        for (int i = 0; i < 300 && !condition(); i++)
        {
            UICamera.Click(page.gameObject);
            PlayerLoop.Frame();
        }
        Assert.True(condition());
    }

    [Fact]
    public void AMultiResultShowsEachRewardThenInvitesAndOpensTheBonusQuest()
    {
        Open();
        Assert.Equal("クリア報酬", page.ClearTitleLabel);
        // Only the multi background is active in a MULTI game.
        Assert.Equal(new[] { false, true, false }, page.bgRoots.Select(b => b.activeSelf));
        var tips = DialogViewModel.Instance.loadingTipsController.gameObject;
        Assert.True(tips.activeSelf);

        // Reply and card pictures load under the tips; the page fades in.
        Assert.True(PlayerLoop.RunUntil(() => Window<FirstClearRewardWindow>() != null, 200));
        Assert.False(tips.activeSelf);
        Assert.Equal(1f, panels.alpha);
        // One multi bonus entry is placed under multiBonusRoot.
        Assert.Equal(1, page.multiBonusRoot.transform.childCount);
        var first = Window<FirstClearRewardWindow>();
        // Fifteen frames let the window's labels fill in before they are read.
        PlayerLoop.Run(15);
        Assert.Equal(new[] { "初回クリア報酬", "×1000" }, Texts(first.gameObject));
        UICamera.Click(first.gameObject);

        // Exp counts up over 0.7 s; level 2 spans 100 to 250 exp, so 130 fills a fifth.
        Assert.True(PlayerLoop.RunUntil(() => Window<LevelUpWindow>() != null, 100));
        Assert.Equal("+120", page.Exp);
        Assert.Equal(0.2f, page.expGaugeUI.value, 4);
        var levelUp = Window<LevelUpWindow>();
        Assert.Equal(new[] { "Lv.2", "+1", "22", "+2", "25", "+5" }, Texts(levelUp.gameObject));
        UICamera.Click(levelUp.gameObject);

        // The new card's presentation; a tap once it stands opens its detail, a tap there comes back.
        Assert.True(PlayerLoop.RunUntil(() => page.animViewHelper.IsSkipEnable, 200));
        var anim = page.animViewHelper;
        Assert.Equal(new[] { "CardLarge_1003", "Holy Lancer" }, new[] { anim.cardRoot.transform.GetChild(0).name, anim.nameLabel.text });
        // Takes the first icon under each reward root, including inactive ones; icons[1] stays
        // hidden while the card presentation runs.
        var icons = page.rewardIconRoots.Select(r => r.GetComponentsInChildren<AcquistionAnimComponent>(true).FirstOrDefault()).ToArray();
        Assert.False(icons[1].gameObject.activeSelf);
        UICamera.Click(page.gameObject);
        // A tap while the card stands opens the detail page, which hides the result page.
        Assert.False(page.gameObject.activeSelf);
        Assert.Equal(new[] { "Holy Lancer", "Lv.1" }, new[] { detail.nameLabel.text, detail.levelLabel.text });
        UICamera.Click(detail.gameObject);
        Assert.True(page.gameObject.activeSelf);
        Assert.True(PlayerLoop.RunUntil(() => page.mTapIcon.activeSelf, 100));
        Assert.True(icons[0].newFrame.activeSelf);
        Assert.Equal(new[] { "Lv.1", "Lv.3" }, icons.Take(2).Select(i => i.GetComponentInChildren<CardThumbnail>().bottomLabel.text));

        // Luck rewards: every participant's job icon carries the bonus card.
        UICamera.Click(page.gameObject);
        var jobs = page.jobIconRoot.GetComponentsInChildren<QuestResultFriendJobModel>();
        Assert.Equal(new[] { "Kai", "Sora" }, jobs.Select(j => j.UserName));
        // Each job icon finishes playing its reward before the invitation step.
        Assert.True(PlayerLoop.RunUntil(() => jobs.All(j => j.ShowRewardFinished), 200));
        Assert.All(jobs, j => Assert.Equal(503, j.itemInfo.cardSequenceId));

        // The invitation panel for the other player, the friend points, the request sent.
        TapUntil(() => Window<FriendInvitationWindow>() != null);
        var window = Window<FriendInvitationWindow>();
        var panel = window.GetComponentInChildren<FriendInvitationPanelViewModel>();
        // Only the other player gets a panel; invitationGuide stays visible until a request is
        // sent.
        Assert.Equal(new object[] { "Sora", 7, 40, true }, new object[] { panel.jobModel.UserName, panel.jobModel.Level, panel.LuckPoint, window.invitationGuide.activeSelf });
        panel.OnClicked();
        Assert.True(PlayerLoop.RunUntil(() => !window.invitationGuide.activeSelf, 30));
        // Twenty-five frames let both message labels appear.
        PlayerLoop.Run(25);
        Assert.Equal(new[] { "フレンド申請を送りました", "友情ポイントを10ポイント入手しました" }, Object.FindObjectsOfType<LabelViewModel>().Select(l => l.label.text));
        UICamera.Click(window.gameObject);
        PlayerLoop.Run(2);

        // The bonus quest dialog; yes opens the quest tab on the bonus stage's area.
        Assert.Contains("ボーナスクエストが出現しました", Texts(DialogViewModel.Instance.gameObject));
        TapDialog("挑戦する");
        Assert.Equal(eMenuTabType.QUEST, MenuViewModel.Instance.currentTabType);
        Assert.True(quest.gameObject.activeSelf);
        Assert.Equal(2, SystemManager.Instance.appData.normalAreaFirstSelectId);
        // The block panel is gone once the flow has ended.
        Assert.Null(GameObject.Find("BlockPanel_BLOCK_RESULT_KEY"));
        Assert.Empty(errors);
    }

    [Fact]
    public void ATapDuringTheExpCountShowsTheTotalAtOnceAndTheRewardsStillPlay()
    {
        Open();
        Assert.True(PlayerLoop.RunUntil(() => Window<FirstClearRewardWindow>() != null, 200));
        PlayerLoop.Run(15);
        UICamera.Click(Window<FirstClearRewardWindow>().gameObject);
        // Exp appears within 10 frames of closing the first-clear window; two more frames leave
        // the count partway.
        Assert.True(PlayerLoop.RunUntil(() => page.Exp != null, 10));
        PlayerLoop.Run(2);
        Assert.NotEqual("+120", page.Exp);
        // A tap during the count jumps to the total, +120, on the next frame.
        UICamera.Click(page.gameObject);
        PlayerLoop.Frame();
        Assert.Equal("+120", page.Exp);
        // The level-up window still follows, within three frames.
        Assert.True(PlayerLoop.RunUntil(() => Window<LevelUpWindow>() != null, 3));
        UICamera.Click(Window<LevelUpWindow>().gameObject);
        Assert.True(PlayerLoop.RunUntil(() => page.animViewHelper.IsSkipEnable, 200));
    }

    [Fact]
    public void AReleasedStageAnsweredNoGoesHomeAfterThePracticeBonus()
    {
        // Adds a released stage 12 in area 1 and a mission animation with groups 3 and 5 and
        // practiceBonusTime 30.
        Open("'releaseQuestStage':{'nextQuestStage':{'id':12,'name':'Burning Gate','questAreaId':1,'questStageTypeId':1}}," +
            "'missionAnimation':{'completeMissionGroupIdList':[3,5],'practiceBonusTime':30}");
        TapThroughInvitation();
        // The area name is not in the reply; it comes from questAreaId 1.
        Assert.Equal(new[] { "クエスト解放", "「Ember Plains」のエリアに", "「Burning Gate」が", "解放されました", "閉じる", "挑戦する" },
            Texts(DialogViewModel.Instance.gameObject));
        // The block panel stays until the dialog is answered.
        Assert.NotNull(GameObject.Find("BlockPanel_BLOCK_RESULT_KEY"));
        TapDialog("閉じる");
        Assert.Null(GameObject.Find("BlockPanel_BLOCK_RESULT_KEY"));
        // Closing the release dialog stores the completed mission groups in appData.
        Assert.Equal(new[] { 3, 5 }, SystemManager.Instance.appData.completeMissionGroupIdList);
        Assert.Equal(new[] { "練習ボーナス", "練習ボーナスタイムが発動しました", "30分間", "閉じる" }, Texts(DialogViewModel.Instance.gameObject));
        // Home stays inactive until the practice bonus dialog is closed.
        Assert.False(home.gameObject.activeSelf);
        TapDialog("閉じる");
        Assert.True(home.gameObject.activeSelf);
        Assert.Empty(errors);
    }

    [Fact]
    public void AReplyWithoutDropsGoesStraightToTheTapAndTheTutorialsEndShowsItsRewardsThenTheBeginnerMissions()
    {
        // The result moves tutorialProgressId from 40 to 100.
        TutorialManager.Instance.tutorialProgressId = 40;
        // No drops and no released stage; the tutorial reward list holds 500 of goods type 1 and
        // one of goods 1001.
        Open("'dropItemList':[],'releaseQuestStage':null,'tutorial':{'tutorial':{'rewardList':[{'goodsTypeId':1,'goodsId':0,'amount':500},{'goodsTypeId':2,'goodsId':1001,'amount':1}]}}");
        Assert.True(PlayerLoop.RunUntil(() => page.mTapIcon.activeSelf, 300));
        Assert.Null(Window<LevelUpWindow>());
        // 70 of the 100 exp level 1 spans, with no level-up, fills the gauge to 0.7.
        Assert.Equal(0.7f, page.expGaugeUI.value, 4);
        Assert.All(page.rewardIconRoots, r => Assert.Equal(0, r.transform.childCount));
        Assert.False(page.animViewHelper.gameObject.activeSelf);

        TapThroughInvitation();
        // With no drops, no job icon carries an item.
        Assert.All(page.jobIconRoot.GetComponentsInChildren<QuestResultFriendJobModel>(), j => Assert.Null(j.itemInfo));
        Assert.Equal(100, TutorialManager.Instance.tutorialProgressId);
        var rewards = Window<FirstClearRewardWindow>();
        PlayerLoop.Run(20);
        Assert.Equal("チュートリアルクリア報酬", rewards.titleLabel.text);
        // Icon ids follow the reward list: goodsId 0, then 1001.
        Assert.Equal(new[] { 0, 1001 }, rewards.GetComponentsInChildren<AcquistionAnimComponent>().Select(i => i.dropInfo.id));
        UICamera.Click(rewards.gameObject);
        PlayerLoop.Run(2);
        Assert.Contains("初心者ミッションが解放されました", Texts(DialogViewModel.Instance.gameObject));
        TapDialog("閉じる");
        Assert.Equal(eMenuTabType.Home, MenuViewModel.Instance.currentTabType);
        Assert.True(home.gameObject.activeSelf);
        Assert.Empty(errors);
    }
}
