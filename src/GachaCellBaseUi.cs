/*
 * Holds the bindable fields shared by gacha list cells and keeps a clamped countdown to the cell's
 * end time. Each public value property reads and writes through its own EZData property object,
 * which is also exposed for binding. The GachaIdUi entries of the cell collect in
 * GachaIdCollection, and CardListButtonUi and ImageHeight are plain references outside the binding
 * layer. UpdateSpanToEnd is the only logic, and it recomputes SpanToEnd from EndDatetime and the
 * header's current time.
 */
using System;
using EZData;
using Jigbox;
using Jigbox.BindingPath;
using UnityEngine;

/// <summary>
/// Base class that NormalGachaCellUi extends; its constructor does nothing, so every value starts
/// at the EZData property defaults until a subclass or caller fills it.
/// </summary>
public class GachaCellBaseUi : MultiBindItemsUi
{
  public GachaCellBaseUi()
  {
  }
    
  /// <summary>
  /// Each of these backing properties is readonly and exposed through a matching XxxProperty
  /// getter, so binding targets always see the same object while the value inside changes.
  /// </summary>
  private readonly EZData.Property<int> _privateIdProperty = new EZData.Property<int>();
  private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
  private readonly EZData.Property<string> _privateImageFileNameProperty = new EZData.Property<string>();
  private readonly EZData.Property<int> _privateGachaIdProperty = new EZData.Property<int>();
  private readonly EZData.Property<bool> _privateCardListDisplayFlagProperty = new EZData.Property<bool>();
  private readonly EZData.Property<bool> _privateEndDatetimeDisplayFlagProperty = new EZData.Property<bool>();
  private readonly EZData.Property<int> _privateSortOrderProperty = new EZData.Property<int>();
  private readonly EZData.Property<float> _privateBackgroundHeightProperty = new EZData.Property<float>();
  private readonly EZData.Property<int> _privateGoodsTypeIdProperty = new EZData.Property<int>();
  private readonly EZData.Property<int> _privateGoodsIdProperty = new EZData.Property<int>();
  private readonly EZData.Property<DateTime> _privateStartDatetimeProperty = new EZData.Property<DateTime>();
  private readonly EZData.Property<DateTime> _privateEndDatetimeProperty = new EZData.Property<DateTime>();
  private readonly EZData.Property<TimeSpan> _privateSpanToEndProperty = new EZData.Property<TimeSpan>();
  /// <summary>
  /// GachaIdUi constructors add themselves here, so the order of entries follows the order in which
  /// they are built.
  /// </summary>
  private readonly EZData.Collection<GachaIdUi> _privateGachaIdCollection = new EZData.Collection<GachaIdUi>(false);
  /// <summary>
  /// Set by the NormalGachaCellUi constructor after all GachaIdUi entries exist.
  /// </summary>
  private CardListButtonUi _cardListButtonUi;
  /// <summary>
  /// Plain field with no EZData property behind it, unlike the other values of this class.
  /// </summary>
  private int _imageHeight;

  /// <summary>
  /// Each wrapper below forwards straight to its property object, so setting it through the wrapper
  /// or through the XxxProperty getter has the same effect.
  /// </summary>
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
  
  public string ImageFileName
  {
    get { return ImageFileNameProperty.GetValue(); }
    set { ImageFileNameProperty.SetValue(value); }
  }
  
  public int GachaId
  {
    get { return GachaIdProperty.GetValue(); }
    set { GachaIdProperty.SetValue(value); }
  }

  public bool CardListDisplayFlag
  {
    get { return CardListDisplayFlagProperty.GetValue(); }
    set { CardListDisplayFlagProperty.SetValue(value); }
  }

  public bool EndDatetimeDisplayFlag
  {
    get { return EndDatetimeDisplayFlagProperty.GetValue(); }
    set { EndDatetimeDisplayFlagProperty.SetValue(value); }
  }
  
