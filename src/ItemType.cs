/// <summary>
/// The item types of the item storage. A gacha's cost type id is the item type it is paid with
/// (GachaCostTypeIdDefine).
/// </summary>
public enum ItemType
{
	CRYSTAL = 1,
	PAY_CRYSTAL = 2,
	SUB_CRYSTAL = 3,
	RARE_CHIP = 4,
	BATTLE_CHIP = 5,
	FRIEND_POINT = 6,
	GAME_MONEY = 7,
	TICKET = 8,
	TOTALCOINS = 9,
}
