/*
 * A tutorial step that hides the given finger icon, then calls EventEnd and onEnd at once; OnExit
 * does nothing.
 */
using System;

public class TutorialFingerDeleteEvent : ITutorialEvent
{
	private TutorialFingerIcon fingerIcon;

	public TutorialFingerDeleteEvent(TutorialFingerIcon fingerIcon)
	{
		this.fingerIcon = fingerIcon;
	}

	public override void OnEnter(Action onEnd)
	{
		fingerIcon.Hide();
		EventEnd();
		onEnd();
	}

	public override void OnExit()
	{
	}
}
