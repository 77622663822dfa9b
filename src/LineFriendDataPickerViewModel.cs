/*
 * Connects the pooled friend scroll list to its items and to the present screen.
 */
using UnityEngine;

public class LineFriendDataPickerViewModel : ObjectPoolingScroll.OpsAbstractDataPickerViewModel<LineFriendItemData>
{
    /// <summary>
    /// UIをgetしたい
    /// </summary>
    public FriendLinePresentViewModel presentViewModel;

    /// <summary>
    /// UiのMonoBehaviourを継承したクラスのAwakeで行う
    /// </summary>
    override public ObjectPoolingScroll.OpsAbstractDataPickerUi<LineFriendItemData> InstantiateContext()
    {
        return new LineFriendDataPickerUi();
    }
    /// <summary>
    /// setup先でテーブルのcount分promptを所持しているため、refreshで参照するデータはこのメソッドで更新しよう
    /// </summary>
    override public void RefreshProp( int index )
    {
        // Copies the ordered entry into the prop at the same index, so both lists must have an
        // element at that index.
        OrderedDataList[ index ].GetDeepCopy( PropList[ index ] );
    }

    override public void ReachedToLastData()
    {
        Debug.Log( "REACH TO LAST DATA" );
        // The end-of-list notice is passed to presentViewModel only while the parent object is
        // active, so a hidden list does not trigger it.
        if ( transform.parent.gameObject.activeSelf )
        {
            presentViewModel.ReachedToLastData();
        }
    }
}
