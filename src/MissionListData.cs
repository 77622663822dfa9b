using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One mission of the missions tab, as the list rows show it. Time and BlackColor (the dark cover
/// of an expired mission) are refreshed every frame by MissionTabViewModel.Update.
/// </summary>
public class MissionListData
{
    public class RewardData
    {
        public int GoodsTypeId;
        public int GoodsId;
        public int Amount;
    }

    public int Id { get; set; }
    public int CategoryId { get; set; }
    public int UserClearMissionId { get; set; }
    public string Title { get; set; }
    public bool IsChallenge { get; set; }
    public string ClearCount { get; set; }
    public int Count { get; set; }
    public int MaxCount { get; set; }
    public long EndTime { get; set; }
    public string Time { get; set; }
    public string Explanation { get; set; }
    public bool IsClear { get; set; }
    public bool IsEnable { get; set; }
    public Color BlackColor { get; set; }

    // The first reward; IsEtc tells that more follow.
    public int GoodsTypeId { get; set; }
    public int GoodsId { get; set; }
    public int Amount { get; set; }
    public bool IsEtc { get; set; }

    public List<RewardData> RewardList { get; private set; }

    public void SetRewardData(List<object> rewardList)
    {
        RewardList = new List<RewardData>();
        for (int i = 0; i < rewardList.Count; ++i)
        {
            Dictionary<string, object> reward = rewardList[i] as Dictionary<string, object>;

            RewardData data = new RewardData();
            data.GoodsTypeId = reward.GetInt("goodsTypeId");
            data.GoodsId = reward.GetInt("goodsId");
            data.Amount = reward.GetInt("amount");
            RewardList.Add(data);
        }
    }
}
