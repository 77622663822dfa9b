/*
 * Builds chat, friend-invitation and LINE friend screens from bare GameObjects, registers prefabs
 * with Resources, and drives the screens by tapping buttons and running frames against the test
 * server. Chat creates a ChatViewModel inactive and activates it only after its pages, dialog
 * manager and black backdrop are wired. DialogPrefab and MemberDialogPrefab register dialog
 * prefabs under "Chat/" plus the type name, matching the names Chat gives the dialog manager. Rows
 * makes five reusable rows, Page builds friend-list replies, and Sent reads back what the client
 * posted.
 */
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
        // The holder is inactive, so prefabs placed under it stay out of the live scene. Their own
        // active flag is still on, so copies come out active.
        assets.SetActive(false);
    }

    static GameObject Child(Component parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static T Add<T>(Component parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    static ChatViewModel Chat()
    {
        var root = new GameObject("chat");
        // Kept inactive until everything is assigned, so nothing is activated half-wired.
        root.SetActive(false);
        var chat = root.AddComponent<ChatViewModel>();
        chat.pages = new[] { Add<ChatPageViewModelBase>(chat, "all"), Add<ChatGroupPageViewModel>(chat, "group"), Add<ChatGreetingPageViewModel>(chat, "greeting") };
        chat.dialogManager = Add<ChatDialogManager>(chat, "dialogs");
        // One prefab name per dialog type, in enum order. This is the path DialogPrefab registers
        // under.
        chat.dialogManager.dialogPrefabNames = Enum.GetNames(typeof(DialogType)).Select(n => "Chat/" + n).ToArray();
        var black = chat.dialogManager.blackPanel = Add<ChatBlackPanel>(chat.dialogManager, "black");
        black.gameObject.AddComponent<UIPanel>();
        black.fadeInBlackAlpha = black.gameObject.AddComponent<TweenAlpha>();
        black.fadeOutBlackAlpha = black.gameObject.AddComponent<TweenAlpha>();
        // Fade-in starts from alpha 0, and fade-out ends at 0. Both take 0.2 s and stay disabled
        // until a dialog shows or closes.
        black.fadeInBlackAlpha.from = black.fadeOutBlackAlpha.to = 0f;
        black.fadeInBlackAlpha.duration = black.fadeOutBlackAlpha.duration = 0.2f;
        black.fadeInBlackAlpha.enabled = black.fadeOutBlackAlpha.enabled = false;
        root.SetActive(true);
        return chat;
    }

    T DialogPrefab<T>(DialogType type) where T : ChatDialogBase
    {
        var dialog = Add<T>(assets.transform, type.ToString());
        dialog.gameObject.AddComponent<UIPanel>();
        // Registered under the same name the dialog manager looks up for this type.
        Resources.Register("Chat/" + type, dialog.gameObject);
        return dialog;
    }

    // Five pooled rows under the scroll view, tapped through their button's OnClicked binding.
    static NguiItemDataContext[] Rows(UIScrollView scrollView)
    {
        return Enumerable.Range(0, 5).Select(i =>
        {
            var row = Add<NguiItemDataContext>(scrollView, "row" + i);
            // Each row's child button is bound to OnClicked, which Tap clicks.
            Add<NguiOnClickBindingEx>(row, "button").Path = "OnClicked";
            return row;
        }).ToArray();
    }

    static void Tap(Component row)
    {
        UICamera.Click(row.transform.Find("button").gameObject);
    }

    void MemberDialogPrefab(int selectLimit)
    {
        var dialog = DialogPrefab<GroupMemberDialog>(DialogType.GroupMember);
        dialog.selectLimit = selectLimit;
        var member = Add<LineMemberViewModel>(dialog, "member");
        member.scrollPanel = Add<UIScrollView>(member, "scroll");
        member.scrollBar = new GameObject("bar");
        member.picker = Add<GroupMemberSelectDataPicker>(member, "picker");
        var cycler = member.picker.Cycler = Add<GroupMemberSelectDataPickerViewModel>(member.picker, "cycler");
        cycler.scrollView = member.scrollPanel;
        cycler.items = Rows(member.scrollPanel);
        var fields = BindingFlags.Instance | BindingFlags.NonPublic;
        // The panels are private, so reflection sets them.
        typeof(LineMemberViewModel).GetField("_panel", fields).SetValue(member, member.gameObject.AddComponent<UIPanel>());
        typeof(LineMemberViewModel).GetField("_cyclerPanel", fields).SetValue(member, cycler.gameObject.AddComponent<UIPanel>());
        dialog.memberViewModel = member;
    }

    // Friends K<from> ... of a list of total; K<noMessage> can't get a message.
    static string Page(int from, int count, int total, int noMessage = -1)
    {
        // For example, Page(100, 2, 102, 101) gives K100 and K101 with a total of 102, and only
        // K101 can't get a message.
        var rows = Enumerable.Range(from, count).Select(i => (object)new Dictionary<string, object>
        {
            ["userKey"] = "K" + i, ["displayName"] = "F" + i, ["canSendMessage"] = i != noMessage,
        }).ToList();
        return new Dictionary<string, object> { ["friendList"] = rows, ["totalCount"] = total }.ToJsonString();
    }

    static Dictionary<string, object> Sent(GameServer server, string path, int index = 0)
    {
        // Parses the index-th body the client posted to that path. It throws if fewer requests
        // were made.
        return (Dictionary<string, object>)CollectionExtension.FromJsonString(server.Received.Where(r => r.Key == path).ElementAt(index).Value);
    }

    [Fact]
    public void AFriendRowIsBuiltAndChosenAndInLineDirectATapOpensTheNewOneToOneChat()
    {
        var chat = Chat();
        MemberDialogPrefab(10);
        var thumb = Add<CardThumbnail>(assets.transform, "thumb");
        thumb.cardSprite = thumb.gameObject.AddComponent<UISprite>();
        thumb.bottomLabel = thumb.gameObject.AddComponent<UILabel>();
        Resources.Register(CardManager.THUMBNAIL_PREFAB_PATH, thumb.gameObject);
        // The dialog is made from the prefab registered by MemberDialogPrefab.
        var dialog = (GroupMemberDialog)chat.dialogManager.CreateDialog(DialogType.GroupMember);
        var row = Add<GroupMemberSelectViewModel>(dialog, "friend");
        row.gameObject.AddComponent<NguiRootContext>();
        row.thumbRoot = Child(row, "thumbRoot");
        Add<NguiOnClickBindingEx>(row, "button").Path = "OnClicked";

        // A login 25 hours before now gives the LastTime text asserted below. Leader card 12 at
        // level 30 sets both the icon and the thumbnail label.
        row.Initialize(new Dictionary<string, object>
        {
            ["jobAvatarId"] = 1203, ["name"] = "Aoi", ["userId"] = 9101, ["leaderCardId"] = 12, ["leaderCardLevel"] = 30,
            ["lastLoginDatetime"] = DateTimeOffset.Now.AddHours(-25).ToUnixTimeMilliseconds(),
            ["enableInviteFlag"] = true, ["isChatRelease"] = true,
        }, dialog, new List<int>());
        Assert.Equal("xs_icon_12", row.AvatarIcon);
        Assert.Equal("2日前", row.LastTime);
        Assert.Equal("Lv.30", row.thumbRoot.GetComponentInChildren<CardThumbnail>().bottomLabel.text);
        // One frame lets the bindings attach before the first tap.
        PlayerLoop.Frame();
        // At the limit the tap leaves the row unticked.
        dialog.selectLimit = 0;
        Tap(row);
        Assert.False(row.IsSelected);
        dialog.selectLimit = 10;
        Tap(row);
        Assert.Equal("chat_checkbox_on", row.ButtonSpriteName);
        Assert.Equal(1, row.SelectCount);

        // LineDirect: the tap asks first, and yes creates the chat and opens it.
        dialog.DialogMode = (int)GroupMemberDialog.eDialogMode.LineDirect;
        Tap(row);
        // The confirmation is the first child of the dialog screen, and Button1 is the answer that
        // goes ahead.
        var confirm = DialogViewModel.Instance.transform.GetChild(0);
        Assert.Equal("Aoiと", confirm.Find("Text0").GetComponent<UILabel>().text);
        UICamera.Click(confirm.Find("Button1").gameObject);
        PlayerLoop.Run(3);
        // JSON numbers read back as long, so the user id is compared as 9101L.
        Assert.Equal(new List<object> { 9101L }, Sent(server, "/guild/create")["userIdList"]);
        Assert.Equal((long)AppConfig.eGuildTypeId.Alone, Sent(server, "/guild/create")["guildTypeId"]);
        var greeting = (ChatGreetingPageViewModel)chat.currentPage;
        Assert.True(chat.IsChatOpened());
        Assert.Equal("test", greeting.Title);
        Assert.Equal(501, greeting.chatId);
        // Unity's overloaded equality: the dialog object was destroyed once the chat opened.
        Assert.True(dialog == null);

        var title = new GameObject("title").AddComponent<GroupMemberTitleViewModel>();
        // Local time comes out as month/day, two spaces, then hour:minute.
        title.Initialize("Aoi", new DateTimeOffset(new DateTime(2017, 3, 7, 9, 5, 0, DateTimeKind.Local)).ToUnixTimeMilliseconds());
        Assert.Equal("03/07  09:05", title.Time);
    }

    [Fact]
    public void AFriendRequestShowsItsResultAndTheNewFaceBadgeComesLater()
    {
        var labelPrefab = new GameObject("label");
        labelPrefab.SetActive(false);
        labelPrefab.AddComponent<LabelViewModel>().label = labelPrefab.AddComponent<UILabel>();
        Resources.Register(LabelViewModel.PREFAB_PATH, labelPrefab);
        var window = new GameObject("window").AddComponent<FriendInvitationWindow>();
        window.invitationGuide = Child(window, "guide");
        // Each panel differs only by user id. The server answers 9102 with success and 9002 with a
        // full request list.
        FriendInvitationPanelViewModel Panel(int userId)
        {
            var panel = Add<FriendInvitationPanelViewModel>(window, "panel" + userId);
            panel.gameObject.AddComponent<NguiRootContext>();
            panel.jobModel = Add<QuestResultFriendJobModel>(panel, "job");
            panel.newFaceRoot = Child(panel, "badgeRoot");
            panel.newFacePrefab = Child(assets.transform, "badge");
            Add<NguiOnClickBindingEx>(panel, "button").Path = "OnClicked";
            panel.Initialize("Ren", 5, 8, 7, 40, true, false, JobConfig.JOB.WIZARD, userId, true, -1, false, false, window);
            return panel;
        }
        var ren = Panel(9102);
        var full = Panel(9002);
        Assert.Equal("deck_rank_5", ren.RANK_NAME);

        // The badge comes 0.4 s on: not at 0.3 s (9 frames), by 0.5 s (15).
        PlayerLoop.Run(9);
        Assert.Equal(0, ren.newFaceRoot.transform.childCount);
        PlayerLoop.Run(6);
        Assert.Equal(1, ren.newFaceRoot.transform.childCount);

        Tap(ren);
        PlayerLoop.Frame();
        // The label prefab is inactive, so FindObjectOfType finds only the shown copy.
        var label = UnityEngine.Object.FindObjectOfType<LabelViewModel>();
        Assert.Equal("フレンド申請を送りました", label.label.text);
        Assert.False(ren.FriendInvitationMode);
        Assert.True(window.invitationGuide.activeSelf);

        // The other player's requests are full; the label before goes.
        Tap(full);
        PlayerLoop.Frame();
        var failLabel = UnityEngine.Object.FindObjectOfType<LabelViewModel>();
        Assert.Equal("相手のフレンド申請数が上限に達しています", failLabel.label.text);
        Assert.Equal(DialogViewModel.GetTextColor(TEXT_COLOR.RED), failLabel.label.color);
        // Unity null again: showing the second label destroyed the first.
        Assert.True(label == null);
    }

    [Fact]
    public void LineFriendsComePageByPageAndTheChoicesAreNumberedInOrder()
    {
        // The first page holds 100 of 102 friends.
        server.SetReply("/line/friend_list", Page(0, 100, 102));
        var root = new GameObject("present");
        root.SetActive(false);
        var present = root.AddComponent<FriendLinePresentViewModel>();
        present.selectLimit = 2;
        present.picker = Add<LineFriendDataPicker>(present, "list");
        var cycler = Add<LineFriendDataPickerViewModel>(present.picker, "cycler");
        present.picker.Cycler = cycler;
        cycler.presentViewModel = present;
        cycler.scrollView = Add<UIScrollView>(cycler, "scroll");
        cycler.items = Rows(cycler.scrollView);
        root.SetActive(true);
        // The same list is kept, and later pages are added to it, which is why index 101 can be
        // read below.
        var data = present.picker.DataList;
        PlayerLoop.Run(3);
        Assert.Equal("F0", ((LineFriendItemData)cycler.items[0].GetContext()).Name);
        Tap(cycler.items[1]);

        // Rows 95 to 99 in view: the end of the page asks for the next one.
        server.SetReply("/line/friend_list", Page(100, 2, 102, noMessage: 101));
        // The view scrolls in two steps with frames after each, which brings the end of the loaded
        // rows into view.
        cycler.scrollView.transform.localPosition = new Vector3(0f, 9600f, 0f);
        PlayerLoop.Run(3);
        cycler.scrollView.transform.localPosition = new Vector3(0f, 9700f, 0f);
        PlayerLoop.Run(3);
        // The second request starts at offset 100, right after the first page.
        Assert.Equal(100, Sent(server, "/line/friend_list", 1).GetInt("offset"));
        Assert.Equal(2, server.Received.Count(r => r.Key == "/line/friend_list"));
        Assert.Equal("F100", ((LineFriendItemData)cycler.items[3].GetContext()).Name);

        // The second choice reaches the limit: every row goes black and can't be chosen.
        Tap(cycler.items[2]);
        Assert.True(data.All(d => d.VisibleBlack));
        Tap(cycler.items[3]);
        // Row 1 was chosen first and row 99 second. The tap on row 100 at the limit added nothing.
        Assert.Equal(new[] { 1, 99 }, Enumerable.Range(0, 102).Where(i => data[i].IsSelected));
        Assert.Equal(2, ((LineFriendItemData)cycler.items[2].GetContext()).SelectCount);

        // Giving up the first choice: the second becomes 1 and the rows that can be chosen come back.
        cycler.scrollView.transform.localPosition = Vector3.zero;
        PlayerLoop.Frame();
        Tap(cycler.items[1]);
        Assert.Equal(1, data[99].SelectCount);
        // Only the remaining choice and the friend who can't get a message stay black.
        Assert.Equal(new[] { 99, 101 }, Enumerable.Range(0, 102).Where(i => data[i].VisibleBlack));
    }

    [Fact]
    public void DialogsAreMadeByTypeOverTheBlackBackdropAndCloseTogether()
    {
        var chat = Chat();
        var manager = chat.dialogManager;
        // The delay flag holds back the settings dialog's fade-in, so its alpha is still 0 just
        // after showing.
        DialogPrefab<GroupSettingDialog>(DialogType.GroupSetting).IsShowAnimDelay = true;
        DialogPrefab<GroupLoginBonusDialog>(DialogType.GroupLoginBonusDialog);
        // Switching to the group page, whose chat 7 gives the settings dialog its name.
        var group = (ChatGroupPageViewModel)(chat.currentPage = chat.pages[1]);
        group.chatInfoList.Add(new Dictionary<string, object> { ["guildId"] = 7, ["name"] = "Knights" });
        group.chatId = 7;

        var setting = (GroupSettingDialog)manager.ShowGroupSettingDialog(group);
        Assert.Equal("Knights", setting.GroupName);
        Assert.Equal(0f, setting.GetComponent<UIPanel>().alpha);
        // A second dialog opens over the first while the first is still waiting.
        manager.ShowGroupLoginBonusDialog();
        // 14 frames (0.47 s) cover the 0.2 s delay and the 0.2 s fade.
        PlayerLoop.Run(14);
        var bonus = manager.GetComponentInChildren<GroupLoginBonusDialog>();
        Assert.Equal(1, bonus.Day);
        Assert.Equal(100, bonus.Amount);
        Assert.Equal(1f, setting.GetComponent<UIPanel>().alpha);
        var black = manager.blackPanel;
        Assert.Equal(1f, black.GetComponent<UIPanel>().alpha);

        // Closes every dialog at once. The backdrop stays active while it fades out.
        manager.ForceCloseDialog();
        PlayerLoop.Frame();
        Assert.Null(manager.GetComponentInChildren<ChatDialogBase>());
        Assert.True(black.gameObject.activeSelf);
        // The backdrop fades out and leaves after 0.3 s (9 frames).
        PlayerLoop.Run(9);
        Assert.False(black.gameObject.activeSelf);
        Assert.Equal(0f, black.GetComponent<UIPanel>().alpha);
    }

    [Fact]
    public void AtTheLimitNoFriendIsAddedADeselectRenumbersAndThreeMembersCantScroll()
    {
        var chat = Chat();
        MemberDialogPrefab(2);
        var dialog = (GroupMemberDialog)chat.dialogManager.CreateDialog(DialogType.GroupMember);
        // Create mode with no preselected members. The default reply lists three members, too few
        // to scroll.
        dialog.Setup(GroupMemberDialog.eDialogMode.Create, new List<int>());
        var member = (LineMemberViewModel)dialog.memberViewModel;
        var rows = member.picker.Cycler.items;
        PlayerLoop.Run(3);
        Assert.False(member.scrollPanel.enabled);
        Assert.False(member.scrollBar.activeSelf);

        Tap(rows[0]);
        Tap(rows[1]);
        // The limit is 2, so the third tap selects nothing.
        Tap(rows[2]);
        Assert.Equal(new[] { 9101, 9102 }, dialog.selectedList.Select(m => m.userId));
        // The third row, tapped at the limit, stays unticked.
        Assert.False(((GroupMemberSelectData)rows[2].GetContext()).IsSelected);
        Tap(rows[0]);
        // Dropping the first choice renumbers the second to 1.
        Assert.Equal(new[] { 0, 1, 0 }, member.picker.DataList.Select(d => d.SelectCount));
        Assert.Equal(1, ((GroupMemberSelectData)rows[1].GetContext()).SelectCount);

        // Four members scroll.
        server.SetReply("/line/friend_list_guild_invite", Page(0, 4, 4));
        dialog = (GroupMemberDialog)chat.dialogManager.CreateDialog(DialogType.GroupMember);
        dialog.Setup(GroupMemberDialog.eDialogMode.Create, new List<int>());
        PlayerLoop.Run(3);
        Assert.True(dialog.memberViewModel.GetComponentInChildren<UIScrollView>().enabled);
    }
}
