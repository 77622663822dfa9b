using UnityEngine;

/// <summary>
/// The message window. Text appears one character at a time unless the animation is skipped.
/// </summary>
public class TutorialMessageManager : MonoBehaviour
{
	private const float CHAR_TIME = 0.05f;

	public UILabel messageLabel;

	private string message = string.Empty;

	private float timer;

	public void Show(string text, bool isSkipAnimation)
	{
		message = text;
		timer = 0f;
		messageLabel.text = isSkipAnimation ? message : string.Empty;
		base.gameObject.SetActive(true);
	}

	public bool IsShowEnd()
	{
		return messageLabel.text.Length == message.Length;
	}

	public void ShowAll()
	{
		messageLabel.text = message;
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (!IsShowEnd())
		{
			timer += Time.deltaTime;
			messageLabel.text = message.Substring(0, Mathf.Min(message.Length, (int)(timer / CHAR_TIME)));
		}
	}
}
