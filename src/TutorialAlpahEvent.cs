using System;

/// <summary>
/// Dims the screen and ends at once; with isDelete the dimming goes when the step leaves.
/// </summary>
public class TutorialAlpahEvent : ITutorialEvent
{
	private TutorialAlphaObject alphaObject;

	private bool isLight;

	private bool isDelete;

	public TutorialAlpahEvent(TutorialAlphaObject alphaObject, bool isLight, bool isDelete)
	{
		this.alphaObject = alphaObject;
		this.isLight = isLight;
		this.isDelete = isDelete;
	}

	public override void OnEnter(Action onEnd)
	{
		alphaObject.Show(isLight);
		EventEnd();
		onEnd();
	}

	public override void OnExit()
	{
		if (isDelete)
		{
			alphaObject.Hide();
		}
	}
}
