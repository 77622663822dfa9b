/*
 * Base for tutorial steps: subclasses implement OnEnter, which is given an end callback, and
 * OnExit, while EventEnd records that the end was reached.
 */
using System;

public abstract class ITutorialEvent
{
	private bool isEndcalld;

	public bool IsEndcalld()
	{
		return isEndcalld;
	}

	public virtual void EventEnd()
	{
		isEndcalld = true;
	}

	public virtual bool IsEndEvent()
	{
		return true;
	}

	public abstract void OnEnter(Action onEnd);

	public abstract void OnExit();
}
