using System.Collections;
using System.Collections.Generic;
using EZData;

/// <summary>
/// The LINE friends who play the game, loaded a page at a time as the list reaches its end, to
/// choose up to selectLimit of them. Each choice is numbered in order.
/// </summary>
public class FriendLinePresentViewModel : MonoBehaviourContext
{
    public LineFriendDataPicker picker;
    public int selectLimit = 5;

    private int mSelectedNum;
    private bool mHasNext = true;

    void Start()
    {
        RequestFriendList();
    }

    public void ReachedToLastData()
    {
        RequestFriendList();
    }

    private void RequestFriendList()
    {
        if (!mHasNext)
        {
            return;
        }
        var request = new GetLinePlayableFriendListRequest(picker.DataList.Count);
        request.OnResult = OnFriendListFinished;
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
    }

    public void OnFriendListFinished(Dictionary<string, object> tDic)
    {
        var tList = new List<LineFriendItemData>();
        foreach (IDictionary d in tDic.GetDictionaryList("friendList"))
        {
            var data = new LineFriendItemData();
            data.Initialize(d, this);
            tList.Add(data);
        }
        // Known before the rows come in, as the list may report its end at once.
        mHasNext = picker.DataList.Count + tList.Count < tDic.GetInt("totalCount");
        picker.RegisterData(tList);
        // A page that comes in at the limit is black as the rest.
        if (mSelectedNum >= selectLimit)
        {
            picker.SetupAllBlack();
            picker.Cycler.RefreshAll();
        }
    }

    /// <summary>
    /// tProp is the row's copy; the choice is kept on the picker's data.
    /// </summary>
    public void OnFriendClicked(LineFriendItemData tProp)
    {
        var tData = picker.DataList.Find(d => d.UserKey == tProp.UserKey);
        if (tData.IsSelected)
        {
            tData.IsSelected = false;
            picker.ReflectDeleteNumber(tData.SelectCount);
            tData.SelectCount = 0;
            mSelectedNum--;
            picker.CancelAllBlack();
        }
        else
        {
            if (tData.VisibleBlack)
            {
                return;
            }
            mSelectedNum++;
            tData.IsSelected = true;
            tData.SelectCount = mSelectedNum;
            tData.VisibleBlack = true;
            tData.UpdateCheckBoxSprite();
            if (mSelectedNum >= selectLimit)
            {
                picker.SetupAllBlack();
            }
        }
        picker.Cycler.RefreshAll();
    }
}
