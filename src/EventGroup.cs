using System;
using System.Collections.Generic;

/// <summary>
/// Steps run together: all start at once, and the group ends when every one that counts for the end
/// (IsEndEvent) has ended. All of them leave with the group.
/// </summary>
public class EventGroup : ITutorialEvent
{
	private List<ITutorialEvent> events = new List<ITutorialEvent>();

	private Action onEnd;

	public void AddEvent(ITutorialEvent tutorialEvent)
	{
		events.Add(tutorialEvent);
	}

	public override void OnEnter(Action onEnd)
	{
		this.onEnd = onEnd;
		foreach (ITutorialEvent tutorialEvent in events)
		{
			tutorialEvent.OnEnter(CheckEnd);
		}
		CheckEnd();
	}

	private void CheckEnd()
	{
		if (IsEndcalld())
		{
			return;
		}
		foreach (ITutorialEvent tutorialEvent in events)
		{
			if (tutorialEvent.IsEndEvent() && !tutorialEvent.IsEndcalld())
			{
				return;
			}
		}
		EventEnd();
		onEnd();
	}

	public override void OnExit()
	{
		foreach (ITutorialEvent tutorialEvent in events)
		{
			tutorialEvent.OnExit();
		}
	}
}
