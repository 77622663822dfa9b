using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A card's thumbnail as an item of a bound list: the card, the thumbnail's kind and pattern, and
/// the depth of its panel. Its long press (OnLongClicked, the command of the item's click binding)
/// shows the card's details when the create settings ask for it.
/// </summary>
public class CardThumbUiForCollection : EZData.Context
{
  public CardThumbUiForCollection(MenuMonsterUi aMonsterUi, CardThumbViewModel.KIND aKind, CardThumbViewModel.VIEW_PATTERN aViewPattern, int aDepth, CardThumbCreateDict aCreateDict)
  {
    MenuMonsterUi = aMonsterUi;
    Kind = aKind;
    ViewPattern = aViewPattern;
    Depth = aDepth;
    CreateDict = aCreateDict;
  }

  public MenuMonsterUi MenuMonsterUi { get; private set; }
  public CardThumbViewModel.KIND Kind { get; private set; }
  public CardThumbViewModel.VIEW_PATTERN ViewPattern { get; private set; }
  public int Depth { get; private set; }
  public CardThumbCreateDict CreateDict { get; private set; }

  /// <summary>
  /// The card's name and level in a dialog over the thumbnail's panel.
  /// </summary>
  public void OnLongClicked()
  {
    if (!CreateDict.showDetailWhenLongClicked)
    {
      return;
    }
    IDictionary master = MasterDataLoadManager.LoadMonsterData(MenuMonsterUi.CardId);
    var textList = new List<string> { "Lv." + MenuMonsterUi.Level };
    DialogViewModel.CreateNormalDialog((string) master["name"], textList, textList.ConvertAll(text => TEXT_COLOR.BROWN),
      new List<string> { "閉じる" }, new List<BUTTON_COLOR> { BUTTON_COLOR.GREEN }, new List<bool> { true },
      new List<Action<DialogButtonUi>> { null }, new DialogAdditionalInfo(), Depth + 1);
  }
}
