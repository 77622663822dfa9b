/*
 * Parses the search quest execute response into a SearchQuestDtos with four sections: the quest,
 * its midway reward list, the final reward and the user parameters. Each section is optional. When
 * one is missing, an error is logged, that field is left unset and parsing moves on to the next
 * section. The raw dictionary and the built DTOs are both stored in appData before the DTOs are
 * returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class SearchQuestRequest : MenuDefaultRequest<SearchQuestDtos>
{
    public override string path { get { return "/search_quest/execute"; } }
    protected override SearchQuestDtos parseContents(object content)
    {
        // The response body is expected as a string-keyed dictionary, and the whole of it is
        // logged as JSON.
        var dic = content as Dictionary<string, object>;
        Debug.LogWarning("SearchQuestResult json = " + dic.ToJsonString());

        SearchQuestDtos searchQuestDtos = new SearchQuestDtos();

        // The as-cast turns a value of another type into null, which takes the error branch just
        // as a missing section does.
        var searchQuestDic = dic.GetDictionary("searchQuest") as Dictionary<string, object>;

        if (searchQuestDic != null)
        {
            var searchQuest = new SearchQuestDto();
            searchQuest.id = searchQuestDic.GetInt("id");
            searchQuest.weekDayId = searchQuestDic.GetInt("weekDayId");
            searchQuest.searchQuestRankId = searchQuestDic.GetInt("searchQuestRankId");
            searchQuest.name = searchQuestDic.GetString("name");
            searchQuest.backgroundId = searchQuestDic.GetInt("backgroundId");
            searchQuestDtos.searchQuestDto = searchQuest;
        }
        else
        {
            Debug.LogError("Not searchQuest!!");
        }

        var midwayRewards = dic.GetList("midwayRewardList") as List<object>;
        if (midwayRewards != null)
        {
            List<MidwayRewardDto> midwayRewardList = new List<MidwayRewardDto>();

            // Entries that are not dictionaries are skipped, so the result can be shorter than the
            // response list. An empty list in the response still gives an empty, non-null list.
            for (int i = 0; i < midwayRewards.Count; i++)
            {
                var midwayRewardDic = midwayRewards[i] as Dictionary<string, object>;
                if (midwayRewardDic != null)
                {
                    var midwayReward = new MidwayRewardDto();
                    midwayReward.id = midwayRewardDic.GetInt("id");
                    midwayReward.searchQuestId = midwayRewardDic.GetInt("searchQuestId");
                    midwayReward.goodsTypeId = midwayRewardDic.GetInt("goodsTypeId");
                    midwayReward.goodsId = midwayRewardDic.GetInt("goodsId");
                    midwayReward.amount = midwayRewardDic.GetInt("amount");
                    midwayReward.exp = midwayRewardDic.GetInt("exp");
                    midwayReward.questActionPoint = midwayRewardDic.GetInt("questActionPoint");
                    midwayReward.rate = midwayRewardDic.GetInt("rate");
                    midwayReward.enemyId = midwayRewardDic.GetInt("enemyId");
                    midwayReward.prefabId = midwayRewardDic.GetInt("prefabId");
                    // Scale is the only midway reward value read as a float; the rest are ints.
                    midwayReward.scale = midwayRewardDic.GetFloat("scale");
                    midwayRewardList.Add(midwayReward);
                }
            }
            // Assigned only after the loop, so the DTO never holds a partly filled list.
            searchQuestDtos.midwayRewardList = midwayRewardList;
        }
        else
        {
            Debug.LogError("Not midwayRewardList!!");
        }

        var finalRewardDic = dic.GetDictionary("finalReward") as Dictionary<string, object>;
        if (finalRewardDic != null)
        {
            var finalReward = new FinalRewardDto();
            finalReward.id = finalRewardDic.GetInt("id");
            finalReward.searchQuestId = finalRewardDic.GetInt("searchQuestId");
            finalReward.goodsTypeId = finalRewardDic.GetInt("goodsTypeId");
            finalReward.goodsId = finalRewardDic.GetInt("goodsId");
            finalReward.amount = finalRewardDic.GetInt("amount");
            finalReward.level = finalRewardDic.GetInt("level");
            finalReward.luck = finalRewardDic.GetInt("luck");
            finalReward.rate = finalRewardDic.GetInt("rate");
            finalReward.searchQuestRewardRarityId = finalRewardDic.GetInt("searchQuestRewardRarityId");
            finalReward.userCardSequenceId = finalRewardDic.GetInt("userCardSequenceId");
            // isNewCard is the only boolean in the final reward.
            finalReward.isNewCard = finalRewardDic.GetBool("isNewCard");
            searchQuestDtos.finalRewardDto = finalReward;
        }
        else
        {
            Debug.LogError("Not finalReward!!");
        }
        var userParameterDic = dic.GetDictionary("userParameter") as Dictionary<string, object>;

        if (userParameterDic != null)
        {
            var userParameter = new UserParameterDto();
            userParameter.id = userParameterDic.GetInt("id");
            userParameter.userId = userParameterDic.GetInt("userId");
            userParameter.exp = userParameterDic.GetInt("exp");
            userParameter.gameMoney = userParameterDic.GetInt("gameMoney");
            userParameter.gachaPoint =userParameterDic.GetInt("gachaPoint");
            userParameter.questActionPoint = userParameterDic.GetInt("questActionPoint");
            userParameter.searchActionPoint = userParameterDic.GetInt("searchActionPoint");
            userParameter.questActionPointRecoveryStartDatetime = userParameterDic.GetInt("questActionPointRecoveryStartDatetime");
            userParameter.searchActionPointRecoveryStartDatetime = userParameterDic.GetInt("searchActionPointRecoveryStartDatetime");
            userParameter.lastLoginDatetime = userParameterDic.GetInt("lastLoginDatetime");
            searchQuestDtos.userParameterDto = userParameter;
        }
        else
        {
            Debug.LogError("Not userParameter!!");

        }

        // Stored before returning so the result is also reachable through appData. The raw
        // dictionary keeps fields that these DTOs do not map.
        SystemManager.Instance.appData.SetSearchQuestResult(dic);
        SystemManager.Instance.appData.SetSearchQuestDtos(searchQuestDtos);
        return searchQuestDtos;
    }

    private void SetValueFromDic(Dictionary<string, object> dic, string parseName)
    {
        if (dic[parseName] != null)
        {

        }
    }
}
