/*
 * Builds one bindable gacha entry per gacha dictionary and the buy buttons for it, registering
 * each entry in its parent NormalGachaCellUi. The main constructor copies dictionary values onto
 * its properties, makes one GachaButtonUi per entry in gachaCostMap, and adds itself to
 * ParentUi.GachaIdCollection. If the parent is not a single-draw cell, CreateMultipleGachaButton
 * may then add a second entry, built with the copy constructor, that carries only a multi-draw
 * button. So one dictionary can yield one or two entries in the parent's collection, with the copy
 * placed right after the original.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EZData;
using Jigbox.BindingPath;

public class GachaIdUi : EZData.Context
{
  /// <summary>
  /// ParentUi must be set first, because the registration and the multi-draw check below both go
  /// through it.
  /// </summary>
  public GachaIdUi(Dictionary<string, object> aGachaDic, NormalGachaCellUi aParent)
  {
    ParentUi = aParent;
    
    // Fills the matching properties of this object from the dictionary before the buttons are
    // built, so buttons created below can read values such as Id through their parent.
    VariableAssigner.Instance.Assign(aGachaDic, this);
    
    var gachaType = (Dictionary < string, object>) aGachaDic["gachaType"];
    var gachaCost = (Dictionary < string, object>) aGachaDic["gachaCostMap"];
    // One button per cost entry, added in the order the dictionary enumerates its values; an empty
    // map leaves ButtonCollection empty.
    foreach (var itemObj in gachaCost.Values)
    {
      var item = (Dictionary<string, object>) itemObj;
      ButtonCollection.Add(new GachaButtonUi(item, this));
    }

    // Registration happens before the multi-draw step, so any copy added there follows this entry
    // in the parent's collection.
    ParentUi.GachaIdCollection.Add(this);
    if (!ParentUi.SingleDrawGachaFlag)
    {
      CreateMultipleGachaButton();
    }
  }

  /// <summary>
  /// Copies the scalar values and parent of an existing entry but holds only the given button; it
  /// does not register itself, so the caller must add it to ParentUi.GachaIdCollection.
  /// </summary>
  public GachaIdUi(GachaIdUi gachaIdUi, GachaButtonUi buttonUi)
  {
    Id = gachaIdUi.Id;
    Name = gachaIdUi.Name;
    GachaThemeTypeId = gachaIdUi.GachaThemeTypeId;
    GachaGroupId = gachaIdUi.GachaGroupId;
    GachaTypeId = gachaIdUi.GachaTypeId;
    GachaAnimationTypeId = gachaIdUi.GachaAnimationTypeId;
    StartDatetime = gachaIdUi.StartDatetime;
    EndDatetime = gachaIdUi.EndDatetime;
    PresentCommentId = gachaIdUi.PresentCommentId;
    IsTarget = gachaIdUi.IsTarget;
    ParentUi = gachaIdUi.ParentUi;
    ButtonCollection.Add(buttonUi);
  }

  /// <summary>
  /// Buttons shown for this entry; the copy constructor leaves it with exactly one.
  /// </summary>
  private readonly Collection<GachaButtonUi> _privateButtonCollection = new Collection<GachaButtonUi>(false);

  public int Id
  {
    get { return IdProperty.GetValue(); }
    set { IdProperty.SetValue(value); }
  }

  public string Name
  {
    get { return NameProperty.GetValue(); }
    set { NameProperty.SetValue(value); }
  }

  public int GachaThemeTypeId
  {
    get { return GachaThemeTypeIdProperty.GetValue(); }
    set { GachaThemeTypeIdProperty.SetValue(value); }
  }

  public int GachaGroupId
  {
    get { return GachaGroupIdProperty.GetValue(); }
    set { GachaGroupIdProperty.SetValue(value); }
  }

  public int GachaTypeId
  {
    get { return GachaTypeIdProperty.GetValue(); }
    set { GachaTypeIdProperty.SetValue(value); }
  }

  public int GachaAnimationTypeId
  {
    get { return GachaAnimationTypeIdProperty.GetValue(); }
    set { GachaAnimationTypeIdProperty.SetValue(value); }
  }

  public DateTime StartDatetime
  {
    get { return StartDatetimeProperty.GetValue(); }
    set { StartDatetimeProperty.SetValue(value); }
  }

  public DateTime EndDatetime
  {
    get { return EndDatetimeProperty.GetValue(); }
    set { EndDatetimeProperty.SetValue(value); }
  }
  
  public int PresentCommentId
  {
    get { return PresentCommentIdProperty.GetValue(); }
    set { PresentCommentIdProperty.SetValue(value); }
  }

  public bool IsTarget
  {
    get { return IsTargetProperty.GetValue(); }
    set { IsTargetProperty.SetValue(value); }
  }

  /// <summary>
  /// Plain reference, not bound; shared by the original entry and its multi-draw copy.
  /// </summary>
  public NormalGachaCellUi ParentUi { get; set; }

  public Collection<GachaButtonUi> ButtonCollection
  {
    get { return _privateButtonCollection; }
  }

  public Property<int> IdProperty
  {
    get { return _privateIdProperty; }
  }

  public Property<string> NameProperty
  {
      get { return _privateNameProperty; }
  }

  public Property<int> GachaThemeTypeIdProperty
  {
      get { return _privateGachaThemeTypeIdProperty; }
  }

  public Property<int> GachaGroupIdProperty
  {
      get { return _privateGachaGroupIdProperty; }
  }

  public Property<int> GachaTypeIdProperty
  {
      get { return _privateGachaTypeIdProperty; }
  }

  public Property<int> GachaAnimationTypeIdProperty
  {
      get { return _privateGachaAnimationTypeIdProperty; }
  }

  public Property<DateTime> StartDatetimeProperty
  {
      get { return _privateStartDatetimeProperty; }
  }

  public Property<DateTime> EndDatetimeProperty
  {
      get { return _privateEndDatetimeProperty; }
  }

  public Property<int> PresentCommentIdProperty
  {
      get { return _privatePresentCommentIdProperty; }
  }

  public Property<bool> IsTargetProperty
  {
      get { return _privateIsTargetProperty; }
  }
    
  private readonly Property<int> _privateIdProperty = new Property<int>();
  private readonly Property<string> _privateNameProperty = new Property<string>();
  private readonly Property<int> _privateGachaThemeTypeIdProperty = new Property<int>();
  private readonly Property<int> _privateGachaGroupIdProperty = new Property<int>();
  private readonly Property<int> _privateGachaTypeIdProperty = new Property<int>();
  private readonly Property<int> _privateGachaAnimationTypeIdProperty = new Property<int>();
  private readonly Property<DateTime> _privateStartDatetimeProperty = new Property<DateTime>();
  private readonly Property<DateTime> _privateEndDatetimeProperty = new Property<DateTime>();
  private readonly Property<int> _privatePresentCommentIdProperty = new Property<int>();
  private readonly Property<bool> _privateIsTargetProperty = new Property<bool>();
  
  /// <summary>
  /// Float value for the button grid's height; the shown code only exposes it.
  /// </summary>
  public EZData.Property<float> ButtonVerticalGridHeightProperty
  {
    get { return _privateButtonVerticalGridHeightProperty; }
  }

  private readonly EZData.Property<float> _privateButtonVerticalGridHeightProperty = new EZData.Property<float>();

  /// <summary>
  /// Decides whether to add a multi-draw variant, looking only at the first button; it returns
  /// early when there are no buttons, when the cost type is either crystal type or bond points, or
  /// when the cost is zero.
  /// </summary>
  private void CreateMultipleGachaButton()
  {
    if (ButtonCollection.Count == 0)
    {
      return;
    }
    var buttonUi = ButtonCollection.GetItem(0);
    var costType = buttonUi.GachaCostTypeId;
    var gachaId = buttonUi.GachaId;
    var cost = buttonUi.Cost;
    if (costType == GachaCostTypeIdDefine.CrystalPurple ||
        costType == GachaCostTypeIdDefine.CrystalBlue ||
        costType == GachaCostTypeIdDefine.KizunaPoint)
    {
      return;
    }

    if (cost == 0)
    {
      return;
    }

    // Only when the first button's cost covers at least two draws does a variant get made; with
    // one or fewer nothing is added.
    if (buttonUi.GetMultipleDrawNum(buttonUi.Cost) >= 2)
    {
       // SetMultipleButtonProperties fills the new button from the single-draw one, and that
       // button goes into a copy of this entry, not into this entry's own ButtonCollection.
       var multipleButtonUi = new GachaButtonUi();
       multipleButtonUi.SetMultipleButtonProperties(buttonUi);
       var newGachaIdUi = new GachaIdUi(this, multipleButtonUi);
       ParentUi.GachaIdCollection.Add(newGachaIdUi);
    }
  }
}
