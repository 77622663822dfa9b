using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using EZData;

/// <summary>
/// A special skill card of the player's: the user's row (its card id) over the card's master data.
/// </summary>
public class MenuSpecialSkillUi : Context
{
	public int CardId { get; set; }
	// The skill across its levels; each level is a card of its own.
	public int SpecialCardGroupId { get; set; }
	public int SpecialCardLevel { get; set; }
	public int SkillId { get; set; }
	public JobConfig.JOB JobType { get; set; }
	public string Name { get; set; }
	public string Explanation { get; set; }

	public void SetProperties(Dictionary<string, object> map)
	{
		CardId = map.GetInt("cardId");
		IDictionary master = MasterDataLoadManager.LoadSpecialCardData(CardId);
		SpecialCardGroupId = master.GetInt("specialCardGroupId");
		SpecialCardLevel = master.GetInt("level");
		SkillId = master.GetInt("skillId");
		JobType = (JobConfig.JOB)master.GetInt("jobTypeId");
		Name = master.GetString("name");
		Explanation = master.GetString("explanation");
	}

	/// <summary>
	/// Copies every value onto target.
	/// </summary>
	public void GetDeepCopy(MenuSpecialSkillUi target)
	{
		foreach (PropertyInfo property in typeof(MenuSpecialSkillUi).GetProperties())
			property.SetValue(target, property.GetValue(this));
	}
}
