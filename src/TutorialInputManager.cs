using System;
using UnityEngine;

/// <summary>
/// A full-screen collider in front of the UI: while it is active a tap lands on it instead of the
/// screen below, except inside the tap area, where the step's button is reached.
/// </summary>
public class TutorialInputManager : MonoBehaviour
{
	/// <summary>
	/// The part of the screen left open to taps.
	/// </summary>
	public class InputData
	{
		public Vector3 position;

		public int width;

		public int height;
	}

	public UIWidget tapArea;

	private Action onTap;

	public void SetBlock(bool isBlock)
	{
		base.gameObject.SetActive(isBlock);
	}

	/// <summary>
	/// What a tap on the blocked screen does; null ignores it.
	/// </summary>
	public void SetTapAction(Action action)
	{
		onTap = action;
	}

	public void OpenTapArea(InputData inputData)
	{
		tapArea.transform.localPosition = inputData.position;
		tapArea.width = inputData.width;
		tapArea.height = inputData.height;
		tapArea.gameObject.SetActive(true);
	}

	public void CloseTapArea()
	{
		tapArea.gameObject.SetActive(false);
	}

	private void OnClick()
	{
		if (onTap != null)
		{
			onTap();
		}
	}
}
