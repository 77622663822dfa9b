/*
 * Forwards each demo action to every animator in the inspector list, in list order: play in, play
 * out, force in, force out, or a custom animation chosen by name. The methods only loop and
 * delegate, so an empty list makes each of them do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Tonic.GUIAnimation;


public class TonicGUIAnimatorDemoManager : MonoBehaviour
{
	#region inspector

	[SerializeField]
	private List<TonicGUIAnimatorNGUI>	_animatorList		= new List<TonicGUIAnimatorNGUI>();

	#endregion

	#region public methods

	public void PlayInAnimation()
	{
		foreach(TonicGUIAnimatorNGUI animator in _animatorList)
		{
			animator.PlayInAnimation();
		}
	}

	public void ForceIn()
	{
		foreach(TonicGUIAnimatorNGUI animator in _animatorList)
		{
			animator.ForceIn();
		}
	}

	public void PlayOutAnimation()
	{
		foreach(TonicGUIAnimatorNGUI animator in _animatorList)
		{
			animator.PlayOutAnimation();
		}
	}

	public void ForceOut()
	{
		foreach(TonicGUIAnimatorNGUI animator in _animatorList)
		{
			animator.ForceOut();
		}
	}

	public void PlayCustomAnimation()
	{
		foreach(TonicGUIAnimatorNGUI animator in _animatorList)
		{
			// Passes the name CUSTOM_01 to each animator; the second variant passes CUSTOM_02 and
			// first writes a debug log line.
			animator.PlayCustomAnimation("CUSTOM_01");
		}
	}

	public void PlayCustomAnimation2()
	{
		Debug.Log("PlayCustomAnimation2");
		foreach(TonicGUIAnimatorNGUI animator in _animatorList)
		{
			animator.PlayCustomAnimation("CUSTOM_02");
		}
	}

	#endregion
}
