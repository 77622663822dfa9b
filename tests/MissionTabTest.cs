/*
 * Drives MissionTabViewModel against a local game server. Prepare requests the limit and
 * group-chat missions and shows a loading object until both replies are in. It fills and orders
 * the lists, then shows the first page with RESET.INIT. The constructor supplies the objects the
 * tab reaches through singletons: the loading indicator, a header title and a label prefab
 * registered in Resources. It also adds three recording pages, so each test can see which RESET
 * every page received. Later tests cover the countdown to expiry, receive-all with and without the
 * server, and a reply that lacks group-chat missions.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;
using RESET = MissionTabViewModel.RESET;

// The served rows (GameServerData.json) hold the server time T = 1500000000000 and deadlines from it.
public class MissionTabTest : ServerSceneTest
{
    public class ListPage : MissionListViewModelBase
    {
        /// <summary>
        /// Each reset is recorded in the order it arrives, so the first entry is the one from
        /// Prepare.
        /// </summary>
        public readonly List<RESET> resets = new List<RESET>();
        public override void OnResetListMissionData(RESET reset) { resets.Add(reset); }
    }

    /// <summary>
    /// Becomes DialogViewModel's loadingS and is parented under it. Prepare must show it
    /// synchronously and hide it once both replies have arrived.
    /// </summary>
    readonly GameObject loading = new GameObject("loadingS");
    readonly MissionTabViewModel tab;
    readonly ListPage[] pages = new ListPage[3];
    readonly List<string> errors = new List<string>();

    public MissionTabTest()
    {
        Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Error) errors.Add(text); };
        // Images are served by the same local server.
        SystemManager.Instance.appData.ImageRootUrl = server.Url + "/images/";
        loading.SetActive(false);
        loading.transform.parent = SingletonMonoBehaviour<DialogViewModel>.Instance.transform;
        SingletonMonoBehaviour<DialogViewModel>.Instance.loadingS = loading;
        MenuViewModel.Instance.headerTitle = new GameObject("title").AddComponent<MenuHeaderTitleUi>();
        // Registered inactive under LabelViewModel.PREFAB_PATH, so the message shown after
        // receive-all can be created from it and found with FindObjectOfType.
        var label = new GameObject(LabelViewModel.PREFAB_PATH);
        label.SetActive(false);
        label.AddComponent<LabelViewModel>().label = label.AddComponent<UILabel>();
        Resources.Register(LabelViewModel.PREFAB_PATH, label);

        var go = new GameObject("MissionTab");
        go.SetActive(false);
        tab = go.AddComponent<MissionTabViewModel>();
        // Pages are added in index order. Category 8 later shows on page index 2.
        for (int i = 0; i < pages.Length; i++)
        {
            var page = new GameObject("page" + i);
            page.SetActive(false);
            page.transform.parent = go.transform;
            pages[i] = page.AddComponent<ListPage>();
            tab.pages.Add(pages[i]);
        }
    }

    void Prepare()
    {
        tab.Prepare();
        Assert.True(loading.activeSelf);
        // Fails if loading is still active after RunUntil's limit of 10.
        Assert.True(PlayerLoop.RunUntil(() => !loading.activeSelf, 10));
    }

    static int[] Ids(List<MissionListData> list) { return list.ConvertAll(m => m.Id).ToArray(); }

    [Fact]
    public void PrepareFillsBothListsInTheServedOrderThenShowsTheFirstPage()
    {
        Prepare();

        // Received missions lead; each category's received ones lead its others.
        Assert.Equal(new[] { 1, 3, 2, 4 }, Ids(tab.ListMissionLimitData));
        Assert.Equal(new[] { 21, 22, 31 }, Ids(tab.ListMissionGroupChatData));
        Assert.Equal(new[] { 7, 7, 8 }, tab.ListMissionGroupChatData.ConvertAll(m => m.CategoryId).ToArray());
        // Two limit missions and one group-chat mission are received but not yet taken.
        Assert.Equal(2, tab.NotReceiveLimitCount);
        Assert.Equal(1, tab.NotReceiveGroupChatCount);
        // T+25 h and T+1.5 h, less the moments since, in whole units; no deadline.
        var limit = tab.ListMissionLimitData;
        Assert.Equal(new[] { "あと1日", "あと1時間", "" }, new[] { limit[1].Time, limit[2].Time, limit[3].Time });
        Assert.Equal(new[] { "2/5", "-" }, new[] { limit[2].ClearCount, limit[3].ClearCount });
        Assert.True(limit[2].IsEtc);
        // The second reward of the mission at index 2 in the list.
        Assert.Equal(300, limit[2].RewardList[1].Amount);
        Assert.Equal("あと30分", tab.ListMissionGroupChatData[0].Time);
        Assert.Equal(new[] { "Chat week", "Group growth" }, tab.ListMissionCategory.ConvertAll(c => c.Title).ToArray());
        Assert.Equal(70, tab.GetBanner(7).BannerId);
        // Category 8 has no banner, so after switching to it the current banner is null.
        Assert.Null(tab.GetBanner(8));
        Assert.True(tab.IsReceiveAll());

        // The first page shown after prepare takes INIT.
        Assert.Same(pages[0], tab.CurrentPage);
        Assert.Equal(new[] { RESET.INIT }, pages[0].resets);
        Assert.Empty(errors);

        // Switching category hides page 0, shows page 2 and gives page 2 a PAGE reset.
        tab.ChangeCategoryPage(8);
        Assert.Same(pages[2], tab.CurrentPage);
        Assert.False(pages[0].gameObject.activeSelf);
        Assert.Equal("Group growth missions", tab.GetCurrentCategory().HeaderTitle);
        Assert.Null(tab.GetCurrentBanner());
        Assert.Equal(new[] { RESET.PAGE }, pages[2].resets);
        // Only the two Prepare requests were made. Switching category fetched nothing.
        Assert.Equal(new[] { "/mission/limit_mission", "/mission/group_chat_mission" }, server.Received.ConvertAll(r => r.Key).ToArray());
    }

    // Mission 1 has to be received by T+2.5 s.
    [Fact]
    public void ACountdownRunsDownAndTheExpiredMissionFades()
    {
        Prepare();
        var mission = tab.ListMissionLimitData[0];
        var seen = new List<string>();
        // The countdown follows real time, so each frame waits 50 ms. 100 rounds allow 5 s, twice
        // the 2.5 s deadline.
        for (int i = 0; i < 100 && mission.IsEnable; i++)
        {
            if (!seen.Contains(mission.Time)) seen.Add(mission.Time);
            Thread.Sleep(50);
            PlayerLoop.Frame();
        }

        Assert.Contains("あと1秒", seen);
        Assert.Equal("期限切れ", mission.Time);
        // Expiry flags the limit list for an update.
        Assert.True(tab.IsMissionLimitDataUpdate);
        // The fade adds 0.25 on the next frame: 0.5, then 0.75.
        Assert.Equal(0.5f, mission.BlackColor.a);
        PlayerLoop.Frame();
        Assert.Equal(0.75f, mission.BlackColor.a);
        // The other received mission can still be taken.
        Assert.True(tab.IsReceiveAll());
    }

    [Fact]
    public void ReceiveAllTakesTheClearedMissionsAndTellsTheGift()
    {
        Prepare();
        tab.ReceiveAll();
        // One frame lets the receive-all reply arrive and be applied.
        PlayerLoop.Frame();

        // The received missions 1, 3 and 21 are gone, and the rest keep their order.
        Assert.Equal(new[] { 2, 4 }, Ids(tab.ListMissionLimitData));
        Assert.Equal(new[] { 22, 31 }, Ids(tab.ListMissionGroupChatData));
        Assert.Equal(0, tab.NotReceiveLimitCount + tab.NotReceiveGroupChatCount);
        Assert.False(tab.IsReceiveAll());
        // Index 1, after the INIT that Prepare gave.
        Assert.Equal(RESET.RECIEVE_ALL, pages[0].resets[1]);
        Assert.Equal(MissionTabViewModel.TEXT_PRESENT, Object.FindObjectOfType<LabelViewModel>().label.text);
    }

    [Fact]
    public void AFailedReceiveAllStillTakesTheClearedMissionsOffWithoutTheLabel()
    {
        Prepare();
        // With the server stopped, the receive-all request fails and logs one error.
        server.Stop();
        tab.ReceiveAll();
        PlayerLoop.Frame();

        Assert.Single(errors);
        Assert.StartsWith("Request /mission/receive_all failed", errors[0]);
        // The cleared missions come off even though the request failed, but no label is created.
        Assert.Equal(new[] { 2, 4 }, Ids(tab.ListMissionLimitData));
        Assert.Equal(0, tab.NotReceiveLimitCount);
        Assert.Null(Object.FindObjectOfType<LabelViewModel>());
    }

    [Fact]
    public void AReplyWithoutGroupChatMissionsLeavesThatListEmptyAndStillShowsTheTab()
    {
        // The reply carries only the common block, with no mission list.
        server.SetReply("/mission/group_chat_mission", "{\"common\":{\"currentDatetime\":1500000000000}}");
        Prepare();

        Assert.Equal(4, tab.ListMissionLimitData.Count);
        Assert.Empty(tab.ListMissionGroupChatData);
        Assert.Empty(tab.ListMissionCategory);
        Assert.Equal(0, tab.NotReceiveGroupChatCount);
        Assert.Same(pages[0], tab.CurrentPage);
        Assert.Empty(errors);

        // Hide deactivates the tab's own object.
        tab.Hide();
        Assert.False(tab.gameObject.activeSelf);
    }
}
