using System;
using UnityEngine;

/// <summary>
/// Like TutorialSwapEvent, but the target itself comes above the dimming, so it can still be used.
/// </summary>
public class TutorialMoveEvent : TutorialSwapEvent
{
	public TutorialMoveEvent(TutorialSwapObjectManager swapObjectManager, Func<Transform> target, bool isDelete)
		: base(swapObjectManager, target, isDelete)
	{
	}

	public override void OnEnter(Action onEnd)
	{
		swapObjectManager.Move(target());
		EventEnd();
		onEnd();
	}
}
