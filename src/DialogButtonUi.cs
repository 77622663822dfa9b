using System;
using UnityEngine;

/// <summary>
/// A button of a dialog made by DialogViewModel. A tap runs its action with this button, then
/// closes the dialog if the button is a closing one.
/// </summary>
public class DialogButtonUi : MonoBehaviour
{
	public int index;

	public bool isClose;

	public Action<DialogButtonUi> action;

	private void OnClick()
	{
		if (action != null)
		{
			action(this);
		}
		if (isClose)
		{
			Destroy(transform.parent.gameObject);
		}
	}
}
