/*
 * Keeps Live2D objects horizontally aligned with the grid's children. Each frame, the world x of
 * child i is copied into the offset of Live2D object i, and that object's y offset is kept. The
 * child list is refreshed on Awake, on OnEnable, and whenever the wrap-content binding inserts
 * items.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialDialogInfoViewHelper : MonoBehaviour
{
	[SerializeField]
	private UIGrid _grid;

	[SerializeField]
	private UICenterOnChild _centerOnChild;

	[SerializeField]
	private NguiWrapContentItemsSourceBinding _wrapContentItemsSourceBinding;

	private List<Transform> _childTransformList = new List<Transform>();

	private void Awake()
	{
		if (_grid)
		{
			_childTransformList = _grid.GetChildList();
		}
		if (_wrapContentItemsSourceBinding)
		{
			_wrapContentItemsSourceBinding.OnInsert += OnItemInsert;
		}
	}

	private void OnEnable()
	{
		if (_grid)
		{
			_childTransformList = _grid.GetChildList();
		}
	}

	private void Update()
	{
		int live2dObjectCount = SingletonMonoBehaviour<Live2DManager>.Instance.GetLive2dObjectCount();
		// The loop is skipped entirely when there are more Live2D objects than grid children, so
		// no index runs past the list.
		if (live2dObjectCount <= _childTransformList.Count)
		{
			for (int i = 0; i < live2dObjectCount; i++)
			{
				ObjectLive2DJob objectLive2DJob = SingletonMonoBehaviour<Live2DManager>.Instance.GetLive2dObject(i) as ObjectLive2DJob;
				Vector2 offsetPosition = objectLive2DJob.GetOffsetPosition();
				objectLive2DJob.SetOffsetPosition(new Vector2(_childTransformList[i].transform.position.x, offsetPosition.y));
			}
		}
	}

	public void OnItemInsert()
	{
		_childTransformList = _grid.GetChildList();
	}
}
