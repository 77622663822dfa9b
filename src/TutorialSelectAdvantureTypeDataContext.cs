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
		GameObject gameObject = UnityEngine.Object.Instantiate(instance.nameEditDialogPrefab, instance.transform);
		gameObject.SetActive(true);
		gameObject.GetComponent<TutorialAdventureTypeNameEditDialog>().Initialize(name);
	}

	/// <summary>
	/// "No" goes back to the entry with the name kept; "yes" decides it.
	/// </summary>
	public void CreateCheckAdvantureNameDialog(string name)
	{
		List<string> list = new List<string>();
		List<TEXT_COLOR> list2 = new List<TEXT_COLOR>();
		List<string> list3 = new List<string>();
		List<BUTTON_COLOR> list4 = new List<BUTTON_COLOR>();
		List<bool> list5 = new List<bool>();
		List<Action<DialogButtonUi>> list6 = new List<Action<DialogButtonUi>>();
		list.Add("「" + name + "」でよろしいですか？");
		list2.Add(TEXT_COLOR.BROWN);
		list3.Add("いいえ");
		list4.Add(BUTTON_COLOR.RED);
		list5.Add(true);
		list6.Add(delegate
		{
			CreateAdvantureNameEditDialog(name);
		});
		list3.Add("はい");
		list4.Add(BUTTON_COLOR.GREEN);
		list5.Add(true);
		list6.Add(delegate
		{
			AdvantureName = name;
		});
		DialogViewModel.CreateNormalDialog("確認", list, list2, list3, list4, list5, list6, new DialogAdditionalInfo(), 0);
	}

	/// <summary>
	/// After a refused name the entry opens again, empty.
	/// </summary>
	public void OnErrorButton()
	{
		CreateAdvantureNameEditDialog(string.Empty);
	}
}
