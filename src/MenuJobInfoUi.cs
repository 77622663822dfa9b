using System.Collections.Generic;
using EZData;

/// <summary>
/// One of the player's jobs.
/// </summary>
public class MenuJobInfoUi : Context
{
	public int JobId { get; set; }
	public int Level { get; set; }

	public void SetProperties(Dictionary<string, object> dic)
	{
		JobId = dic.GetInt("jobId");
		Level = dic.GetInt("level");
	}
}
