using System.Collections.Generic;
using EZData;

/// <summary>
/// What the player's job levels add to the party's parameters.
/// </summary>
public class UserJobBonusUi : Context
{
	public int Hp { get; set; }
	public int PhysicalOffencePower { get; set; }
	public int MagicalOffencePower { get; set; }
	public int HealPower { get; set; }

	public void SetProperties(Dictionary<string, object> dic)
	{
		Hp = dic.GetInt("hp");
		PhysicalOffencePower = dic.GetInt("physicalOffencePower");
		MagicalOffencePower = dic.GetInt("magicalOffencePower");
		HealPower = dic.GetInt("healPower");
	}
}
