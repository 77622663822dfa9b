/*
 * Sends a SearchQuestRequest through MenuRequestFacade to the test server and checks how the reply
 * is turned into SearchQuestDtos, kept on appData and shown in a result dialog. Search attaches an
 * error collector, sends the request and runs one frame, which these tests count on for the reply
 * to arrive and OnResult to fire. The dialog test builds the prefab, list template and binding the
 * dialog screen needs before adding the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SearchQuestRequestTest : ServerSceneTest
{
    SearchQuestDtos Search(List<string> errors)
    {
        // Only LogType.Error is collected here; exceptions are not.
        Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Error) errors.Add(text); };
        SearchQuestDtos result = null;
        var request = new SearchQuestRequest();
        request.OnResult = r => result = r;
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
        // One frame only. If no reply has arrived by then, the returned result is null.
        PlayerLoop.Frame();
        return result;
    }

    [Fact]
    public void TheReplyBecomesDtosKeptInAppData()
    {
        var errors = new List<string>();
        var result = Search(errors);

        Assert.Empty(errors);
        Assert.Equal("Forest Search", result.searchQuestDto.name);
        Assert.Equal(4, result.searchQuestDto.backgroundId);
        Assert.Equal(new[] { 101, 102 }, result.midwayRewardList.ConvertAll(r => r.id));
        Assert.Equal(0.75f, result.midwayRewardList[1].scale);
        Assert.Equal(1045, result.finalRewardDto.goodsId);
        Assert.True(result.finalRewardDto.isNewCard);
        Assert.Equal(67800, result.userParameterDto.gameMoney);
        Assert.Equal(1500001200, result.userParameterDto.lastLoginDatetime);

        var appData = SystemManager.Instance.appData;
        Assert.Same(result, appData.searchQuestDtos);
        Assert.Equal(12, appData.searchQuestResult.GetDictionary("searchQuest").GetInt("id"));
        // The request went to the execute path, and it was the first one the server received.
        Assert.Equal("/search_quest/execute", server.Received[0].Key);
    }

    [Fact]
    public void AReplyWithoutTheSearchQuestSectionLogsAndLeavesItNull()
    {
        // This reply has no searchQuest section, and one midway entry is the bare number 3 rather
        // than an object.
        server.SetReply("/search_quest/execute",
            "{\"midwayRewardList\":[{\"id\":7,\"scale\":2.5},3],\"finalReward\":{\"id\":8},\"userParameter\":{\"id\":9}}");
        var errors = new List<string>();
        var result = Search(errors);

        Assert.Equal(new[] { "Not searchQuest!!" }, errors);
        Assert.Null(result.searchQuestDto);
        // The entry that is not an object is skipped.
        Assert.Single(result.midwayRewardList);
        Assert.Equal(2.5f, result.midwayRewardList[0].scale);
        Assert.Equal(8, result.finalRewardDto.id);
        // Even a reply with missing parts is still stored on appData.
        Assert.Same(result, SystemManager.Instance.appData.searchQuestDtos);
    }

    [Fact]
    public void TheResultDialogTakesTemplate35WithoutItsTitle()
    {
        // The prefab is registered under its resource path. Its RewardPanel child is what the
        // shown dialog is checked for.
        var prefab = new GameObject("Dialogs/SearchQuestResult");
        prefab.AddComponent<NguiSelfRepositionItemsSourceBindingTargetSetter>().SelfRepositionTargetSprite = prefab.AddComponent<UISprite>();
        new GameObject("RewardPanel").transform.parent = prefab.transform;
        Resources.Register("Dialogs/SearchQuestResult", prefab);
        // The template picks prefabs by index, so only slot 35 is filled and the other names stay
        // null.
        var names = new string[36];
        names[35] = "Dialogs/SearchQuestResult";
        var screen = DialogViewModel.Instance.gameObject;
        screen.AddComponent<NguiRootContext>();
        var list = new GameObject("dialogs");
        list.transform.parent = screen.transform;
        var template = list.AddComponent<NguiListItemMultiTemplate>();
        template.ItemTypeMode = NguiListItemMultiTemplate.ITEM_TYPE.PREFAB_NAME;
        template.prefabNameArray = names;
        list.AddComponent<NguiSelfRepositionItemsSourceBinding>().Path = "DialogCollection";
        // One frame lets the binding attach to DialogCollection before a dialog is added.
        PlayerLoop.Frame();

        DialogViewModel.Instance.AddDialog(new SearchQuestResultDialogUi());

        // The item is already under the list right after AddDialog, with no frame run in between.
        var shown = list.transform.GetChild(0);
        Assert.NotNull(shown.Find("RewardPanel"));
        Assert.False(((BaseDialogUi)shown.GetComponent<NguiItemDataContext>().GetContext()).IsTitleShow);
    }
}
