using System.Collections.Generic;

/// <summary>
/// The friends of GroupMemberDialog's pooled list.
/// </summary>
public class GroupMemberSelectDataPicker : ObjectPoolingScroll.OpsAbstractDataPicker<GroupMemberSelectData>
{
    public void RegisterData(List<GroupMemberSelectData> tList)
    {
        // Copies, as LineFriendDataPicker keeps them.
        var targetData = new List<GroupMemberSelectData>();
        foreach (var data in tList)
        {
            var dataDeepCopy = new GroupMemberSelectData();
            data.GetDeepCopy(dataDeepCopy);
            targetData.Add(dataDeepCopy);
        }
        AddData(targetData);
    }
}
