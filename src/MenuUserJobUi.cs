/*
 * Keeps the player's jobs, per-job-type parameters and job bonus in one shared instance that is
 * filled from server-style dictionaries. Jobs are rebuilt on each SetProperties call. Job-type
 * parameters are merged by job type instead, so an existing entry is updated in place. The current
 * job is found by going from the main deck's job type to the header's avatar, then to a master job
 * id, then to the job list, so the deck and header data must be loaded first.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class MenuUserJobUi : Context
{
	private static MenuUserJobUi obj;

	private readonly Collection<MenuJobInfoUi> _privateJobCollections =
		new Collection<MenuJobInfoUi>(false);

	private readonly Collection<UserJobTypeParameterUi> _privateJobTypeParameterCollections =
		new Collection<UserJobTypeParameterUi>(false);
	/// <summary>
	/// Bonus object updated in place by SetBonusProperties and returned as-is by GetBonusUi.
	/// </summary>
	public UserJobBonusUi ui = new UserJobBonusUi();

	public static MenuUserJobUi Instance
	{
		get
		{
			if (obj == null)
				obj = new MenuUserJobUi();
			return obj;
		}
	}

	public Collection<MenuJobInfoUi> JobCollections => _privateJobCollections;

	public Collection<UserJobTypeParameterUi> JobTypeParameterCollections => _privateJobTypeParameterCollections;

	public void SetProperties(List<object> userJobList)
	{
		JobCollections.Clear();
		foreach (var data in userJobList)
		{
			var dic = data as Dictionary<string, object>;
			var tUi = new MenuJobInfoUi();
			tUi.SetProperties(dic);
			JobCollections.Add(tUi);
		}
	}

	/// <summary>
	/// Does not clear the collection, so data for job types not in this list is kept.
	/// </summary>
	public void SetJobTypeParameterProperties(List<object> userJobTypeParameterList)
	{
		foreach (var data in userJobTypeParameterList)
		{
			var dic = data as Dictionary<string, object>;
			var tUi = new UserJobTypeParameterUi();
			tUi.SetProperties(dic);
			RegisterJobTypeParameter(tUi);
		}
	}

	/// <summary>
	/// When the job type already exists, GetDeepCopy copies the new data into the stored object and
	/// the new object is dropped. Otherwise the new object is added.
	/// </summary>
	void RegisterJobTypeParameter(UserJobTypeParameterUi tUi)
	{
		for (var i = 0; i < JobTypeParameterCollections.ItemsCount; i++)
		{
			var ui = JobTypeParameterCollections.GetItem(i);
			if (ui.JobTypeId == tUi.JobTypeId)
			{
				tUi.GetDeepCopy(ui);
				return;
			}
		}

		JobTypeParameterCollections.Add(tUi);
	}

	public UserJobTypeParameterUi GetJobTypeParameterByJobTypeId(int tJobTypeId)
	{
		for (var i = 0; i < JobTypeParameterCollections.Count; i++)
		{
			var ui = JobTypeParameterCollections.GetItem(i);
			if (ui.JobTypeId == tJobTypeId)
				return ui;
		}

		return null;
	}

	public void SetBonusProperties(Dictionary<string, object> userJobBonus)
	{
		ui.SetProperties(userJobBonus);
	}

	public UserJobBonusUi GetBonusUi()
	{
		return ui;
	}

	public MenuJobInfoUi GetJob(int jobId)
	{
		for (var i = 0; i < JobCollections.Count; i++)
		{
			var infoUi = JobCollections.GetItem(i);
			if (infoUi.JobId == jobId)
				return infoUi;
		}

		Debug.LogError("JOB INFO UI DO NOT FOUND");
		return null;
	}

	/// <summary>
	/// Sum of Level over all jobs; 0 when there are no jobs.
	/// </summary>
	public int GetSummaryJobLevel()
	{
		var result = 0;
		for (var i = 0; i < JobCollections.Count; i++)
		{
			var infoUi = JobCollections.GetItem(i);
			result += infoUi.Level;
		}

		return result;
	}

	/// <summary>
	/// True whenever the job id is anywhere in the collection.
	/// </summary>
	public bool IsCurrentJobByJobId(int jobId)
	{
		for (var i = 0; i < JobCollections.Count; i++)
		{
			var infoUi = JobCollections.GetItem(i);
			if (infoUi.JobId == jobId)
				return true;
		}

		return false;
	}

	/// <summary>
	/// GetMainDeck returns null when no deck carries the main flag, and its JobTypeId is then read
	/// without a check.
	/// </summary>
	public MenuJobInfoUi GetCurrentSelectedJob()
	{
		var jobTypeId = MenuUserDeckUi.Instance.GetMainDeck().JobTypeId;
		var jobAvatarId = MenuHeaderUi.Instance.GetJobAvatarUi(jobTypeId).JobAvatarId;
		var jobId = MasterDataService.Instance.GetJobId(jobAvatarId);
		return GetJob(jobId);
	}

	/// <summary>
	/// Builds a prefab path from the avatar id of the current job, for example avatar 3 gives
	/// ".../job_3_Control".
	/// </summary>
	public string GetCurrentAvatarPrefabPath()
	{
		var jobTypeId = MenuUserDeckUi.Instance.GetMainDeck().JobTypeId;
		var jobAvatarId = MenuHeaderUi.Instance.GetJobAvatarUi(jobTypeId).JobAvatarId;
		var jobId = MasterDataService.Instance.GetJobId(jobAvatarId);
		var avatarId = MasterDataService.Instance.GetAvatarIdByJobId(jobId);
		return "Assets/29_CommonScene/Resources/Prefabs/JobAvatar/job_" + avatarId + "_Control";
	}

	public string GetAvatarPrefabPathByJobId(int jobId)
	{
		var avatarId = MasterDataService.Instance.GetAvatarIdByJobId(jobId);
		return "Assets/29_CommonScene/Resources/Prefabs/JobAvatar/job_" + avatarId + "_Control";
	}

	public MenuJobInfoUi GetCurrentSelectedJob(int jobTypeId)
	{
		var jobAvatarId = MenuHeaderUi.Instance.GetJobAvatarUi(jobTypeId).JobAvatarId;
		var jobId = MasterDataService.Instance.GetJobId(jobAvatarId);
		return GetJob(jobId);
	}
}
