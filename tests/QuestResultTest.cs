using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J30: the quest result screen after a co-op battle, run by MultiResultController on the game
// server stand-in's /multi/end reply.
public class QuestResultTest : ServerSceneTest
{
    public class Page : MonoBehaviour { }

    readonly MultiResultController controller = new MultiResultController();
    QuestResultClearRewardPageModel page;
    CardDetailViewModel detail;
    MenuTabViewModelBase home, quest;
    GameObject prefabs, labels;
    UISprite panels;
    readonly List<string> errors = new List<string>();

    static GameObject Go(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    static T Tab<T>(string name, int pages) where T : MenuTabViewModelBase
    {
        var tab = Add<T>(name, null, false);
        for (int i = 0; i < pages; i++) tab.pages.Add(Add<Page>("Page" + i, tab.gameObject, false));
        return tab;
    }

    GameObject RewardIcon()
    {
        var icon = Add<AcquistionAnimComponent>("RewardIcon", prefabs);
        icon.animator = icon.gameObject.AddComponent<Animator>();
        icon.iconRoot = Go("Icon", icon.gameObject);
        icon.amountLabel = Add<UILabel>("Amount", icon.gameObject);
        icon.newFrame = Go("NewFrame", icon.gameObject);
        return icon.gameObject;
    }

    // The host's part: the players the battle had, the menu's tabs, the dialog layer, and the result
    // page with the prefabs the scene holds; then the screen is started as the menu starts it.
    void Open(string reply = null)
    {
        Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
        if (reply != null) server.SetReply("/multi/end", "{" + reply + "}");
        var app = SystemManager.Instance.appData;
        app.gameMode = GameManager.GameMode.MULTI;
        app.battleConfig = new BattleConfig { questId = 11 };
        app.battleConfig.players.Add(new BattleConfig.PlayerConfig { name = "Kai", isPlayer = true, userId = 9001, leaderCardId = 1001, level = 2, jobType = JobConfig.JOB.KNIGHT });
        app.battleConfig.players.Add(new BattleConfig.PlayerConfig { name = "Sora", userId = 9003, leaderCardId = 1002, level = 7, deckRankId = 3, famousness = 40, isOffered = true, jobType = JobConfig.JOB.WIZARD });
        MenuHeaderUi.Instance.UserId = 9001;
        MenuHeaderUi.Instance.MaxCardAmount = 100;
        MenuUserCardUi.Instance.MonsterCollection.Clear();
        MenuUserDeckUi.Instance.SetProperties(new List<object> { new Dictionary<string, object> {
            { "deckId", 1 }, { "mainFlag", true }, { "deckCardList", new List<object>() }, { "userDeckSpecialCardList", new List<object>() } } });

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
        DialogViewModel.Instance.loadingTipsController = Add<LoadingTipsController>("Tips", DialogViewModel.Instance.gameObject, false);

        home = Tab<MenuTabViewModelBase>("Home", 1);
        quest = Tab<QuestTabViewModel>("Quest", 1);
        MenuViewModel.Instance.tabList = new List<MenuTabViewModelBase> { home, quest, Tab<CardTabViewModel>("Card", 0) };

        var resultTab = Add<MenuTabViewModelBase>("ResultTab", null);
        page = Add<QuestResultClearRewardPageModel>("ResultPage", resultTab.gameObject, false);
        detail = Add<CardDetailViewModel>("CardDetail", resultTab.gameObject, false);
        detail.nameLabel = Add<UILabel>("Name", detail.gameObject);
        detail.levelLabel = Add<UILabel>("Level", detail.gameObject);
        resultTab.pages.AddRange(new MonoBehaviour[] { page, detail });
        var p = page.gameObject;
        page.mParent = resultTab;
        page.controller = controller;
        page.bgRoots = new[] { Go("BgQuest", p), Go("BgMulti", p), Go("BgPvP", p) };
        page.mTapIcon = Go("TapIcon", p, false);
        page.expGaugeUI = Add<UIProgressBar>("ExpGauge", p);
        page.rewardIconRoots = new[] { Go("Reward0", p), Go("Reward1", p), Go("Reward2", p) };
        page.clearRewardPrefab = RewardIcon();
        page.animViewHelper = Add<AnimViewHelper>("CardAnim", p, false);
        page.animViewHelper.cardRoot = Go("Card", page.animViewHelper.gameObject);
        page.animViewHelper.nameLabel = Add<UILabel>("Name", page.animViewHelper.gameObject);
        page.gachaHideFadeObj = Go("HideFade", p);
        panels = Add<UISprite>("Panels", p);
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
        page.multiBonusRoot = Go("MultiBonusRoot", p);

        var levelUp = Add<LevelUpWindow>("LevelUpWindow", prefabs);
        var l = levelUp.gameObject;
        levelUp.levelLabel = Add<UILabel>("Level", l);
        levelUp.addLevelLabel = Add<UILabel>("AddLevel", l);
        levelUp.questActionPointLabel = Add<UILabel>("Ap", l);
        levelUp.addQuestActionPointLabel = Add<UILabel>("AddAp", l);
        levelUp.maxFriendCountLabel = Add<UILabel>("Friends", l);
        levelUp.addMaxFriendCountLabel = Add<UILabel>("AddFriends", l);
        levelUp.lineTimelineRewardButton = Go("LineButton", l, false);
        page.levelUpWindowPrefab = l;
        var first = Add<FirstClearRewardWindow>("FirstClearWindow", prefabs);
        first.titleLabel = Add<UILabel>("Title", first.gameObject);
        first.iconPrefab = RewardIcon();
        first.iconGrid = Go("Grid", first.gameObject);
        page.firstClearRewardWindowPrefab = first.gameObject;

        var job = Add<QuestResultFriendJobModel>("JobIcon", prefabs);
        job.animator = job.gameObject.AddComponent<Animator>();
        job.rewardRoot = Go("Reward", job.gameObject);
        job.rewardIconPrefab = RewardIcon();
        page.jobIconPrefab = job.gameObject;
        page.jobIconRoot = Go("Jobs", p);
        var window = Add<FriendInvitationWindow>("InvitationWindow", prefabs);
        window.invitationGuide = Go("Guide", window.gameObject, false);
        window.panelGrid = Add<UIGrid>("Panels", window.gameObject);
        var panel = Add<FriendInvitationPanelViewModel>("Panel", prefabs);
        panel.jobModel = Add<QuestResultFriendJobModel>("Job", panel.gameObject);
        window.panelPrefab = panel.gameObject;
        page.friendInvitationWindow = window.gameObject;

        controller.Initialize(page);
        controller.ConnectNetworkByEnd(() => resultTab.ChangePage((int)eCardTabViewModel.List));
    }

    T Window<T>() where T : Component { return page.GetComponentInChildren<T>(); }

    string[] Texts(GameObject root) { return root.GetComponentsInChildren<UILabel>().Select(x => x.text).ToArray(); }

    void TapDialog(string caption)
    {
        UICamera.Click(DialogViewModel.Instance.GetComponentsInChildren<DialogButtonUi>().First(b => Texts(b.gameObject)[0] == caption).gameObject);
        PlayerLoop.Frame();
    }

    // Taps on as the player would until the condition holds.
    void TapUntil(System.Func<bool> condition)
    {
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
        Assert.Equal(new[] { false, true, false }, page.bgRoots.Select(b => b.activeSelf));
        Assert.True(DialogViewModel.Instance.loadingTipsController.gameObject.activeSelf);

        // The reply and the card pictures load under the tips, then the page fades in.
        Assert.True(PlayerLoop.RunUntil(() => Window<FirstClearRewardWindow>() != null, 200));
        Assert.False(DialogViewModel.Instance.loadingTipsController.gameObject.activeSelf);
        Assert.Equal(1f, panels.alpha);
        Assert.Equal(1, page.multiBonusRoot.transform.childCount);
        Assert.NotNull(GameObject.Find("BlockPanel_BLOCK_RESULT_KEY"));
        var first = Window<FirstClearRewardWindow>();
        PlayerLoop.Run(15);
        Assert.Equal(new[] { "初回クリア報酬", "×1000" }, Texts(first.gameObject));
        UICamera.Click(first.gameObject);

        // Exp counts up over 0.7 s; level 2 spans 100 to 250 exp, so 130 fills a fifth.
        Assert.True(PlayerLoop.RunUntil(() => Window<LevelUpWindow>() != null, 100));
        Assert.Equal("+120", page.Exp);
        Assert.Equal(0.2f, page.expGaugeUI.value, 4);
        var levelUp = Window<LevelUpWindow>();
        Assert.Equal(new[] { "Lv.2", "+1", "22", "+2", "25", "+5" }, Texts(levelUp.gameObject));
        Assert.True(levelUp.lineTimelineRewardButton.activeSelf);
        UICamera.Click(levelUp.gameObject);

        // The new card's presentation; a tap once it stands opens the card's detail, a tap there comes back.
        Assert.True(PlayerLoop.RunUntil(() => page.animViewHelper.IsSkipEnable, 200));
        Assert.Equal("CardLarge_1003", page.animViewHelper.cardRoot.transform.GetChild(0).name);
        Assert.Equal("Holy Lancer", page.animViewHelper.nameLabel.text);
        var icons = page.rewardIconRoots.Select(r => r.GetComponentsInChildren<AcquistionAnimComponent>(true).FirstOrDefault()).ToArray();
        Assert.False(icons[1].gameObject.activeSelf);
        UICamera.Click(page.gameObject);
        Assert.False(page.gameObject.activeSelf);
        Assert.Equal(new[] { "Holy Lancer", "Lv.1" }, new[] { detail.nameLabel.text, detail.levelLabel.text });
        UICamera.Click(detail.gameObject);
        Assert.True(page.gameObject.activeSelf);
        Assert.True(PlayerLoop.RunUntil(() => page.mTapIcon.activeSelf, 100));
        Assert.True(icons[0].newFrame.activeSelf);
        Assert.Equal(new[] { "Lv.1", "Lv.3" }, icons.Take(2).Select(i => i.GetComponentInChildren<CardThumbnail>().bottomLabel.text));
        Assert.Null(icons[2]);

        // Luck rewards: every participant's job icon carries the bonus card.
        UICamera.Click(page.gameObject);
        var jobs = page.jobIconRoot.GetComponentsInChildren<QuestResultFriendJobModel>();
        Assert.Equal(new[] { "Kai", "Sora" }, jobs.Select(j => j.UserName));
        Assert.Equal(new[] { false, true }, jobs.Select(j => j.IsOther));
        Assert.True(PlayerLoop.RunUntil(() => jobs.All(j => j.ShowRewardFinished), 200));
        Assert.All(jobs, j => Assert.Equal(503, j.itemInfo.cardSequenceId));

        // The invitation panel for the other player, the friend points, the request sent.
        TapUntil(() => Window<FriendInvitationWindow>() != null);
        var window = Window<FriendInvitationWindow>();
        var panel = window.GetComponentInChildren<FriendInvitationPanelViewModel>();
        Assert.Equal(new object[] { "Sora", 7, "deck_rank_3", 40, true }, new object[] { panel.jobModel.UserName, panel.jobModel.Level, panel.RANK_NAME, panel.LuckPoint, panel.FriendInvitationMode });
        Assert.True(window.invitationGuide.activeSelf);
        panel.OnClicked();
        Assert.True(PlayerLoop.RunUntil(() => !window.invitationGuide.activeSelf, 30));
        PlayerLoop.Run(25);
        Assert.Equal(new[] { "フレンド申請を送りました", "友情ポイントを10ポイント入手しました" }, Texts(labels).Where(t => t != null));
        UICamera.Click(window.gameObject);
        PlayerLoop.Run(2);

        // The bonus quest dialog; yes opens the quest tab on the bonus stage's area.
        Assert.Contains("ボーナスクエストが出現しました", Texts(DialogViewModel.Instance.gameObject));
        TapDialog("挑戦する");
        Assert.Equal(eMenuTabType.QUEST, MenuViewModel.Instance.currentTabType);
        Assert.True(quest.gameObject.activeSelf);
        Assert.Equal(2, SystemManager.Instance.appData.normalAreaFirstSelectId);
        Assert.Null(GameObject.Find("BlockPanel_BLOCK_RESULT_KEY"));
        Assert.Empty(errors);
    }
}
