/// <summary>
/// Codes the master data uses.
/// </summary>
public class MasterDataDefine
{
	/// <summary>
	/// A card's materialTypeId: up to 1 a card that fights, above it a material.
	/// </summary>
	public enum EnumMaterialType
	{
		CARD_MATERIAL_BUILT_UP = 2,
	}
}
