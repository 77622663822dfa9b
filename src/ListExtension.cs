using System.Collections.Generic;

/// <summary>
/// Element-wise list helpers.
/// </summary>
public static class ListExtension
{
	/// <summary>
	/// Adds every element of list to otherList, in order.
	/// </summary>
	public static void CopyElementsToOtherList<T>(this List<T> list, List<T> otherList)
	{
		otherList.AddRange(list);
	}

	/// <summary>
	/// Removes from list every element that targetList holds.
	/// </summary>
	public static void RemoveTargetElements<T>(this List<T> list, List<T> targetList)
	{
		list.RemoveAll(targetList.Contains);
	}
}
