using System;

/// <summary>
/// Runs the game's action and ends at once.
/// </summary>
public class TutorialActionEvent : ITutorialEvent
{
	private Action action;

	public TutorialActionEvent(Action action)
	{
		this.action = action;
	}

	public override void OnEnter(Action onEnd)
	{
		if (action != null)
		{
			action();
		}
		EventEnd();
		onEnd();
	}

	public override void OnExit()
	{
	}
}
