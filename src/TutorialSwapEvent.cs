using System;
using UnityEngine;

/// <summary>
/// Shows a copy of the target above the dimming and ends at once; with isDelete the layer is
/// cleared when the step leaves, otherwise it stays until a TutorialSwapDeleteEvent.
/// </summary>
public class TutorialSwapEvent : ITutorialEvent
{
	protected TutorialSwapObjectManager swapObjectManager;

	protected Func<Transform> target;

	private bool isDelete;

	public TutorialSwapEvent(TutorialSwapObjectManager swapObjectManager, Func<Transform> target, bool isDelete)
	{
		this.swapObjectManager = swapObjectManager;
		this.target = target;
		this.isDelete = isDelete;
	}

	public override void OnEnter(Action onEnd)
	{
		swapObjectManager.Swap(target());
		EventEnd();
		onEnd();
	}

	public override void OnExit()
	{
		if (isDelete)
		{
			swapObjectManager.Delete();
		}
	}
}
