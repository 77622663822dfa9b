/*
 * Runs one tutorial step that shows the guide character and a message while input is blocked.
 * OnEnter stores the end callback and routes taps to OnTap, and OnExit hides both and lifts the
 * block. OnEnter must therefore run before any tap reaches OnTap.
 */
using System;

/// <summary>
/// The guide's message. A tap first shows the rest of a message still appearing, then ends the step.
/// </summary>
public class RenyaEvent : ITutorialEvent
{
	private TutorialInputManager inputMgr;

	private TutorialMessageManager msgManager;

	private TutorialRenya ranya;

	private string text;

	private RanyaShowType type;

	private bool isSkipAnimation;

	private TutorialCharacterInfo charInfo;

	private Action onEnd;

	public RenyaEvent(TutorialInputManager inputMgr, TutorialMessageManager msgManager, TutorialRenya ranya, string text, RanyaShowType type, bool isSkipAnimation, TutorialCharacterInfo charInfo)
	{
		this.inputMgr = inputMgr;
		this.msgManager = msgManager;
		this.ranya = ranya;
		this.text = text;
		this.type = type;
		this.isSkipAnimation = isSkipAnimation;
		this.charInfo = charInfo;
	}

	public override void OnEnter(Action onEnd)
	{
		this.onEnd = onEnd;
		inputMgr.SetBlock(true);
		inputMgr.SetTapAction(OnTap);
		ranya.Show(type, isSkipAnimation, charInfo);
		msgManager.Show(text, isSkipAnimation);
	}

	private void OnTap()
	{
		if (!msgManager.IsShowEnd())
		{
			msgManager.ShowAll();
			return;
		}
		// Clearing the tap handler first stops a later tap from ending the step twice; EventEnd
		// then runs before the stored callback.
		inputMgr.SetTapAction(null);
		EventEnd();
		onEnd();
	}

	public override void OnExit()
	{
		msgManager.Hide();
		ranya.Hide();
		inputMgr.SetBlock(false);
	}
}
