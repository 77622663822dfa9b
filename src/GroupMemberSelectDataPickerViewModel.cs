/// <summary>
/// Links GroupMemberSelectData lists to a pooled-scroll picker and its UI.
/// </summary>
public class GroupMemberSelectDataPickerViewModel : ObjectPoolingScroll.OpsAbstractDataPickerViewModel<GroupMemberSelectData>
{
    override public ObjectPoolingScroll.OpsAbstractDataPickerUi<GroupMemberSelectData> InstantiateContext()
    {
        return new GroupMemberSelectDataPickerUi();
    }

    override public void RefreshProp(int index)
    {
        // One index serves both OrderedDataList and PropList, so both need an entry there.
        OrderedDataList[index].GetDeepCopy(PropList[index]);
    }
}
