/*
 * Creates tutorial event objects and hands each one the shared scene pieces it needs. The
 * constructor captures those pieces once: the input manager, the character object, the finger and
 * arrow icons, the swap object manager, the alpha overlay and the message manager. Callers then
 * supply only per-event data such as text, input targets, actions or transforms resolved through a
 * Func.
 */
using System;
using UnityEngine;

public class TutorialEventFactory
{
	private TutorialInputManager inputMgr;

	private TutorialRenya ranya;

	private TutorialFingerIcon fingerIcon;

	private TutorialArrowIcon arrowIcon;

	private TutorialSwapObjectManager swapObjectManager;

	private TutorialAlphaObject alphaObject;

	private TutorialMessageManager msgManager;

	public TutorialEventFactory(TutorialInputManager inputMgr, TutorialRenya ranya, TutorialFingerIcon fingerIcon, TutorialArrowIcon arrowIcon, TutorialSwapObjectManager swapObjectManager, TutorialAlphaObject alphaObject, TutorialMessageManager inMsgManager)
	{
		this.inputMgr = inputMgr;
		this.ranya = ranya;
		this.fingerIcon = fingerIcon;
		this.arrowIcon = arrowIcon;
		this.swapObjectManager = swapObjectManager;
		this.alphaObject = alphaObject;
		msgManager = inMsgManager;
	}

	/// <summary>
	/// Same as the overload below with isSkipAnimation set to false.
	/// </summary>
	public RenyaEvent CreateRenyaEvent(string text, RanyaShowType type, TutorialCharacterInfo charInfo = null)
	{
		return new RenyaEvent(inputMgr, msgManager, ranya, text, type, false, charInfo);
	}

	public RenyaEvent CreateRenyaEvent(string text, RanyaShowType type, bool isSkipAnimation, TutorialCharacterInfo charInfo = null)
	{
		return new RenyaEvent(inputMgr, msgManager, ranya, text, type, isSkipAnimation, charInfo);
	}

	/// <summary>
	/// The button is passed as a Func rather than as a button, which leaves resolving it to the
	/// event.
	/// </summary>
	public TutorialTapEvent CreateTapEvent(TutorialInputManager.InputData inputData, Func<UIButton> getBtn)
	{
		return new TutorialTapEvent(inputMgr, inputData, getBtn);
	}

	public EventGroup CreateEventGroup()
	{
		return new EventGroup();
	}

	/// <summary>
	/// The defaults are moveX 0 and isDelte true; the constructor takes isDelte before moveX, the
	/// reverse of this method's order.
	/// </summary>
	public TutorialFingerIconEvent CreateFingerIconEvent(TutorialIconBase.InputData inputData, int moveX = 0, bool isDelte = true)
	{
		return new TutorialFingerIconEvent(fingerIcon, inputData, isDelte, moveX);
	}

	public TutorialFingerDeleteEvent CreateFingerDeleteEvent()
	{
		return new TutorialFingerDeleteEvent(fingerIcon);
	}

	public TutorialArrowIconEvent CreateArrowIconEvent(TutorialIconBase.InputData inputData)
	{
		return new TutorialArrowIconEvent(arrowIcon, inputData);
	}

	public TutorialActionEvent CreateActionEvent(Action action)
	{
		return new TutorialActionEvent(action);
	}

	/// <summary>
	/// endAction is passed by ref, so the constructor can write a delegate into the caller's own
	/// variable.
	/// </summary>
	public TutorialActionWaitEvent CreateActionWaitEvent(Action action, ref Action endAction, bool tBlock = true)
	{
		return new TutorialActionWaitEvent(inputMgr, action, ref endAction, tBlock);
	}

	public TutorialActionWaitEvent CreateActionWaitEvent(ref Action endAction, bool tBlock = true)
	{
		return new TutorialActionWaitEvent(inputMgr, ref endAction, tBlock);
	}

	public TutorialSwapEvent CreateSwapEvent(Func<Transform> target, bool isDelete = true)
	{
		return new TutorialSwapEvent(swapObjectManager, target, isDelete);
	}

	public TutorialSwapDeleteEvent CreateSwapDeleteEvent()
	{
		return new TutorialSwapDeleteEvent(swapObjectManager);
	}

	/// <summary>
	/// The declared return type is TutorialSwapEvent while a TutorialMoveEvent is built, so callers
	/// see the move event through its base type.
	/// </summary>
	public TutorialSwapEvent CreateMoveEvent(Func<Transform> target, bool isDelete = true)
	{
		return new TutorialMoveEvent(swapObjectManager, target, isDelete);
	}

	public TutorialAlpahEvent CreateAlphaEvent(bool isLight = false, bool isDelete = true)
	{
		return new TutorialAlpahEvent(alphaObject, isLight, isDelete);
	}
}
