using System.Collections;
using EZData;

/// <summary>
/// The quest tab's top page. It takes the quest menu's data (MenuQuestRequest's reply) and hands
/// the beginner missions' unlocked functions to BeginnerMissionManager.
/// </summary>
public class MenuQuestTopViewModel : MonoBehaviourContext
{
    public void OnResult(IDictionary tDict)
    {
        SingletonMonoBehaviour<BeginnerMissionManager>.Instance.SetUnlockedFunctionIdList(tDict.GetList("unlockedFunctionIdList"));
    }
}
