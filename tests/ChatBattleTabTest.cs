/*
 * Drives the chat's battle tab against a local server reply: first the countdown, then the PvP
 * start. The test builds the menu's Home and Quest tabs and an open chat on its Group page. It
 * then builds the tab itself, with NGUI text and click bindings found by path. The first PvP click
 * has no ticket to use, so it opens the ticket dialog and the menu stays on Home. After
 * OnUseClicked closes the dialog, a second click moves the menu to the Quest tab's party battle
 * page and closes the chat. The server must then have received the menu, ticket-use and invite
 * requests, in that order, with no error logged.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;
using Xunit;

public class ChatBattleTabTest : ServerSceneTest
{
    static T Page<T>(MenuTabViewModelBase tab, int index) where T : MonoBehaviour
    {
        // Created inactive under the tab, so the page does not run before the tab shows it.
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.transform.parent = tab.transform;
        while (tab.pages.Count <= index) tab.pages.Add(null);
        var page = go.AddComponent<T>();
        tab.pages[index] = page;
        return page;
    }

    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    static GameObject Button(GameObject parent, string command)
    {
        var go = Child(parent, command, typeof(NguiOnClickBindingEx));
        // The binding's Path is the command name, which is also used as the object's name.
        go.GetComponent<NguiOnClickBindingEx>().Path = command;
        return go;
    }

    // The reply (GameServerData.json) has the next battle at T+4 min 30.5 s and no ticket left.
    [Fact]
    public void TheTabCountsDownAndAPvPStartAsksForATicketFirstThenInvitesTheChat()
    {
        var errors = new List<string>();
        Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
        var menu = MenuViewModel.Instance;
        var home = new GameObject("HomeTab").AddComponent<MenuTabViewModelBase>();
        Page<MonoBehaviourContext>(home, 0);
        var quest = new GameObject("QuestTab").AddComponent<MenuTabViewModelBase>();
        quest.gameObject.SetActive(false);
        Page<MenuQuestTopViewModel>(quest, 0);
        var party = Page<PartyBattleViewModel>(quest, (int)eMenuQuestSceneType.PartyBattle);
        Page<MonoBehaviourContext>(quest, (int)eMenuQuestSceneType.PartyMulti);
        menu.tabList.AddRange(new[] { home, quest });
        // Makes Home the current tab before the test starts.
        home.Prepare();
        MenuHeaderUi.Instance.MaxCardAmount = 100;
        var chatGo = new GameObject("Chat");
        chatGo.SetActive(false);
        var chat = chatGo.AddComponent<ChatViewModel>();
        chat.dialogManager = chatGo.AddComponent<ChatDialogManager>();
        chat.pages = new ChatPageViewModelBase[] { Child(chatGo, "all", typeof(ChatPageViewModelBase)).GetComponent<ChatPageViewModelBase>(), Child(chatGo, "group", typeof(ChatGroupPageViewModel)).GetComponent<ChatGroupPageViewModel>() };
        chatGo.SetActive(true);
        chat.SetRecordTabIndex(ChatViewModel.eChatTabType.Group);
        chat.Show();
        // The invite sends this chat id.
        chat.currentPage.chatId = 501;

        var go = new GameObject("ChatBattleTab");
        var tab = go.AddComponent<ChatBattleTabViewModel>();
        go.AddComponent<NguiRootContext>();
        tab.widget = go.AddComponent<UIWidget>();
        tab.fadeInTween = Child(go, "in", typeof(TweenPosition)).GetComponent<TweenPosition>();
        tab.fadeOutTween = Child(go, "out", typeof(TweenPosition)).GetComponent<TweenPosition>();
        tab.fadeInTween.enabled = tab.fadeOutTween.enabled = false;
        var endTime = Child(go, "EndTime", typeof(UILabel), typeof(NguiTextBinding));
        endTime.GetComponent<NguiTextBinding>().Path = "EndTime";
        var tabButton = Button(go, "OnTabClicked");
        var pvpButton = Button(go, "OnPvPClicked");
        PlayerLoop.Frame();
        // Before the tab is clicked no time has been loaded, and the label shows dashes.
        Assert.Equal("--:--", endTime.GetComponent<UILabel>().text);

        UICamera.Click(tabButton);
        PlayerLoop.Run(2);
        // The real clock runs on: a slow machine may already show 04:29.
        Assert.Matches("^04:(30|29)$", endTime.GetComponent<UILabel>().text);
        // IsPvPEnable is true, and the tab has started its fade-in.
        Assert.Equal("開催まで", tab.InsessionText);
        Assert.True(tab.IsPvPEnable);
        Assert.True(tab.fadeInTween.enabled);

        UICamera.Click(pvpButton);
        var dialog = BattleTicketDialogViewModel.Instance;
        Assert.True(dialog.gameObject.activeSelf);
        // With no ticket, the click only opens the dialog, and the menu stays on Home.
        Assert.Equal(eMenuTabType.Home, menu.currentTabType);

        dialog.OnUseClicked();
        PlayerLoop.Frame();
        Assert.False(dialog.gameObject.activeSelf);

        UICamera.Click(pvpButton);
        PlayerLoop.Frame();
        Assert.Equal(eMenuTabType.Quest, menu.currentTabType);
        Assert.False(chat.IsChatOpened());
        Assert.False(home.gameObject.activeSelf);
        Assert.Same(party, quest.CurrentPage);
        // Keys are server paths in the order the requests arrived. The third one carries the
        // invite payload that is parsed next.
        Assert.Equal(new[] { "/menu/quest", "/party_battle/ticket_use", "/party_battle/invite_chat_member" }, server.Received.ConvertAll(r => r.Key).ToArray());
        var sent = (Dictionary<string, object>)CollectionExtension.FromJsonString(server.Received[2].Value);
        Assert.Equal(501, sent.GetInt("chatId"));
        Assert.True(sent.GetBool("isPvP"));
        Assert.Equal(-1, sent.GetInt("offerType"));
        Assert.Empty(errors);
    }
}
