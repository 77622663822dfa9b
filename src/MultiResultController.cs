using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The result of a co-op multi battle. It reports the battle's end to the server, takes the
/// reply's drops, first-clear rewards and new cards, preloads the drop cards' pictures, and counts
/// the exp up before the level-up.
/// </summary>
[System.Serializable]
public class MultiResultController : QuestResultControllerBase
{
    public override void ConnectNetworkByEnd(System.Action tOnEndNetworkFinished)
    {
        base.ConnectNetworkByEnd(tOnEndNetworkFinished);

        SingletonMonoBehaviour<DialogViewModel>.Instance.ActivateLoadingTips(true);
        MultiBattleEndRequest lRequest = new MultiBattleEndRequest(SystemManager.Instance.appData.battleConfig.questId);
        lRequest.OnResult = OnMultiBattleEnd;
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(lRequest);
    }

    private void OnMultiBattleEnd(Dictionary<string, object> tDic)
    {
        mNetDec = tDic;
        List<object> lUserCardList = tDic.GetList("userCardList") as List<object>;
        if (lUserCardList != null)
        {
            MenuUserCardUi.Instance.RegistCardCollection(lUserCardList);
        }
        mDropItemInfo = CreateDropItemInfo(tDic.GetDictionaryList("dropItemList"), eDropItemOpenType.Drop);
        mFirstClearDropItemInfo = CreateDropItemInfo(tDic.GetDictionaryList("firstClearRewardList"), eDropItemOpenType.ClearBonus);
        CreateClearReward();

        SystemManager.Instance.StartCoroutine(IE_LoadAssetBundle(tDic));
    }

    private List<DropItemInfo> CreateDropItemInfo(List<IDictionary> tList, eDropItemOpenType tOpenType)
    {
        List<DropItemInfo> lInfoList = new List<DropItemInfo>();
        if (tList == null)
        {
            return lInfoList;
        }
        foreach (IDictionary tDic in tList)
        {
            DropItemInfo lInfo = new DropItemInfo();
            lInfo.type = tDic.GetInt("goodsTypeId");
            lInfo.id = tDic.GetInt("goodsId");
            lInfo.value = tDic.GetInt("amount");
            lInfo.isNewFlag = tDic.GetBool("isNewFlag");
            lInfo.level = tDic.GetInt("level");
            lInfo.luck = tDic.GetInt("luck");
            lInfo.cardSequenceId = tDic.GetInt("userCardSequenceId");
            lInfo.openType = tOpenType;
            // A card shown new here is not framed as new again by a luck bonus.
            if (lInfo.isNewFlag && !mNewCardList.ContainsKey(lInfo.id))
            {
                mNewCardList.Add(lInfo.id, 1);
            }
            lInfoList.Add(lInfo);
        }
        return lInfoList;
    }

    /// <summary>
    /// Counts the gained exp up (a tap jumps to the end), fills the gauge within the reached
    /// level, then goes on to the level-up.
    /// </summary>
    protected override IEnumerator IE_ExpAnim()
    {
        IDictionary tExpDic = mNetDec.GetDictionary("exp");
        yield return SystemManager.Instance.StartCoroutine(IE_PlayExpAnim(tExpDic.GetInt("addExp")));
        mParent.expGaugeUI.value = CalculateRate(tExpDic.GetInt("afterExp"), MasterDataLoadManager.Instance.LoadUserLevel(), tExpDic.GetInt("afterLevel"));

        // The tap that skipped the count is not carried into the rewards.
        mSkipRewardAnim = false;
        SwitchState(eRewardMode.LevelUp);
    }

    private class MultiBattleEndRequest : MenuDefaultRequest<Dictionary<string, object>>
    {
        public MultiBattleEndRequest(int tQuestId)
        {
            AddParam("questId", tQuestId);
        }

        public override string path { get { return "/multi/end"; } }

        protected override Dictionary<string, object> parseContents(object content)
        {
            return content as Dictionary<string, object>;
        }
    }
}
