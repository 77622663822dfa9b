/// <summary>
/// Gives the pooled-scroll picker base a new, empty GroupMemberSelectData each time it asks.
/// </summary>
public class GroupMemberSelectDataPickerUi : ObjectPoolingScroll.OpsAbstractDataPickerUi<GroupMemberSelectData>
{
    override protected GroupMemberSelectData InstantiateCollectionTarget()
    {
        return new GroupMemberSelectData();
    }
}
