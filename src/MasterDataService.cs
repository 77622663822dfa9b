using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// What the menus ask of the master data beyond a single row: evolutions and the jobs behind the
/// job avatars.
/// </summary>
public class MasterDataService
{
	static MasterDataService obj;

	public static MasterDataService Instance
	{
		get
		{
			if (obj == null)
			{
				obj = new MasterDataService();
			}
			return obj;
		}
	}

	/// <summary>
	/// The material card ids an evolution of the card takes, an id once for each copy needed; null
	/// when the card does not evolve.
	/// </summary>
	public List<int> GetEvolutionMaterialList(int cardId)
	{
		IDictionary evolution = MasterDataLoadManager.LoadEvolutionData(cardId);
		if (evolution == null)
		{
			return null;
		}

		List<int> materialList = new List<int>();
		foreach (object materialId in evolution.GetList("materialCardIdList"))
		{
			materialList.Add(Convert.ToInt32(materialId));
		}
		return materialList;
	}

	/// <summary>
	/// The card this card evolves into; -1 when it does not evolve.
	/// </summary>
	public int GetEvolutionTargetId(int cardId)
	{
		IDictionary evolution = MasterDataLoadManager.LoadEvolutionData(cardId);
		return (evolution != null) ? evolution.GetInt("evolutionCardId") : -1;
	}

	/// <summary>
	/// The job a job avatar belongs to; 0 when there is no such avatar.
	/// </summary>
	public int GetJobId(int jobAvatarId)
	{
		IDictionary jobAvatar = FindJobAvatar("id", jobAvatarId);
		return (jobAvatar != null) ? jobAvatar.GetInt("jobId") : 0;
	}

	/// <summary>
	/// The avatar model a job shows; 0 when the job has none.
	/// </summary>
	public int GetAvatarIdByJobId(int jobId)
	{
		IDictionary jobAvatar = FindJobAvatar("jobId", jobId);
		return (jobAvatar != null) ? jobAvatar.GetInt("avatarId") : 0;
	}

	IDictionary FindJobAvatar(string key, int value)
	{
		foreach (IDictionary jobAvatar in MasterDataLoadManager.LoadJobAvatarList())
		{
			if (jobAvatar.GetInt(key) == value)
			{
				return jobAvatar;
			}
		}
		return null;
	}
}
