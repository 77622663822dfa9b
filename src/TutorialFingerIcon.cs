using UnityEngine;

/// <summary>
/// The finger icon. Given a moveX it slides that far over and over, showing a drag.
/// </summary>
public class TutorialFingerIcon : TutorialIconBase
{
	private const float MOVE_TIME = 1f;

	public void Show(InputData inputData, int moveX)
	{
		TweenPosition tweenPosition = GetComponent<TweenPosition>();
		if (tweenPosition != null)
		{
			tweenPosition.enabled = false;
		}
		Show(inputData);
		if (moveX != 0)
		{
			tweenPosition = TweenPosition.Begin(base.gameObject, MOVE_TIME, inputData.position + new Vector3(moveX, 0f, 0f));
			tweenPosition.style = UITweener.Style.Loop;
		}
	}
}
