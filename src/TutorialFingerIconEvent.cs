using System;

/// <summary>
/// Shows the finger and ends at once; with isDelte the finger goes when the step leaves, otherwise
/// it stays until a TutorialFingerDeleteEvent.
/// </summary>
public class TutorialFingerIconEvent : ITutorialEvent
{
	private TutorialFingerIcon fingerIcon;

	private TutorialIconBase.InputData inputData;

	private bool isDelte;

	private int moveX;

	public TutorialFingerIconEvent(TutorialFingerIcon fingerIcon, TutorialIconBase.InputData inputData, bool isDelte, int moveX)
	{
		this.fingerIcon = fingerIcon;
		this.inputData = inputData;
		this.isDelte = isDelte;
		this.moveX = moveX;
	}

	public override void OnEnter(Action onEnd)
	{
		fingerIcon.Show(inputData, moveX);
		EventEnd();
		onEnd();
	}

	public override void OnExit()
	{
		if (isDelte)
		{
			fingerIcon.Hide();
		}
	}
}
