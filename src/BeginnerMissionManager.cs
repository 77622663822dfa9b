using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The beginner missions: some functions stay locked until the beginner mission that opens them is
/// cleared. What the server reports unlocked is kept here.
/// </summary>
public class BeginnerMissionManager : SingletonMonoBehaviour<BeginnerMissionManager>
{
    // The server's function ids.
    public enum ELockFunction
    {
        PartyBattle = 1,
    }

    private readonly List<int> _unlockedFunctionIdList = new List<int>();

    public void SetUnlockedFunctionIdList(IList idList)
    {
        _unlockedFunctionIdList.Clear();
        if (idList == null)
        {
            return;
        }
        foreach (object id in idList)
        {
            _unlockedFunctionIdList.Add(System.Convert.ToInt32(id));
        }
    }

    public bool IsUnlockedFunction(ELockFunction function)
    {
        return _unlockedFunctionIdList.Contains((int)function);
    }
}
