/*
 * Shows a UISprite at alpha 0.3921 when isLight is true and 0.6078 otherwise; Hide deactivates the
 * object.
 */
using UnityEngine;

public class TutorialAlphaObject : MonoBehaviour
{
	public void Show(bool isLight)
	{
		if (isLight)
		{
			GetComponent<UISprite>().alpha = 0.3921f;
		}
		else
		{
			GetComponent<UISprite>().alpha = 0.6078f;
		}
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}
}
