using System;

/// <summary>
/// Leaves only the tap area open and ends when the button there is tapped, after the button's own
/// action. The button is looked up on entry, as earlier steps may have made it.
/// </summary>
public class TutorialTapEvent : ITutorialEvent
{
	private TutorialInputManager inputMgr;

	private TutorialInputManager.InputData inputData;

	private Func<UIButton> getBtn;

	private Action onEnd;

	public TutorialTapEvent(TutorialInputManager inputMgr, TutorialInputManager.InputData inputData, Func<UIButton> getBtn)
	{
		this.inputMgr = inputMgr;
		this.inputData = inputData;
		this.getBtn = getBtn;
	}

	public override void OnEnter(Action onEnd)
	{
		this.onEnd = onEnd;
		inputMgr.SetBlock(true);
		inputMgr.SetTapAction(null);
		inputMgr.OpenTapArea(inputData);
		EventDelegate.Add(getBtn().onClick, OnTap, true);
	}

	private void OnTap()
	{
		EventEnd();
		onEnd();
	}

	public override void OnExit()
	{
		inputMgr.CloseTapArea();
		inputMgr.SetBlock(false);
	}
}
