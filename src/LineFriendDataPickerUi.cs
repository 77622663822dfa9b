/*
 * Provides new, empty LineFriendItemData objects for the pooled scroll list.
 */
using UnityEngine;

public class LineFriendDataPickerUi : ObjectPoolingScroll.OpsAbstractDataPickerUi<LineFriendItemData>
{
    override protected LineFriendItemData InstantiateCollectionTarget()
    {
        return new LineFriendItemData();
    }
}
