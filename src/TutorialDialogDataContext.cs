/*
 * Binding context for the tutorial image dialog. It exposes the close-button label, a list count
 * and two black-view flags as EZData properties, and each public value reads or writes its backing
 * Property. Init must run first: it stores the parent view model and the end callback, then builds
 * a TutorialDialogImageUi from the parent's list. Clicks ask the parent's TutorialDialogScroller
 * to move one page and pass the returned TutorialDialogType to MoveState. MoveState sets the label
 * and arrows or, on CLOSE, destroys the dialog and reports its tutorial type.
 */
using EZData;
using System;

public class TutorialDialogDataContext : Context
{
	/// <summary>
	/// Invoked on CLOSE with the parent's tutorialType; it may be null, in which case nothing is
	/// reported.
	/// </summary>
	private Action<int> onEnd;

	private readonly Property<int> _privateMainListCountLabelProperty = new Property<int>();

	private readonly Property<bool> _privateIsBlackViewProperty = new Property<bool>();

	private readonly Property<bool> _privateIsBlackPanelViewProperty = new Property<bool>();

	private readonly Property<string> _privateCloseButtonLabelProperty = new Property<string>();

	public TutorialDialogViewModel Parent
	{
		get;
		set;
	}

	public TutorialDialogImageUi HeaderUi
	{
		get;
		set;
	}

	public bool IsBlackView
	{
		get
		{
			return IsBlackViewProperty.GetValue();
		}
		set
		{
			IsBlackViewProperty.SetValue(value);
		}
	}

	public bool IsBlackPanelView
	{
		get
		{
			return IsBlackPanelViewProperty.GetValue();
		}
		set
		{
			IsBlackPanelViewProperty.SetValue(value);
		}
	}

	public int MainListCountLabel
	{
		get
		{
			return MainListCountLabelProperty.GetValue();
		}
		set
		{
			MainListCountLabelProperty.SetValue(value);
		}
	}

	public string CloseButtonLabel
	{
		get
		{
			return CloseButtonLabelProperty.GetValue();
		}
		set
		{
			CloseButtonLabelProperty.SetValue(value);
		}
	}

	public Property<int> MainListCountLabelProperty
	{
		get
		{
			return _privateMainListCountLabelProperty;
		}
	}

	public Property<bool> IsBlackViewProperty
	{
		get
		{
			return _privateIsBlackViewProperty;
		}
	}

	public Property<bool> IsBlackPanelViewProperty
	{
		get
		{
			return _privateIsBlackPanelViewProperty;
		}
	}

	public Property<string> CloseButtonLabelProperty
	{
		get
		{
			return _privateCloseButtonLabelProperty;
		}
	}

	public void Init(TutorialDialogViewModel parent, Action<int> tOnEnd)
	{
		onEnd = tOnEnd;
		Parent = parent;
		HeaderUi = new TutorialDialogImageUi();
		HeaderUi.SetProperties(Parent.list);
	}

	public void OnClick()
	{
		// A plain click advances like the right arrow, so on the last page it yields CLOSE and
		// ends the dialog.
		MoveState(Parent.wrapContent.GetComponent<TutorialDialogScroller>().MoveRight());
	}

	public void OnClickRightArrow()
	{
		UnityEngine.Debug.LogWarning("OnClickRightArrow");
		MoveState(Parent.wrapContent.GetComponent<TutorialDialogScroller>().MoveRight());
	}

	public void OnClickLeftArrow()
	{
		UnityEngine.Debug.LogWarning("OnClickLeftArrow");
		MoveState(Parent.wrapContent.GetComponent<TutorialDialogScroller>().MoveLeft());
	}

	public void MoveState(TutorialDialogType type)
	{
		// NONE and any other value match no case and change nothing.
		switch (type)
		{
		case TutorialDialogType.LEFTEND:
			CloseButtonLabel = "次へ";
			Parent.leftArrow.enabled = false;
			Parent.rightArrow.enabled = true;
			break;
		case TutorialDialogType.NEUTRAL:
			CloseButtonLabel = "次へ";
			Parent.leftArrow.enabled = true;
			Parent.rightArrow.enabled = true;
			break;
		case TutorialDialogType.RIGHTEND:
			CloseButtonLabel = "閉じる";
			// A single page is both the first and the last, so both arrows are disabled.
			if (Parent.list.Count == 1)
			{
				Parent.rightArrow.enabled = false;
				Parent.leftArrow.enabled = false;
			}
			else
			{
				Parent.rightArrow.enabled = false;
				Parent.leftArrow.enabled = true;
			}
			break;
		case TutorialDialogType.CLOSE:
			// Unity defers the destroy to the end of the frame, so Parent.tutorialType can still
			// be read for the callback below.
			UnityEngine.Object.Destroy(Parent.gameObject);
			if (onEnd != null)
			{
				onEnd(Parent.tutorialType);
			}
			break;
		}
	}
}
