using System.Collections.Generic;
using EZData;
using UnityEngine;

/// <summary>
/// One way to pay for a draw of a GachaIdUi, built from an entry of the gacha's gachaCostMap: the
/// cost type, the cost and how many cards it draws.
/// </summary>
public class GachaButtonUi : EZData.Context
{
  /// <summary>
  /// A multi-draw button draws at most this many at once.
  /// </summary>
  private const int MultipleDrawMax = 10;

  public GachaButtonUi()
  {
    DrawCount = 1;
  }

  public GachaButtonUi(Dictionary<string, object> aCostDic, GachaIdUi aParent)
  {
    ParentUi = aParent;
    DrawCount = 1;
    VariableAssigner.Instance.Assign(aCostDic, this);
  }

  private readonly Property<int> _privateGachaIdProperty = new Property<int>();
  private readonly Property<int> _privateGachaCostTypeIdProperty = new Property<int>();
  private readonly Property<int> _privateCostProperty = new Property<int>();
  private readonly Property<int> _privateDrawCountProperty = new Property<int>();

  public int GachaId
  {
    get { return GachaIdProperty.GetValue(); }
    set { GachaIdProperty.SetValue(value); }
  }

  public int GachaCostTypeId
  {
    get { return GachaCostTypeIdProperty.GetValue(); }
    set { GachaCostTypeIdProperty.SetValue(value); }
  }

  public int Cost
  {
    get { return CostProperty.GetValue(); }
    set { CostProperty.SetValue(value); }
  }

  public int DrawCount
  {
    get { return DrawCountProperty.GetValue(); }
    set { DrawCountProperty.SetValue(value); }
  }

  public GachaIdUi ParentUi { get; set; }

  public Property<int> GachaIdProperty
  {
    get { return _privateGachaIdProperty; }
  }

  public Property<int> GachaCostTypeIdProperty
  {
    get { return _privateGachaCostTypeIdProperty; }
  }

  public Property<int> CostProperty
  {
    get { return _privateCostProperty; }
  }

  public Property<int> DrawCountProperty
  {
    get { return _privateDrawCountProperty; }
  }

  /// <summary>
  /// Draws the owned currency pays for at aCost each, at most MultipleDrawMax: 25 tickets at 3 give 8.
  /// </summary>
  public int GetMultipleDrawNum(int aCost)
  {
    var own = MenuHeaderUi.Instance.GetCostCount(GachaCostTypeId, GachaId);
    return Mathf.Min(own / aCost, MultipleDrawMax);
  }

  /// <summary>
  /// Makes this the multi-draw button of aButtonUi: the same gacha and currency, as many draws as
  /// the owned currency pays for, at their total cost.
  /// </summary>
  public void SetMultipleButtonProperties(GachaButtonUi aButtonUi)
  {
    ParentUi = aButtonUi.ParentUi;
    GachaId = aButtonUi.GachaId;
    GachaCostTypeId = aButtonUi.GachaCostTypeId;
    DrawCount = aButtonUi.GetMultipleDrawNum(aButtonUi.Cost);
    Cost = aButtonUi.Cost * DrawCount;
  }
}
