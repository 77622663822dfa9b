/*
 * Holds the scroll list's friend entries and applies bulk state changes to them. Entries come in
 * through RegisterData as copies. The other methods then walk DataList to switch the black overlay
 * or shift the selection order numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineFriendDataPicker : ObjectPoolingScroll.OpsAbstractDataPicker<LineFriendItemData>
{
    /// <summary>
    /// Each entry is copied with GetDeepCopy into a newly created LineFriendItemData, so the picker
    /// works on its own instances rather than on the caller's objects.
    /// </summary>
    public void RegisterData( List<LineFriendItemData> tList )
    {
        var targetData = new List<LineFriendItemData>();
        foreach ( var data in tList )
        {
            var dataDeepCopy = new LineFriendItemData();
            data.GetDeepCopy( dataDeepCopy );
            targetData.Add( dataDeepCopy );
        }
        AddData( targetData );
    }

    /// <summary>
    /// 全てを非表示(黒枠)にする
    /// </summary>
    public void SetupAllBlack()
    {
        foreach ( var data in DataList )
        {
            data.VisibleBlack = true;
            data.UpdateCheckBoxSprite();
        }
    }

    /// <summary>
    /// 全ての選択可能でないものを非表示(黒枠)にする解除
    /// </summary>
    public void CancelAllBlack()
    {
        foreach ( var data in DataList )
        {
            // Selected entries and entries that cannot be sent a message keep their black overlay.
            if ( data.IsSelected || ! data.CanSendMessage )
            {
                continue;
            }
            data.VisibleBlack = false;
            data.UpdateCheckBoxSprite();

        }
    }

    /// <summary>
    /// 自身より大きいカウントの選択数をひとつ減らす
    /// </summary>
    public void ReflectDeleteNumber( int tDeleteNumber )
    {
        // Closes the gap left by a removed selection. For example, with selection numbers 1, 3 and
        // 4 after number 2 is removed, the result is 1, 2 and 3.
        foreach ( var data in DataList )
        {
            if ( data.SelectCount > tDeleteNumber )
            {
                data.SelectCount = data.SelectCount - 1;
            }
        }
    }
}
