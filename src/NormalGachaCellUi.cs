/*
 * Builds one normal gacha cell from a server dictionary and keeps its cost and image fields. The
 * constructor copies the dictionary onto properties and makes a GachaIdUi per gachaList entry;
 * each of those adds itself to GachaIdCollection. Cost type, free state and affordable count are
 * then all taken from the first button of the first GachaIdUi. The banner texture loads
 * asynchronously and is set from a callback. UpdateCostCount can be called again later to refresh
 * the owned amount from the header.
 */
using System.Collections.Generic;
using Jigbox.BindingPath;
using UnityEngine;

public class NormalGachaCellUi : GachaCellBaseUi
{
  #region properties
  private readonly EZData.Property<string> _privateAppealCommentProperty = new EZData.Property<string>();
  private readonly EZData.Property<Texture2D> _privateImageTextureProperty = new EZData.Property<Texture2D>();
  private readonly EZData.Property<int> _privateGachaCostTypeIdProperty = new EZData.Property<int>();
  private readonly EZData.Property<int> _privateCostCountProperty = new EZData.Property<int>();
  private readonly EZData.Property<bool> _privateIsFreeProperty = new EZData.Property<bool>();
  private readonly EZData.Property<int> _privateEnableCountProperty = new EZData.Property<int>();

  public string AppealComment
  {
    get { return AppealCommentProperty.GetValue(); }
    set { AppealCommentProperty.SetValue(value); }
  }

  public Texture2D ImageTexture
  {
    get { return ImageTextureProperty.GetValue(); }
    set { ImageTextureProperty.SetValue(value); }
  }

  public int GachaCostTypeId
  {
    get { return GachaCostTypeIdProperty.GetValue(); }
    set { GachaCostTypeIdProperty.SetValue(value); }
  }

  public int CostCount
  {
    get { return CostCountProperty.GetValue(); }
    set { CostCountProperty.SetValue(value); }
  }

  public bool IsFree
  {
    get { return IsFreeProperty.GetValue(); }
    set { IsFreeProperty.SetValue(value); }
  }

  public int EnableCount
  {
    get { return EnableCountProperty.GetValue(); }
    set { EnableCountProperty.SetValue(value); }
  }

  /// <summary>
  /// Read by each GachaIdUi constructor during this constructor, so it must hold its value before
  /// the gachaList loop runs.
  /// </summary>
  public bool SingleDrawGachaFlag { get; set; }

  public GachaGachaUi ParentUi { get; set; }

  public EZData.Property<string> AppealCommentProperty
  {
    get { return _privateAppealCommentProperty; }
  }

  public EZData.Property<Texture2D> ImageTextureProperty
  {
    get { return _privateImageTextureProperty; }
  }
    
  public EZData.Property<int> GachaCostTypeIdProperty
  {
    get { return _privateGachaCostTypeIdProperty; }
  }
    
  public EZData.Property<int> CostCountProperty
  {
    get { return _privateCostCountProperty; }
  }
    
  public EZData.Property<bool> IsFreeProperty
  {
    get { return _privateIsFreeProperty; }
  }
    
  public EZData.Property<int> EnableCountProperty
  {
    get { return _privateEnableCountProperty; }

  }
  #endregion

  /// <summary>
  /// The steps depend on their order: the GachaIdUi entries must exist before GachaCostTypeId is
  /// read, and GachaCostTypeId must be set before IsFree, the ticket goods ID and CostCount are
  /// worked out.
  /// </summary>
  public NormalGachaCellUi(Dictionary<string, object> gachaDic, GachaGachaUi parent)
  {
    ParentUi = parent;

    VariableAssigner.Instance.Assign(gachaDic, this);
    var gachaList = (List<object>) gachaDic["gachaList"];
    for (var i = 0; i < gachaList.Count; i++)
    {
      var cellDic = (Dictionary<string, object>) gachaList[i];
      // The result is not kept here because the GachaIdUi constructor adds itself to this cell's
      // GachaIdCollection.
      var gachaIdUi = new GachaIdUi(cellDic, this);
    }
    CardListButtonUi = new CardListButtonUi(CardListDisplayFlag, this);

    // Throws if gachaList is empty or its first entry has no cost entries.
    GachaCostTypeId = GachaIdCollection.GetItem(0).ButtonCollection.GetItem(0).GachaCostTypeId;
    IsFree = GetIsFree();
    EnableCount = GetEnableCount();
    if (GachaCostTypeId == GachaCostTypeIdDefine.Ticket)
    {
      // For ticket gachas the goods ID is the gacha ID itself.
      GoodsTypeId = 401;
      GoodsId = GachaId;
    }
    UpdateCostCount();

    // Empty or null names skip loading and clear the texture; otherwise ImageTexture stays unset
    // until the loader calls back.
    if (ImageFileName != string.Empty && ImageFileName != null)
    {
      TextureLoader.Instance.LoadTexture(SystemManager.Instance.appData.ImageRootUrl + ImageFileName, texture =>
      {        
        ImageTexture = texture;
      });
    }
    else
    {
      ImageTexture = null;
    }
  }

  /// <summary>
  /// Public so the owned amount can be refreshed after the constructor, for example after a
  /// purchase.
  /// </summary>
  public void UpdateCostCount()
  {
    CostCount = MenuHeaderUi.Instance.GetCostCount(GachaCostTypeId, GachaId);
  }

  /// <summary>
  /// True only for a bond-point gacha whose first button costs zero; every other cost type returns
  /// false.
  /// </summary>
  private bool GetIsFree()
  {
    if (GachaCostTypeId == GachaCostTypeIdDefine.KizunaPoint)
    {
      var need = GachaIdCollection.GetItem(0).ButtonCollection.GetItem(0).Cost;
      var own = MenuViewModel.Instance.Header.GetCostCount(GachaCostTypeIdDefine.KizunaPoint, 0);
      if (need == 0)
      {
        return true;
      }
    }
      return false;
  }
  
  /// <summary>
  /// Counts affordable draws from owned bond points, whatever the cell's cost type: 250 owned at
  /// 100 each gives floor(2.5) = 2, and a zero cost returns 1.
  /// </summary>
  private int GetEnableCount()
  {
    var needCost = GachaIdCollection.GetItem(0).ButtonCollection.GetItem(0).Cost;
    var haveCost = MenuViewModel.Instance.Header.GetCostCount(GachaCostTypeIdDefine.KizunaPoint, 0);
    return needCost != 0 ? Mathf.FloorToInt((float) haveCost / needCost) : 1;
  }

  /// <summary>
  /// Uses the group of the first GachaIdUi only; when no URL is found for that group, the tap does
  /// nothing.
  /// </summary>
  public void OnHeaderTapped()
  {
    var url = MasterDataLoadManager.Instance.GetUrlByGachaGroupId(GachaIdCollection.GetItem(0).GachaGroupId);
    if (url != null)
    {
      DialogViewModel.Instance.CreateWebViewDialog(url, true, string.Empty, false);
    }
  }
}
