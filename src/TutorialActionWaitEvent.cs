using System;

/// <summary>
/// Runs the game's action, then waits until the game calls the endAction this step handed out,
/// with the screen blocked if tBlock. A call before the step starts ends it as soon as it starts.
/// </summary>
public class TutorialActionWaitEvent : ITutorialEvent
{
	private TutorialInputManager inputMgr;

	private Action action;

	private bool isBlock;

	private Action onEnd;

	public TutorialActionWaitEvent(TutorialInputManager inputMgr, Action action, ref Action endAction, bool tBlock)
		: this(inputMgr, ref endAction, tBlock)
	{
		this.action = action;
	}

	public TutorialActionWaitEvent(TutorialInputManager inputMgr, ref Action endAction, bool tBlock)
	{
		this.inputMgr = inputMgr;
		isBlock = tBlock;
		endAction = OnEndAction;
	}

	public override void OnEnter(Action onEnd)
	{
		this.onEnd = onEnd;
		if (IsEndcalld())
		{
			onEnd();
			return;
		}
		if (isBlock)
		{
			inputMgr.SetBlock(true);
			inputMgr.SetTapAction(null);
		}
		if (action != null)
		{
			action();
		}
	}

	private void OnEndAction()
	{
		if (IsEndcalld())
		{
			return;
		}
		EventEnd();
		if (onEnd != null)
		{
			onEnd();
		}
	}

	public override void OnExit()
	{
		if (isBlock)
		{
			inputMgr.SetBlock(false);
		}
	}
}
