using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the tutorial's progress and runs a tutorial's steps one after another.
/// </summary>
public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
	public int tutorialProgressId;

	private Queue<ITutorialEvent> eventQueue = new Queue<ITutorialEvent>();

	private ITutorialEvent currentEvent;

	private Action onAllEnd;

	/// <summary>
	/// Each step starts when the one before has ended and left; onEnd runs after the last.
	/// </summary>
	public void StartEvent(List<ITutorialEvent> events, Action onEnd)
	{
		eventQueue = new Queue<ITutorialEvent>(events);
		onAllEnd = onEnd;
		NextEvent();
	}

	private void NextEvent()
	{
		if (currentEvent != null)
		{
			currentEvent.OnExit();
			currentEvent = null;
		}
		if (eventQueue.Count == 0)
		{
			Action action = onAllEnd;
			onAllEnd = null;
			if (action != null)
			{
				action();
			}
			return;
		}
		currentEvent = eventQueue.Dequeue();
		currentEvent.OnEnter(NextEvent);
	}
}
