/*
 * Plain data record of a card's default and maximum values for hit points, physical and magic
 * offence and defence, and recovery; SetProp passes a string-keyed dictionary together with this
 * object to VariableAssigner.Instance.Assign.
 */
using System.Collections.Generic;

public class MenuCardPowerModel
{
	public int Id { get; set; }
	public int CardId { get; set; }
	public int DefaultHitpoint { get; set; }
	public int DefaultPhysicalOffensePower { get; set; }
	public int DefaultPhysicalDefensePower { get; set; }
	public int DefaultMagicOffensePower { get; set; }
	public int DefaultMagicDefensePower { get; set; }
	public int DefaultRecovery { get; set; }
	public int MaxHitpoint { get; set; }
	public int MaxPhysicalOffensePower { get; set; }
	public int MaxPhysicalDefensePower { get; set; }
	public int MaxMagicOffensePower { get; set; }
	public int MaxMagicDefensePower { get; set; }
	public int MaxRecovery { get; set; }

	public void SetProp( Dictionary<string, object> dic )
	{
		VariableAssigner.Instance.Assign( dic, this );
	}
}
