using System;

/// <summary>
/// Shows the arrow and ends at once; the arrow goes when the step leaves.
/// </summary>
public class TutorialArrowIconEvent : ITutorialEvent
{
	private TutorialArrowIcon arrowIcon;

	private TutorialIconBase.InputData inputData;

	public TutorialArrowIconEvent(TutorialArrowIcon arrowIcon, TutorialIconBase.InputData inputData)
	{
		this.arrowIcon = arrowIcon;
		this.inputData = inputData;
	}

	public override void OnEnter(Action onEnd)
	{
		arrowIcon.Show(inputData);
		EventEnd();
		onEnd();
	}

	public override void OnExit()
	{
		arrowIcon.Hide();
	}
}
