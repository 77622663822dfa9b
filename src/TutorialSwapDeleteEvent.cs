/*
 * A tutorial step that calls Delete on the given swap object manager, then calls EventEnd and
 * onEnd at once; OnExit is empty.
 */
using System;

public class TutorialSwapDeleteEvent : ITutorialEvent
{
	private TutorialSwapObjectManager swapObjectManager;

	public TutorialSwapDeleteEvent(TutorialSwapObjectManager swapObjectManager)
	{
		this.swapObjectManager = swapObjectManager;
	}

	public override void OnEnter(Action onEnd)
	{
		swapObjectManager.Delete();
		EventEnd();
		onEnd();
	}

	public override void OnExit()
	{
	}
}
