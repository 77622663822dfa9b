using System;
using System.Collections;
using EZData;

/// <summary>
/// The quest tab's top page. It takes the quest menu's data (MenuQuestRequest's reply): the server's
/// time for the header's clock, and the beginner missions' unlocked functions.
/// </summary>
public class MenuQuestTopViewModel : MonoBehaviourContext
{
    public void OnResult(IDictionary tDict)
    {
        MenuHeaderUi.Instance.ServerTimeSpan = UnixTime.FromUnixTime(tDict.GetDictionary("common").GetLong("currentDatetime")) - DateTime.Now;
        SingletonMonoBehaviour<BeginnerMissionManager>.Instance.SetUnlockedFunctionIdList(tDict.GetList("unlockedFunctionIdList"));
    }
}
