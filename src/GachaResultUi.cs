/*
 * Turns one drawn-card dictionary into a bindable result entry: a MenuMonsterUi filled from the
 * card and its cardPower data, plus one small card thumbnail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EZData;
using Jigbox.BindingPath;
using Salt;

public class GachaResultUi : EZData.Context
{
  /// <summary>
  /// Expects cardId and cardPower keys; the indexer on cardDic throws when cardPower is missing.
  /// </summary>
  public GachaResultUi(Dictionary<string, object> cardDic)
  {
    var monsterId = CollectionExtension.GetInt(cardDic, "cardId");
    IDictionary monsterM = MasterDataLoadManager.LoadMonsterData(monsterId);

    MenuMonsterUi = new MenuMonsterUi();
    // The card dictionary is applied first and the cardPower sub-dictionary second, into the same
    // MenuMonsterUi.
    MenuMonsterUi.SetUserAndMasterData(cardDic, MenuMonsterUi);
    var power = cardDic["cardPower"] as Dictionary<string, object>;
    MenuMonsterUi.SetUserAndMasterData(power, MenuMonsterUi);

    var createDict = new CardThumbCreateDict();
    // A long click on the thumbnail opens the card's details.
    createDict.showDetailWhenLongClicked = true;
    var thumbUi = new CardThumbUiForCollection(MenuMonsterUi, CardThumbViewModel.KIND.THUMB_S, CardThumbViewModel.VIEW_PATTERN.DEFAULT, 300, createDict);
    ThumbUiCollection.Add(thumbUi);
  }

  /// <summary>
  /// Starts false; GachaResultPageUi sets it only on the last result.
  /// </summary>
  private readonly Property<bool> _privateIsLastItemProperty = new Property<bool>(false);
  private readonly Collection<CardThumbUiForCollection> _privateThumbUiCollection = new Collection<CardThumbUiForCollection>(false);

  public bool IsLastItem
  {
    get { return IsLastItemProperty.GetValue(); }
    set { IsLastItemProperty.SetValue(value); }
  }

  public MenuMonsterUi MenuMonsterUi { get; set; }

  public Property<bool> IsLastItemProperty
  {
    get { return _privateIsLastItemProperty; }
  }

  public Collection<CardThumbUiForCollection> ThumbUiCollection
  {
    get { return _privateThumbUiCollection; }
  }
}
