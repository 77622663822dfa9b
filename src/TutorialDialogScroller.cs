/*
 * Page-by-page navigation over the UIGrid on the same object. MoveLeft and MoveRight find the
 * centered child in the cached list, center its neighbour through UICenterOnChild, and return a
 * TutorialDialogType that the data context turns into arrow and label state. When centering
 * settles, OnCenter reads the page index from the centered object's name and reports the state to
 * the view model's context. A ScrollPageLightViewHelper, when assigned, shows the current page by
 * lighting it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialDialogScroller : MonoBehaviour
{
	[SerializeField]
	private ScrollPageLightViewHelper _scrollPageLightViewHelper;

	private UIGrid _grid;

	private UICenterOnChild _centerOnChild;

	private NguiWrapContentItemsSourceBinding _wrapContentItemsSourceBinding;

	/// <summary>
	/// Set by int.TryParse from the centered child's name; it becomes 0 when the name is not an
	/// integer.
	/// </summary>
	private int _currentNo;

	private List<Transform> _childTransformList = new List<Transform>();

	public TutorialDialogViewModel tutorialDialogViewModel;

	private void Awake()
	{
		_grid = GetComponent<UIGrid>();
		_centerOnChild = GetComponent<UICenterOnChild>();
		_wrapContentItemsSourceBinding = GetComponent<NguiWrapContentItemsSourceBinding>();
		if (_wrapContentItemsSourceBinding)
		{
			_wrapContentItemsSourceBinding.OnInsert += OnItemInsert;
		}
		if (_centerOnChild)
		{
			_centerOnChild.onCenter += OnCenter;
		}
	}

	private void OnEnable()
	{
		if (_grid)
		{
			_childTransformList = _grid.GetChildList();
		}
		CreatePageLight();
	}

	public TutorialDialogType MoveLeft()
	{
		if (!_grid)
		{
			return TutorialDialogType.NONE;
		}
		if (!_centerOnChild)
		{
			return TutorialDialogType.NONE;
		}
		if (!_centerOnChild.centeredObject)
		{
			return TutorialDialogType.NONE;
		}
		Transform centered = _centerOnChild.centeredObject.transform;
		// Linear search for the centered child; if that child is not in the cached list, NONE is
		// returned and nothing moves.
		for (int i = 0; i < _childTransformList.Count; i++)
		{
			if (_childTransformList[i] != centered)
			{
				continue;
			}
			if (i == 0)
			{
				return TutorialDialogType.NONE;
			}
			ChangeCenterItem(i - 1);
			// For example, moving from index 1 to 0 returns LEFTEND, while moving from 3 to 2
			// returns NEUTRAL.
			if (i - 1 == 0)
			{
				return TutorialDialogType.LEFTEND;
			}
			return TutorialDialogType.NEUTRAL;
		}
		return TutorialDialogType.NONE;
	}

	public TutorialDialogType MoveRight()
	{
		if (!_grid)
		{
			return TutorialDialogType.NONE;
		}
		if (!_centerOnChild)
		{
			return TutorialDialogType.NONE;
		}
		if (!_centerOnChild.centeredObject)
		{
			return TutorialDialogType.NONE;
		}
		Transform centered = _centerOnChild.centeredObject.transform;
		for (int i = 0; i < _childTransformList.Count; i++)
		{
			if (_childTransformList[i] != centered)
			{
				continue;
			}
			// On the last page, a right move does not scroll but returns CLOSE, which the context
			// handles by destroying the dialog.
			if (i == _childTransformList.Count - 1)
			{
				return TutorialDialogType.CLOSE;
			}
			ChangeCenterItem(i + 1);
			// With 4 children, moving from 2 to 3 returns RIGHTEND, while moving from 0 to 1
			// returns NEUTRAL.
			if (_childTransformList.Count - 1 == i + 1)
			{
				return TutorialDialogType.RIGHTEND;
			}
			return TutorialDialogType.NEUTRAL;
		}
		return TutorialDialogType.NONE;
	}

	public void ChangeCenterItem(int i)
	{
		_centerOnChild.CenterOn(_childTransformList[i]);
		if (_scrollPageLightViewHelper)
		{
			_scrollPageLightViewHelper.ActivateLight(i);
		}
	}

	public void OnItemInsert()
	{
		_childTransformList = _grid.GetChildList();
		CreatePageLight();
	}

	public void OnCenter(GameObject centeredObj)
	{
		if (centeredObj != null)
		{
			// The state chosen below depends on the centered child being named by its zero-based
			// index.
			int.TryParse(centeredObj.name, out _currentNo);
			if (_scrollPageLightViewHelper)
			{
				_scrollPageLightViewHelper.ActivateLight(_currentNo);
				// State is reported only when a page-light helper is assigned. With 3 children,
				// index 0 gives LEFTEND, 2 gives RIGHTEND and 1 gives NEUTRAL; a lone child counts
				// as RIGHTEND.
				if (_currentNo == 0 && _childTransformList.Count == 1)
				{
					tutorialDialogViewModel.context.MoveState(TutorialDialogType.RIGHTEND);
				}
				else if (_currentNo == 0 && _childTransformList.Count > 1)
				{
					tutorialDialogViewModel.context.MoveState(TutorialDialogType.LEFTEND);
				}
				else if (_currentNo == _childTransformList.Count - 1)
				{
					tutorialDialogViewModel.context.MoveState(TutorialDialogType.RIGHTEND);
				}
				else
				{
					tutorialDialogViewModel.context.MoveState(TutorialDialogType.NEUTRAL);
				}
			}
		}
	}

	private void CreatePageLight()
	{
		if (_scrollPageLightViewHelper)
		{
			// The light count follows the cached child list, so the list must be refreshed before
			// this runs.
			_scrollPageLightViewHelper.CreatePageLight(_childTransformList.Count);
			_scrollPageLightViewHelper.ActivateLight(_currentNo);
		}
		foreach (Transform child in base.gameObject.transform)
		{
			child.gameObject.SetActive(true);
		}
	}
}