  public int SortOrder
  {
    get { return SortOrderProperty.GetValue(); }
    set { SortOrderProperty.SetValue(value); }
  }
  
  /// <summary>
  /// Float value exposed for binding; nothing in this class reads or writes it.
  /// </summary>
  public float BackgroundHeight
  {
    get { return BackgroundHeightProperty.GetValue(); }
    set { BackgroundHeightProperty.SetValue(value); }
  }

  public int GoodsTypeId
  {
    get { return GoodsTypeIdProperty.GetValue(); }
    set { GoodsTypeIdProperty.SetValue(value); }
  }
  
  public int GoodsId
  {
    get { return GoodsIdProperty.GetValue(); }
    set { GoodsIdProperty.SetValue(value); }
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
  
  /// <summary>
  /// Written only by UpdateSpanToEnd here and kept at zero or above by that method.
  /// </summary>
  public TimeSpan SpanToEnd
  {
    get { return SpanToEndProperty.GetValue(); }
    set { SpanToEndProperty.SetValue(value); }
  }
  
  public Property<int> IdProperty
  {
    get { return _privateIdProperty; }
  }
  
  public Property<string> NameProperty
  {
    get { return _privateNameProperty; }
  }
  
  public Property<string> ImageFileNameProperty
  {
    get { return _privateImageFileNameProperty; }
  }
  
  public Property<int> GachaIdProperty
  {
    get { return _privateGachaIdProperty; }
  }

  public Property<bool> CardListDisplayFlagProperty
  {
    get { return _privateCardListDisplayFlagProperty; }
  }
  
  public Property<bool> EndDatetimeDisplayFlagProperty
  {
    get { return _privateEndDatetimeDisplayFlagProperty; }
  }
  
  public Property<int> SortOrderProperty
  {
    get { return _privateSortOrderProperty; }
  }
  
  public Property<float> BackgroundHeightProperty
  {
    get { return _privateBackgroundHeightProperty; }
  }

  public Property<int> GoodsTypeIdProperty
  {
    get { return _privateGoodsTypeIdProperty; }
  }
  
  public Property<int> GoodsIdProperty
  {
    get { return _privateGoodsIdProperty; }
  }
  
  public Property<DateTime> StartDatetimeProperty
  {
    get { return _privateStartDatetimeProperty; }
  }
  
  public Property<DateTime> EndDatetimeProperty
  {
    get { return _privateEndDatetimeProperty; }
  }
  
  public Property<TimeSpan> SpanToEndProperty
  {
    get { return _privateSpanToEndProperty; }
  }
  
  public Collection<GachaIdUi> GachaIdCollection
  {
    get { return _privateGachaIdCollection; }
  }
  
  public CardListButtonUi CardListButtonUi
  {
    get { return _cardListButtonUi; }
    set { _cardListButtonUi = value; }
  }
  /// <summary>
  /// Held as a plain int, so writing it does not go through an EZData property.
  /// </summary>
  public int ImageHeight
  {
    get { return _imageHeight; }
    set { _imageHeight = value; }
  }
  #region functions
  /// <summary>
  /// Meant to be called repeatedly, for example on a timer, to refresh the countdown; it does
  /// nothing while EndDatetimeDisplayFlag is false, so SpanToEnd keeps its last value then.
  /// </summary>
  public void   UpdateSpanToEnd()
  {
    if (!EndDatetimeDisplayFlag)
    {
      return;
    }
    // If EndDatetime is 12:00 and the header time is 11:30, SpanToEnd becomes 00:30:00; at 12:10
    // the difference is -00:10:00.
    SpanToEnd = EndDatetime - MenuHeaderUi.Instance.GetCurrentTime();
    // A negative span, once the end time has passed, is clamped so the display shows zero rather
    // than a negative countdown.
    if (SpanToEnd < TimeSpan.Zero)
    {
      SpanToEnd = TimeSpan.Zero;
    }
  }
  #endregion

}
