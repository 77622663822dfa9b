/// <summary>
/// What a gacha is paid with. Each is the item type of the currency in the item storage.
/// </summary>
public static class GachaCostTypeIdDefine
{
  public const int CrystalPurple = (int) ItemType.CRYSTAL;
  public const int CrystalBlue = (int) ItemType.SUB_CRYSTAL;
  public const int Ticket = (int) ItemType.TICKET;
  public const int KizunaPoint = (int) ItemType.FRIEND_POINT;
}
