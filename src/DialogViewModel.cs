using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

/// <summary>
/// Opens the game's common dialogs as children of this object, and holds the list of the dialogs
/// that are shown by their template (BaseDialogUi).
/// </summary>
public class DialogViewModel : SingletonDialogViewModel<DialogViewModel>
{
	private readonly Collection<BaseDialogUi> _privateDialogCollection = new Collection<BaseDialogUi>(false);

	public Collection<BaseDialogUi> DialogCollection
	{
		get { return _privateDialogCollection; }
	}

	public void AddDialog(BaseDialogUi dialog)
	{
		DialogCollection.Add(dialog);
	}

	// The small loading indicator shown while a screen fetches what it shows.
	public GameObject loadingS;

	public void ActivateLoadingS(bool isActive)
	{
		loadingS.SetActive(isActive);
	}

	/// <summary>
	/// The lists run in parallel: each text with its colour, each button with its colour, whether it
	/// closes the dialog and its action. depth is the dialog panel's depth.
	/// </summary>
	public static void CreateNormalDialog(string title, List<string> textList, List<TEXT_COLOR> textColorList, List<string> buttonTextList, List<BUTTON_COLOR> buttonColorList, List<bool> closeFlagList, List<Action<DialogButtonUi>> actionList, DialogAdditionalInfo info = null, int depth = 0)
	{
		GameObject dialog = new GameObject("NormalDialog");
		dialog.transform.SetParent(Instance.transform, false);
		dialog.AddComponent<UIPanel>().depth = depth;
		CreateLabel(dialog.transform, "Title", title, Color.white);
		for (int i = 0; i < textList.Count; i++)
		{
			CreateLabel(dialog.transform, "Text" + i, textList[i], GetTextColor(textColorList[i]));
		}
		for (int j = 0; j < buttonTextList.Count; j++)
		{
			GameObject button = new GameObject("Button" + j);
			button.transform.SetParent(dialog.transform, false);
			button.AddComponent<UISprite>().spriteName = GetButtonSpriteName(buttonColorList[j]);
			button.AddComponent<BoxCollider>();
			CreateLabel(button.transform, "Label", buttonTextList[j], Color.white);
			DialogButtonUi dialogButtonUi = button.AddComponent<DialogButtonUi>();
			dialogButtonUi.index = j;
			dialogButtonUi.isClose = closeFlagList[j];
			dialogButtonUi.action = actionList[j];
		}
	}

	/// <summary>
	/// A dialog that shows the web page at url, headed by title unless it is empty, with a closing
	/// button when isCloseButton. There is no browser here: the page is shown by its address.
	/// isFullScreen is the page's layout, which this build does not lay out.
	/// </summary>
	public void CreateWebViewDialog(string url, bool isCloseButton, string title, bool isFullScreen)
	{
		GameObject dialog = new GameObject("WebViewDialog");
		dialog.transform.SetParent(transform, false);
		dialog.AddComponent<UIPanel>();
		if (!string.IsNullOrEmpty(title))
		{
			CreateLabel(dialog.transform, "Title", title, Color.white);
		}
		CreateLabel(dialog.transform, "WebView", url, Color.white);
		if (isCloseButton)
		{
			GameObject button = new GameObject("Button0");
			button.transform.SetParent(dialog.transform, false);
			button.AddComponent<UISprite>().spriteName = GetButtonSpriteName(BUTTON_COLOR.GREEN);
			button.AddComponent<BoxCollider>();
			CreateLabel(button.transform, "Label", "閉じる", Color.white);
			button.AddComponent<DialogButtonUi>().isClose = true;
		}
	}

	/// <summary>
	/// Closes every dialog open; the loading indicators under this object stay.
	/// </summary>
	public void DeactiveAll()
	{
		foreach (Transform dialog in transform)
		{
			if (dialog.gameObject == loadingS || (loadingTipsController != null && dialog == loadingTipsController.transform))
			{
				continue;
			}
			Destroy(dialog.gameObject);
		}
	}

	private static void CreateLabel(Transform parent, string name, string text, Color color)
	{
		GameObject labelObject = new GameObject(name);
		labelObject.transform.SetParent(parent, false);
		UILabel label = labelObject.AddComponent<UILabel>();
		label.text = text;
		label.color = color;
	}

	public static Color GetTextColor(TEXT_COLOR color)
	{
		switch (color)
		{
		case TEXT_COLOR.RED:
			return new Color(0.85f, 0.15f, 0.1f);
		case TEXT_COLOR.BROWN:
			return new Color(0.45f, 0.3f, 0.15f);
		default:
			return Color.white;
		}
	}

	private static string GetButtonSpriteName(BUTTON_COLOR color)
	{
		switch (color)
		{
		case BUTTON_COLOR.RED:
			return "button_red_01";
		case BUTTON_COLOR.BLUE:
			return "button_blue_01";
		default:
			return "button_green_01";
		}
	}

	// The tips shown over the screen while a long load runs.
	public LoadingTipsController loadingTipsController;

	/// <summary>
	/// Hiding lets the tips fade out; their object stays active until the fade ends.
	/// </summary>
	public void ActivateLoadingTips(bool isActive)
	{
		if (isActive)
		{
			loadingTipsController.Show();
		}
		else
		{
			loadingTipsController.Hide();
		}
	}
}
