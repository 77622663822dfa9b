/// <summary>
/// A fighter of the battle scene, made by GameManager from a player's job or an enemy's master data.
/// </summary>
public class BattleActor : IBattleObject
{
}
