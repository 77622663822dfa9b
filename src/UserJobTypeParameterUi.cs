using System.Collections.Generic;
using System.Reflection;
using EZData;

/// <summary>
/// The player's settings for one job type: the job avatar chosen for it.
/// </summary>
public class UserJobTypeParameterUi : Context
{
	public int JobTypeId { get; set; }
	public int JobAvatarId { get; set; }

	public void SetProperties(Dictionary<string, object> dic)
	{
		JobTypeId = dic.GetInt("jobTypeId");
		JobAvatarId = dic.GetInt("jobAvatarId");
	}

	/// <summary>
	/// Copies every value onto target.
	/// </summary>
	public void GetDeepCopy(UserJobTypeParameterUi target)
	{
		foreach (PropertyInfo property in typeof(UserJobTypeParameterUi).GetProperties())
			property.SetValue(target, property.GetValue(this));
	}
}
