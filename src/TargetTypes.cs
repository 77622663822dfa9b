/// <summary>
/// Who a skill aims at. PARTS_1..PARTS_3 pick the part whose partsId is 2 + (value - 9), so they
/// must stay at 8, 9 and 10.
/// </summary>
public enum TargetTypes
{
    ENEMY_ONE = 0,
    ENEMY_ALL = 1,
    ALL = 2,
    ALLY_ONE = 3,
    ALLY_ALL = 4,
    MY = 5,
    ROOT = 6,
    PARTS = 7,
    PARTS_1 = 8,
    PARTS_2 = 9,
    PARTS_3 = 10,
}
