using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using DialogType = ChatDialogManager.eDialogType;

public class SocialScreensTest : ServerSceneTest
{
    // Prefabs that the code instantiates without activating them sit, active, under this inactive holder.
    readonly GameObject assets;

    public SocialScreensTest()
    {
        assets = new GameObject("assets");
        assets.SetActive(false);
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    static TweenAlpha Fade(GameObject go, float from, float to)
    {
        var tween = go.AddComponent<TweenAlpha>();
        tween.from = from;
        tween.to = to;
        tween.duration = 0.2f;
        tween.enabled = false;
        return tween;
    }

    static ChatViewModel Chat()
    {
        var root = new GameObject("chat");
        root.SetActive(false);
        var chat = root.AddComponent<ChatViewModel>();
        chat.pages = new[] { Add<ChatPageViewModelBase>(root, "all"), Add<ChatGroupPageViewModel>(root, "group"), Add<ChatGreetingPageViewModel>(root, "greeting") };
        chat.dialogManager = Add<ChatDialogManager>(root, "dialogs");
        chat.dialogManager.dialogPrefabNames = Enum.GetNames(typeof(DialogType)).Select(n => "Chat/" + n).ToArray();
        var black = Add<ChatBlackPanel>(chat.dialogManager.gameObject, "black");
        black.gameObject.AddComponent<UIPanel>();
        black.fadeInBlackAlpha = Fade(black.gameObject, 0f, 1f);
        black.fadeOutBlackAlpha = Fade(black.gameObject, 1f, 0f);
        chat.dialogManager.blackPanel = black;
        root.SetActive(true);
        return chat;
    }

    T DialogPrefab<T>(DialogType type) where T : ChatDialogBase
    {
        var go = new GameObject(type.ToString());
        go.transform.parent = assets.transform;
        go.AddComponent<UIPanel>();
        Resources.Register("Chat/" + type, go);
        return go.AddComponent<T>();
    }

    // Five pooled rows under the scroll view, each tapped through its button's OnClicked binding.
    static NguiItemDataContext[] Rows(UIScrollView scrollView)
    {
        return Enumerable.Range(0, 5).Select(i =>
        {
            var row = Add<NguiItemDataContext>(scrollView.gameObject, "row" + i);
            Add<NguiOnClickBindingEx>(row.gameObject, "button").Path = "OnClicked";
            return row;
        }).ToArray();
    }

    static void Tap(NguiItemDataContext row)
    {
        UICamera.Click(row.transform.Find("button").gameObject);
    }

    // The member dialog: its LINE friend list through a pooled picker.
    GroupMemberDialog MemberDialogPrefab(int selectLimit)
    {
        var dialog = DialogPrefab<GroupMemberDialog>(DialogType.GroupMember);
        dialog.selectLimit = selectLimit;
        var member = Add<LineMemberViewModel>(dialog.gameObject, "member");
        member.scrollPanel = Add<UIScrollView>(member.gameObject, "scroll");
        member.scrollBar = Add<UISprite>(member.gameObject, "bar").gameObject;
        member.picker = Add<GroupMemberSelectDataPicker>(member.gameObject, "picker");
        var cycler = Add<GroupMemberSelectDataPickerViewModel>(member.picker.gameObject, "cycler");
        cycler.scrollView = member.scrollPanel;
        cycler.items = Rows(member.scrollPanel);
        member.picker.Cycler = cycler;
        var fields = BindingFlags.Instance | BindingFlags.NonPublic;
        typeof(LineMemberViewModel).GetField("_panel", fields).SetValue(member, member.gameObject.AddComponent<UIPanel>());
        typeof(LineMemberViewModel).GetField("_cyclerPanel", fields).SetValue(member, cycler.gameObject.AddComponent<UIPanel>());
        dialog.memberViewModel = member;
        return dialog;
    }

    static FriendLinePresentViewModel Present(int selectLimit)
    {
        var root = new GameObject("present");
        root.SetActive(false);
        var present = root.AddComponent<FriendLinePresentViewModel>();
        present.selectLimit = selectLimit;
        present.picker = Add<LineFriendDataPicker>(root, "list");
        var cycler = Add<LineFriendDataPickerViewModel>(present.picker.gameObject, "cycler");
        cycler.presentViewModel = present;
        cycler.scrollView = Add<UIScrollView>(cycler.gameObject, "scroll");
        cycler.items = Rows(cycler.scrollView);
        present.picker.Cycler = cycler;
        root.SetActive(true);
        return present;
    }

    // Friends K<from> ... of a list of total; K<noMessage> can't get a message.
    static string Page(int from, int count, int total, int noMessage = -1)
    {
        var rows = Enumerable.Range(from, count).Select(i => (object)new Dictionary<string, object>
        {
            ["userKey"] = "K" + i, ["displayName"] = "F" + i, ["pictureUrl"] = "", ["canSendMessage"] = i != noMessage,
        }).ToList();
        return new Dictionary<string, object> { ["friendList"] = rows, ["totalCount"] = total }.ToJsonString();
    }

    static List<int> Numbers<T>(ObjectPoolingScroll.OpsAbstractDataPicker<T> picker, Func<T, int> count) where T : EZData.Context
    {
        return picker.DataList.Select(count).ToList();
    }

    // J23
    [Fact]
    public void AFriendRowIsBuiltAndChosenAndInLineDirectATapOpensTheNewOneToOneChat()
    {
        var chat = Chat();
        MemberDialogPrefab(10);
        var thumb = new GameObject("thumb");
        thumb.SetActive(false);
        thumb.AddComponent<CardThumbnail>().cardSprite = thumb.AddComponent<UISprite>();
        thumb.GetComponent<CardThumbnail>().bottomLabel = thumb.AddComponent<UILabel>();
        Resources.Register(CardManager.THUMBNAIL_PREFAB_PATH, thumb);
        var dialog = (GroupMemberDialog)chat.dialogManager.CreateDialog(DialogType.GroupMember);
        var row = Add<GroupMemberSelectViewModel>(dialog.gameObject, "friend");
        row.gameObject.AddComponent<NguiRootContext>();
        row.thumbRoot = new GameObject("thumbRoot");
        row.thumbRoot.transform.parent = row.transform;
        var button = Add<NguiOnClickBindingEx>(row.gameObject, "button").gameObject;
        button.GetComponent<NguiOnClickBindingEx>().Path = "OnClicked";

        row.Initialize(new Dictionary<string, object>
        {
            ["jobAvatarId"] = 1203, ["name"] = "Aoi", ["totalLevel"] = 45, ["userId"] = 9101,
            ["lastLoginDatetime"] = DateTimeOffset.Now.AddHours(-25).ToUnixTimeMilliseconds(), ["leaderCardId"] = 12,
            ["leaderCardLevel"] = 30, ["enableInviteFlag"] = true, ["isChatRelease"] = true, ["isMaxJoinedGuild"] = false,
        }, dialog, new List<int>());
        Assert.Equal("xs_icon_12", row.AvatarIcon);
        Assert.Equal("2日前", row.LastTime);
        Assert.Equal("Lv.30", row.thumbRoot.GetComponentInChildren<CardThumbnail>().bottomLabel.text);
        Assert.True(row.CanInvite);
        PlayerLoop.Frame();
        UICamera.Click(button);
        Assert.Equal("chat_checkbox_on", row.ButtonSpriteName);
        Assert.Equal(1, row.SelectCount);
        Assert.Equal(9101, dialog.selectedList[0].userId);

        // LineDirect: the tap asks first, and yes creates the chat and opens it.
        dialog.DialogMode = (int)GroupMemberDialog.eDialogMode.LineDirect;
        UICamera.Click(button);
        var confirm = DialogViewModel.Instance.transform.GetChild(0);
        Assert.Equal("Aoiと", confirm.Find("Text0").GetComponent<UILabel>().text);
        UICamera.Click(confirm.Find("Button1").gameObject);
        PlayerLoop.Run(3);
        var sent = (Dictionary<string, object>)CollectionExtension.FromJsonString(server.Received.Single(r => r.Key == "/guild/create").Value);
        Assert.Equal(new List<object> { 9101L }, sent["userIdList"]);
        Assert.Equal((long)AppConfig.eGuildTypeId.Alone, sent["guildTypeId"]);
        Assert.True(chat.IsChatOpened());
        var greeting = (ChatGreetingPageViewModel)chat.currentPage;
        Assert.Equal(501, greeting.chatId);
        Assert.Equal("test", greeting.Title);
        Assert.Equal(501, SafetyLocalStorage.GetInt("GREETING_ID_HISTORY"));
        Assert.True(dialog == null);

        var title = new GameObject("title").AddComponent<GroupMemberTitleViewModel>();
        title.Initialize("Aoi", new DateTimeOffset(new DateTime(2017, 3, 7, 9, 5, 0, DateTimeKind.Local)).ToUnixTimeMilliseconds());
        Assert.Equal("03/07  09:05", title.Time);
    }

    // J25
    [Fact]
    public void LineFriendsComePageByPageAndTheChoicesAreNumberedInOrder()
    {
        server.SetReply("/line/friend_list", Page(0, 100, 102));
        var present = Present(2);
        var cycler = (LineFriendDataPickerViewModel)present.picker.Cycler;
        PlayerLoop.Run(3);
        Assert.Equal(100, present.picker.DataList.Count);
        Assert.Equal("F0", ((LineFriendItemData)cycler.items[0].GetContext()).Name);
        Tap(cycler.items[1]);

        // Rows 95 to 99 in view: the end of the page asks for the next one.
        server.SetReply("/line/friend_list", Page(100, 2, 102, noMessage: 101));
        cycler.scrollView.transform.localPosition = new Vector3(0f, 9600f, 0f);
        PlayerLoop.Run(3);
        Assert.Equal(102, present.picker.DataList.Count);
        cycler.scrollView.transform.localPosition = new Vector3(0f, 9700f, 0f);
        PlayerLoop.Run(3);
        Assert.Equal(new[] { 0, 100 }, server.Received.Where(r => r.Key == "/line/friend_list")
            .Select(r => ((Dictionary<string, object>)CollectionExtension.FromJsonString(r.Value)).GetInt("offset")));
        var row100 = (LineFriendItemData)cycler.items[3].GetContext();
        Assert.Equal("F100", row100.Name);
        Assert.True(((LineFriendItemData)cycler.items[4].GetContext()).VisibleBlack);

        // The second choice reaches the limit: every row goes black and can't be chosen.
        Tap(cycler.items[2]);
        Assert.True(present.picker.DataList.All(d => d.VisibleBlack));
        Tap(cycler.items[3]);
        Assert.False(present.picker.DataList[100].IsSelected);
        var numbers = Numbers(present.picker, d => d.SelectCount);
        Assert.Equal(1, numbers[1]);
        Assert.Equal(2, numbers[99]);
        Assert.Equal("chat_checkbox_on", ((LineFriendItemData)cycler.items[2].GetContext()).CheckBoxSpriteName);

        // Giving up the first choice: the second becomes 1 and the rows that can be chosen come back.
        cycler.scrollView.transform.localPosition = Vector3.zero;
        PlayerLoop.Frame();
        Tap(cycler.items[1]);
        Assert.Equal(1, present.picker.DataList[99].SelectCount);
        Assert.Equal(new[] { 99, 101 }, Enumerable.Range(0, 102).Where(i => present.picker.DataList[i].VisibleBlack));
    }

    // J26
    [Fact]
    public void DialogsAreMadeByTypeOverTheBlackBackdropAndCloseTogether()
    {
        var chat = Chat();
        var manager = chat.dialogManager;
        DialogPrefab<GroupSettingDialog>(DialogType.GroupSetting).IsShowAnimDelay = true;
        DialogPrefab<GroupLoginBonusDialog>(DialogType.GroupLoginBonusDialog);
        var group = (ChatGroupPageViewModel)chat.pages[1];
        group.chatInfoList.Add(new Dictionary<string, object> { ["guildId"] = 7, ["name"] = "Knights" });
        group.chatId = 7;
        chat.currentPage = group;

        var setting = (GroupSettingDialog)manager.ShowGroupSettingDialog(group);
        Assert.Same(manager.transform, setting.transform.parent);
        Assert.Equal("Knights", setting.GroupName);
        Assert.Equal(0f, setting.GetComponent<UIPanel>().alpha);
        manager.ShowGroupLoginBonusDialog();
        Assert.Null(manager.GetComponentInChildren<GroupLoginBonusDialog>());
        // Frame 7 (0.233 s) passes the 0.2 s delay; the fade takes 0.2 s (6 frames) more.
        PlayerLoop.Run(14);
        var bonus = manager.GetComponentInChildren<GroupLoginBonusDialog>();
        Assert.Equal(1, bonus.Day);
        Assert.Equal(100, bonus.Amount);
        Assert.Equal(1f, setting.GetComponent<UIPanel>().alpha);
        var black = manager.blackPanel;
        Assert.Equal(1f, black.GetComponent<UIPanel>().alpha);

        manager.ForceCloseDialog();
        PlayerLoop.Frame();
        Assert.Null(manager.GetComponentInChildren<ChatDialogBase>());
        Assert.True(black.gameObject.activeSelf);
        // The backdrop fades out and leaves after 0.3 s (9 frames).
        PlayerLoop.Run(9);
        Assert.False(black.gameObject.activeSelf);
        Assert.Equal(0f, black.GetComponent<UIPanel>().alpha);
    }

    // J24
    [Fact]
    public void AFriendRequestShowsItsResultAndTheNewFaceBadgeComesLater()
    {
        var labelPrefab = new GameObject("label");
        labelPrefab.SetActive(false);
        labelPrefab.AddComponent<LabelViewModel>().label = labelPrefab.AddComponent<UILabel>();
        Resources.Register(LabelViewModel.PREFAB_PATH, labelPrefab);
        var badge = new GameObject("newFace");
        badge.transform.parent = assets.transform;
        MenuHeaderUi.Instance.UserId = 9001;
        var window = new GameObject("window").AddComponent<FriendInvitationWindow>();
        window.invitationGuide = new GameObject("guide");
        window.invitationGuide.transform.parent = window.transform;

        FriendInvitationPanelViewModel Panel(int userId)
        {
            var panel = Add<FriendInvitationPanelViewModel>(window.gameObject, "panel" + userId);
            panel.gameObject.AddComponent<NguiRootContext>();
            panel.jobModel = Add<QuestResultFriendJobModel>(panel.gameObject, "job");
            panel.newFaceRoot = new GameObject("badgeRoot");
            panel.newFaceRoot.transform.parent = panel.transform;
            panel.newFacePrefab = badge;
            Add<NguiOnClickBindingEx>(panel.gameObject, "invite").Path = "OnClicked";
            panel.Initialize("Ren", 5, 8, 7, 40, true, false, JobConfig.JOB.WIZARD, userId, true, -1, false, false, window);
            return panel;
        }
        var ren = Panel(9102);
        var full = Panel(9002);
        Assert.Equal("deck_rank_5", ren.RANK_NAME);
        Assert.Equal("Ren", ren.jobModel.UserName);

        // The badge comes 0.4 s on: not at 0.3 s (9 frames), by 0.5 s (15).
        PlayerLoop.Run(9);
        Assert.Equal(0, ren.newFaceRoot.transform.childCount);
        PlayerLoop.Run(6);
        Assert.Equal(1, ren.newFaceRoot.transform.childCount);

        UICamera.Click(ren.transform.Find("invite").gameObject);
        PlayerLoop.Frame();
        var label = UnityEngine.Object.FindObjectOfType<LabelViewModel>();
        Assert.Equal("フレンド申請を送りました", label.label.text);
        Assert.False(ren.FriendInvitationMode);
        Assert.True(window.invitationGuide.activeSelf);

        UICamera.Click(full.transform.Find("invite").gameObject);
        PlayerLoop.Frame();
        var failLabel = UnityEngine.Object.FindObjectOfType<LabelViewModel>();
        Assert.Equal("相手のフレンド申請数が上限に達しています", failLabel.label.text);
        Assert.Equal(Color.red, failLabel.label.color);
        Assert.True(label == null);
        Assert.True(full.FriendInvitationMode);
    }

    [Fact]
    public void AtTheLimitNoFriendIsAddedADeselectRenumbersAndThreeMembersCantScroll()
    {
        var chat = Chat();
        MemberDialogPrefab(2);
        var dialog = (GroupMemberDialog)chat.dialogManager.CreateDialog(DialogType.GroupMember);
        dialog.Setup(GroupMemberDialog.eDialogMode.Create, new List<int>());
        var member = (LineMemberViewModel)dialog.memberViewModel;
        var rows = member.picker.Cycler.items;
        PlayerLoop.Run(3);
        Assert.True(member.MemberExsited);
        Assert.False(member.scrollPanel.enabled);
        Assert.False(member.scrollBar.activeSelf);

        Tap(rows[0]);
        Tap(rows[1]);
        Tap(rows[2]);
        Assert.Equal(new[] { 9101, 9102 }, dialog.selectedList.Select(m => m.userId));
        Tap(rows[0]);
        Assert.Equal(new[] { 0, 1, 0 }, Numbers(member.picker, d => d.SelectCount));
        Assert.Equal(1, ((GroupMemberSelectData)rows[1].GetContext()).SelectCount);

        // Four members scroll.
        server.SetReply("/line/friend_list_guild_invite", Page(0, 4, 4));
        dialog = (GroupMemberDialog)chat.dialogManager.CreateDialog(DialogType.GroupMember);
        dialog.Setup(GroupMemberDialog.eDialogMode.Create, new List<int>());
        PlayerLoop.Run(3);
        Assert.True(dialog.memberViewModel.GetComponentInChildren<UIScrollView>().enabled);
    }
}
