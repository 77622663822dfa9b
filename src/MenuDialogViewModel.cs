using System;
using System.Collections.Generic;

/// <summary>
/// The menu's own dialogs, opened as normal dialogs through DialogViewModel.
/// </summary>
public class MenuDialogViewModel : SingletonMonoBehaviour<MenuDialogViewModel>
{
	/// <summary>
	/// Tells the player the card box is full.
	/// </summary>
	public void CreateCardMaxDialog()
	{
		List<string> textList = new List<string>();
		textList.Add("カードの所持数が上限に達しています");
		textList.Add("カードを売却してください");
		CreateCloseDialog("所持数上限", textList, new DialogAdditionalInfo());
	}

	/// <summary>
	/// Tells the player a bonus quest appeared: the green button goes to it, the red one closes.
	/// </summary>
	public void CreateBonusQuestUnlockDialog(Action onYes, Action onNo)
	{
		List<string> textList = new List<string> { "ボーナスクエストが出現しました", "挑戦しますか？" };
		List<TEXT_COLOR> textColorList = textList.ConvertAll(text => TEXT_COLOR.BROWN);
		DialogViewModel.CreateNormalDialog("ボーナスクエスト出現", textList, textColorList, new List<string> { "閉じる", "挑戦する" }, new List<BUTTON_COLOR> { BUTTON_COLOR.RED, BUTTON_COLOR.GREEN }, new List<bool> { true, true }, new List<Action<DialogButtonUi>> { ui => onNo(), ui => onYes() });
	}

	/// <summary>
	/// A line for each skill: its name and level.
	/// </summary>
	public void CreateSpecialSkillListDialog(List<MenuSpecialSkillUi> specialSkillList, DialogAdditionalInfo info)
	{
		List<string> textList = new List<string>();
		foreach (MenuSpecialSkillUi skillUi in specialSkillList)
		{
			textList.Add(skillUi.Name + " Lv." + skillUi.SpecialCardLevel);
		}
		CreateCloseDialog("スペシャルスキル一覧", textList, info);
	}

	/// <summary>
	/// The skill of the card, by name and explanation; no dialog when the list does not hold the card.
	/// </summary>
	public void CreateSpecialSkillDialog(List<MenuSpecialSkillUi> specialSkillList, int cardId, DialogAdditionalInfo info)
	{
		MenuSpecialSkillUi skillUi = specialSkillList.Find(ui => ui.CardId == cardId);
		if (skillUi == null)
		{
			return;
		}
		CreateCloseDialog(skillUi.Name, new List<string> { skillUi.Explanation }, info);
	}

	/// <summary>
	/// Closes the menu's dialogs, which DialogViewModel holds.
	/// </summary>
	public void DeactiveAll()
	{
		DialogViewModel.Instance.DeactiveAll();
	}

	// Brown lines and one green button that closes the dialog.
	static void CreateCloseDialog(string title, List<string> textList, DialogAdditionalInfo info)
	{
		List<TEXT_COLOR> textColorList = textList.ConvertAll(text => TEXT_COLOR.BROWN);
		DialogViewModel.CreateNormalDialog(title, textList, textColorList, new List<string> { "閉じる" }, new List<BUTTON_COLOR> { BUTTON_COLOR.GREEN }, new List<bool> { true }, new List<Action<DialogButtonUi>> { null }, info);
	}
}
