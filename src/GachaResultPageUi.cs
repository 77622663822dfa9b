/*
 * Holds the bindable state of the gacha result page: one GachaResultUi per drawn card, the name
 * and owned amount of the currency spent, and whether the card box is full. RefreshResult rebuilds
 * all of it after a draw. It frees the old result views before making new ones, then reads the
 * currency and card counts from the item storage and header singletons. The CurrentCardNum and
 * MaxCardNum setters each recompute IsCardMax, so the flag stays consistent whichever is assigned
 * last.
 */
using System.Collections.Generic;
using Jigbox.BindingPath;
using Salt;
using UnityEngine;
using Object = System.Object;

public class GachaResultPageUi : EZData.Context
{
  /// <summary>
  /// Plain public field, overwritten at the end of each RefreshResult call.
  /// </summary>
  public bool isExistGiftCard;
  private readonly EZData.Property<string> _privateCostNameProperty = new EZData.Property<string>();
  private readonly EZData.Property<int> _privateCurrentCostProperty = new EZData.Property<int>();
  private readonly EZData.Property<int> _privateCurrentCardNumProperty = new EZData.Property<int>();
  private readonly EZData.Property<int> _privateMaxCardNumProperty = new EZData.Property<int>();
  private readonly EZData.Property<bool> _privateIsCardMaxProperty = new EZData.Property<bool>();
  private readonly EZData.Collection<GachaResultUi> _privateResultCollection = new EZData.Collection<GachaResultUi>(false);


  public string CostName
  {
    get { return CostNameProperty.GetValue(); }
    set { CostNameProperty.SetValue(value); }
  }

  public int CurrentCost
  {
    get { return CurrentCostProperty.GetValue(); }
    set { CurrentCostProperty.SetValue(value); }
  }

  /// <summary>
  /// Both count setters call CheckIsCardMax; in RefreshResult the current count is set before the
  /// max, so IsCardMax is briefly compared against the old max and then corrected one line later.
  /// </summary>
  public int CurrentCardNum
  {
    get { return CurrentCardNumProperty.GetValue(); }
    set
    {
      CurrentCardNumProperty.SetValue(value);
      CheckIsCardMax();
    }
  }

  public int MaxCardNum
  {
    get { return MaxCardNumProperty.GetValue(); }
    set
    {
      MaxCardNumProperty.SetValue(value);
      CheckIsCardMax();
    }
  }

  public bool IsCardMax
  {
    get { return IsCardMaxProperty.GetValue(); }
    set { IsCardMaxProperty.SetValue(value); }
  }


  public GachaButtonUi GachaButtonUi { get; set; }
  public TonicGachaUnitViewModel Unit { get; set; }


  public EZData.Property<string> CostNameProperty
  {
    get { return _privateCostNameProperty; }
  }
    
  public EZData.Property<int> CurrentCostProperty
  {
    get { return _privateCurrentCostProperty; }
  }
    
  public EZData.Property<int> CurrentCardNumProperty
  {
    get { return _privateCurrentCardNumProperty; }
  }
    
  public EZData.Property<int> MaxCardNumProperty
  {
    get { return _privateMaxCardNumProperty; }
  }
  
  public EZData.Property<bool> IsCardMaxProperty
  {
    get { return _privateIsCardMaxProperty; }
  }
    
  public EZData.Collection<GachaResultUi> ResultCollection
  {
    get { return _privateResultCollection; }
  }

  private ModelStorage ModelStorage { get { return ModelStorage.Instance; }}
  private TonicItemStorageModel ItemStorage { get { return ModelStorage.GetModel<TonicItemStorageModel>(); }}

  #region funcitons
  /// <summary>
  /// Each call fully replaces the previous result; every entry of tAnimCardList must be a
  /// Dictionary&lt;string, object&gt;, or the cast throws.
  /// </summary>
  public void RefreshResult(List<object> tAnimCardList, int costTypeId, TonicGachaUnitViewModel newUnit, bool aIsExistGiftCard)
  {
    // Old entries drop their monster and thumbnail references before Resources.UnloadUnusedAssets
    // runs, so assets held only by those views can be reclaimed.
    foreach (var result in ResultCollection.Items)
    {
      result.MenuMonsterUi = null;
      result.ThumbUiCollection.Clear();
    }
    ResultCollection.Clear();
    Resources.UnloadUnusedAssets();
    for (int i = 0; i < tAnimCardList.Count; i++)
    {
      var cardDic = (Dictionary<string, object>) tAnimCardList[i];
      var resultUi = new GachaResultUi(cardDic);
      ResultCollection.Add(resultUi);
      // Only the final entry gets IsLastItem; an empty list adds no entries and flags none.
      if (i == tAnimCardList.Count - 1)
      {
        resultUi.IsLastItem = true;
      }
    }
    SetCostName(costTypeId);
    // The owned amount is read for the new unit's currency sub-ID and cast to int.
    CurrentCost = (int)ItemStorage.GetItem(costTypeId, newUnit.Cost.CurrencySubId).Count;
    CurrentCardNum = MenuUserCardUi.Instance.CardAmount;
    MaxCardNum = MenuHeaderUi.Instance.MaxCardAmount;
    // With no GachaButtonUi, the unit object is replaced outright; otherwise its fields are copied
    // into the existing Unit so any holder of that same instance sees the new values.
    if (GachaButtonUi == null)
    {
      Unit = newUnit;
    }
    else
    {
      Unit.Id = newUnit.Id;
      Unit.Cost.CurrencyTypeId = newUnit.Cost.CurrencyTypeId;
      Unit.Cost.CurrencySubId = newUnit.Cost.CurrencySubId;
      Unit.Cost.Count = newUnit.Cost.Count;
      Unit.DrawCount = newUnit.DrawCount;
      Unit.AppealComment = newUnit.AppealComment;
      Unit.ButtonComment = newUnit.ButtonComment;
      Unit.IsLimit = newUnit.IsLimit;
      Unit.Explanation = newUnit.Explanation;
    }
    isExistGiftCard = aIsExistGiftCard;
  }

  /// <summary>
  /// Maps the cost type to a fixed display label; unknown types give an empty string.
  /// </summary>
  private void SetCostName(int costTypeId)
  {
    switch (costTypeId)
    {
      case GachaCostTypeIdDefine.CrystalPurple:
        CostName = "虹水晶";
        break;
      case GachaCostTypeIdDefine.CrystalBlue:
        CostName = "蒼水晶";
        break;
      case GachaCostTypeIdDefine.Ticket:
        CostName = "チケット";
        break;
      case GachaCostTypeIdDefine.KizunaPoint:
        CostName = "絆ポイント";
        break;
      default:
        CostName = string.Empty;
        break;
    }
  }

  /// <summary>
  /// For example, 300 held against a max of 300 sets true, and 299 sets false.
  /// </summary>
  private void CheckIsCardMax()
  {
    if (CurrentCardNum >= MaxCardNum)
    {
      IsCardMax = true;
    }
    else
    {
      IsCardMax = false;
    }
  }

  /// <summary>
  /// Only empties the collection; unlike RefreshResult it does not first clear each entry's monster
  /// and thumbnails.
  /// </summary>
  public void ClearView()
  {
    ResultCollection.Clear();
  }

  #endregion
}
