using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The group-chat half of the missions tab: categories, each with its banner and missions.
/// </summary>
public partial class MissionTabViewModel
{
	/// <summary>
	/// Like SetLimitMissionList: a category's received missions lead its cleared ones, and it yields
	/// after every MAX_INSTANTIATE items. A reply without categories leaves the lists empty.
	/// </summary>
	private IEnumerator SetGroupChatMissionList(Dictionary<string, object> res, Action callback)
	{
		int instantiateCount = 0;

		_listMissionGroupChatData.Clear();
		_listMissionCategory.Clear();
		_listMissionBanner.Clear();

		List<object> categoryList = res.GetList("missionCategoryList") as List<object>;
		if (categoryList == null)
		{
			categoryList = new List<object>();
		}

		int clearCount = 0;

		for (int i = 0; i < categoryList.Count; ++i)
		{
			Dictionary<string, object> category = categoryList[i] as Dictionary<string, object>;
			MissionCategory categoryData = GetCategory(category);
			_listMissionCategory.Add(categoryData);

			Dictionary<string, object> banner = category.GetDictionary("missionBanner") as Dictionary<string, object>;
			if (banner != null)
			{
				_listMissionBanner.Add(GetBanner(banner, categoryData.Id));
			}

			List<object> notReceivedMissionList = category["notReceivedMissionList"] as List<object>;
			List<object> notClearedMissionList = category["notClearedMissionList"] as List<object>;

			for (int j = 0; j < notReceivedMissionList.Count; ++j)
			{
				_listMissionGroupChatData.Add(GetNotReceivedMissionList(notReceivedMissionList[j] as Dictionary<string, object>, categoryData.Id));
				++clearCount;

				instantiateCount++;
				if (instantiateCount >= MAX_INSTANTIATE)
				{
					instantiateCount = 0;
					yield return null;
				}
			}

			for (int j = 0; j < notClearedMissionList.Count; ++j)
			{
				_listMissionGroupChatData.Add(GetNotClearedMissionList(notClearedMissionList[j] as Dictionary<string, object>, categoryData.Id));

				instantiateCount++;
				if (instantiateCount >= MAX_INSTANTIATE)
				{
					instantiateCount = 0;
					yield return null;
				}
			}
		}

		_notReceiveGroupChatCount = clearCount;

		if (callback != null)
		{
			callback();
		}
	}
}
