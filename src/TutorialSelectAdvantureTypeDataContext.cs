using EZData;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The naming steps: the name entry, the check of the entered name, and the name decided.
/// </summary>
public class TutorialSelectAdvantureTypeDataContext : Context
{
	private readonly Property<string> _privateAdvantureNameProperty = new Property<string>();

	public string AdvantureName
	{
		get
		{
			return AdvantureNameProperty.GetValue();
		}
		set
		{
			AdvantureNameProperty.SetValue(value);
		}
	}

	public Property<string> AdvantureNameProperty
	{
		get
		{
			return _privateAdvantureNameProperty;
		}
	}

	public void CreateAdvantureNameEditDialog(string name)
	{
		TutorialSelectAdvantureTypeViewModel instance = TutorialSelectAdvantureTypeViewModel.Instance;
		GameObject dialog = UnityEngine.Object.Instantiate(instance.nameEditDialogPrefab, instance.transform);
		dialog.SetActive(true);
		dialog.GetComponent<TutorialAdventureTypeNameEditDialog>().Initialize(name);
	}

	/// <summary>
	/// "No" goes back to the entry with the name kept; "yes" decides it.
	/// </summary>
	public void CreateCheckAdvantureNameDialog(string name)
	{
		List<string> textList = new List<string>();
		List<TEXT_COLOR> textColorList = new List<TEXT_COLOR>();
		List<string> buttonTextList = new List<string>();
		List<BUTTON_COLOR> buttonColorList = new List<BUTTON_COLOR>();
		List<bool> closeFlagList = new List<bool>();
		List<Action<DialogButtonUi>> actionList = new List<Action<DialogButtonUi>>();
		textList.Add("「" + name + "」でよろしいですか？");
		textColorList.Add(TEXT_COLOR.BROWN);
		buttonTextList.Add("いいえ");
		buttonColorList.Add(BUTTON_COLOR.RED);
		closeFlagList.Add(true);
		actionList.Add(delegate
		{
			CreateAdvantureNameEditDialog(name);
		});
		buttonTextList.Add("はい");
		buttonColorList.Add(BUTTON_COLOR.GREEN);
		closeFlagList.Add(true);
		actionList.Add(delegate
		{
			AdvantureName = name;
		});
		DialogViewModel.CreateNormalDialog("確認", textList, textColorList, buttonTextList, buttonColorList, closeFlagList, actionList, new DialogAdditionalInfo(), 0);
	}

	/// <summary>
	/// After a refused name the entry opens again, empty.
	/// </summary>
	public void OnErrorButton()
	{
		CreateAdvantureNameEditDialog(string.Empty);
	}
}
