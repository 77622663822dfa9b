/*
 * Name-editing dialog. Initialize seeds the input field. Update enables the OK button only while
 * the text is 1 to 10 characters long. On OK, text flagged by NgWordChecker is cleared and an
 * error dialog is shown; other text goes to the select-type view model's context to create a check
 * dialog. OK and cancel both destroy this dialog's game object.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialAdventureTypeNameEditDialog : ChatDialogBase
{
	public UIInput input;

	public UISprite buttonSprite;

	public BoxCollider buttonCollider;

	public LabelColorRuleComponent labelColor;

	public void Initialize(string name)
	{
		input.value = name;
	}

	public void OnOkClicked()
	{
		if (NgWordChecker.IsNgWordContained(input.value))
		{
			input.value = string.Empty;
			ErrorDialog();
			Object.Destroy(base.gameObject);
		}
		else
		{
			TutorialSelectAdvantureTypeViewModel.Instance.Context.CreateCheckAdvantureNameDialog(input.value);
			Object.Destroy(base.gameObject);
		}
	}

	private void ErrorDialog()
	{
		// CreateNormalDialog takes parallel lists with one entry per item: here there is one text
		// line and one button. That button's close flag is set, and pressing it calls
		// OnErrorButton.
		List<string> textList = new List<string>();
		List<TEXT_COLOR> textColorList = new List<TEXT_COLOR>();
		List<string> buttonTextList = new List<string>();
		List<BUTTON_COLOR> buttonColorList = new List<BUTTON_COLOR>();
		List<bool> closeFlagList = new List<bool>();
		List<System.Action<DialogButtonUi>> actionList = new List<System.Action<DialogButtonUi>>();
		actionList.Add(OnErrorButton);
		textList.Add("使用できない文字が含まれています");
		textColorList.Add(TEXT_COLOR.BROWN);
		buttonTextList.Add("閉じる");
		buttonColorList.Add(BUTTON_COLOR.GREEN);
		closeFlagList.Add(true);
		DialogViewModel.CreateNormalDialog("確認", textList, textColorList, buttonTextList, buttonColorList, closeFlagList, actionList, new DialogAdditionalInfo(), 0);
	}

	private void OnErrorButton(DialogButtonUi tUi)
	{
		TutorialSelectAdvantureTypeViewModel.Instance.Context.OnErrorButton();
	}

	private void Update()
	{
		// This runs every frame, so the button follows typing. For example, an empty input or an
		// 11-character input turns it gray and disables its collider, while 1 to 10 characters
		// make it green and clickable.
		if (input.value.Length == 0 || input.value.Length > 10)
		{
			buttonSprite.spriteName = "button_gray_01";
			buttonCollider.enabled = false;
			labelColor.effectColorType = AppConfig.eEffectColorType.Gray;
			labelColor.Refresh();
		}
		else
		{
			buttonSprite.spriteName = "button_green_01";
			buttonCollider.enabled = true;
			labelColor.effectColorType = AppConfig.eEffectColorType.Green;
			labelColor.Refresh();
		}
	}

	public void OnCancelClicked()
	{
		Object.Destroy(base.gameObject);
	}
}
