/*
 * Holds the player's special skills in one shared collection that SetProperties fills from
 * dictionaries and AddSpecialSkillCollections merges into. For each card group, the merge keeps
 * only the highest level. Lookups return the first match, with null, 0 or an empty string when
 * none is found. Dialog helpers pass a snapshot list of the stored skills, and the GetUser...
 * methods return deep copies that callers can change without touching the stored ones.
 */
using System.Collections.Generic;
using UnityEngine;
using EZData;

public class MenuUserSpecialSkillUi : EZData.Context
{
	private static MenuUserSpecialSkillUi obj;

	private readonly EZData.Collection<MenuSpecialSkillUi> _privateSpecialSkillCollections =
		new EZData.Collection<MenuSpecialSkillUi>(false);

	public static MenuUserSpecialSkillUi Instance
	{
		get
		{
			if (obj == null)
				obj = new MenuUserSpecialSkillUi();
			return obj;
		}
	}

	public EZData.Collection<MenuSpecialSkillUi> SpecialSkillCollections => _privateSpecialSkillCollections;

	public void SetProperties(List<object> userSpecialSkillList)
	{
		SpecialSkillCollections.Clear();
		for (var i = 0; i < userSpecialSkillList.Count; i++)
		{
			var map = userSpecialSkillList[i] as Dictionary<string, object>;
			var tSkillUi = new MenuSpecialSkillUi();
			tSkillUi.SetProperties(map);
			SpecialSkillCollections.Add(tSkillUi);
		}
	}

	/// <summary>
	/// For a group that is already stored, the new skill replaces the old one only if its level is
	/// higher, and it is appended at the end. Example: level 2 stored, adding level 3 replaces it,
	/// while adding level 2 changes nothing.
	/// </summary>
	public void AddSpecialSkillCollections(MenuSpecialSkillUi spSkillUi)
	{
		for (var i = 0; i < SpecialSkillCollections.Count; i++)
		{
			var ui = SpecialSkillCollections.GetItem(i);
			if (ui.SpecialCardGroupId == spSkillUi.SpecialCardGroupId)
			{
				if (ui.SpecialCardLevel < spSkillUi.SpecialCardLevel)
				{
					SpecialSkillCollections.Remove(ui);
					break;
				}

				return;
			}
		}

		SpecialSkillCollections.Add(spSkillUi);
	}

	public MenuSpecialSkillUi GetSpecialSkill(int specialCardGroupId)
	{
		for (var i = 0; i < SpecialSkillCollections.Count; i++)
		{
			var tSkillUi = SpecialSkillCollections.GetItem(i);
			if (tSkillUi.SpecialCardGroupId == specialCardGroupId)
				return tSkillUi;
		}

		return null;
	}

	/// <summary>
	/// Returns the group of the first skill with this card id, or 0 if no skill has it.
	/// </summary>
	public int GetSpecialCardGroupId(int cardId)
	{
		for (var i = 0; i < SpecialSkillCollections.Count; i++)
		{
			var tSkillUi = SpecialSkillCollections.GetItem(i);
			if (tSkillUi.CardId == cardId)
				return tSkillUi.SpecialCardGroupId;
		}

		return 0;
	}

	public void CreateSpecialSkillListDialog()
	{
		// A new list of the stored references, so the dialog gets a fixed set even if the
		// collection changes later.
		var list = new List<MenuSpecialSkillUi>();
		for (var i = 0; i < SpecialSkillCollections.Count; i++)
			list.Add(SpecialSkillCollections.GetItem(i));

		SingletonMonoBehaviour<MenuDialogViewModel>.Instance.CreateSpecialSkillListDialog(list, new DialogAdditionalInfo());
	}

	public void CreateSpecialSkillDialog(int cardId)
	{
		var list = new List<MenuSpecialSkillUi>();
		for (var i = 0; i < SpecialSkillCollections.Count; i++)
			list.Add(SpecialSkillCollections.GetItem(i));

		SingletonMonoBehaviour<MenuDialogViewModel>.Instance.CreateSpecialSkillDialog(list, cardId, new DialogAdditionalInfo());
	}

	public void CreateOtherSpecialSkillListDialog(List<MenuSpecialSkillUi> specialSkillList)
	{
		SingletonMonoBehaviour<MenuDialogViewModel>.Instance.CreateSpecialSkillListDialog(specialSkillList, new DialogAdditionalInfo());
	}

	public string GetSpecialSkillNameBySkillId(int skillId)
	{
		for (var i = 0; i < SpecialSkillCollections.Count; i++)
		{
			var tSkillUi = SpecialSkillCollections.GetItem(i);
			if (tSkillUi.SkillId == skillId)
				return tSkillUi.Name;
		}

		return string.Empty;
	}

	public string GetSpecialSkillExplanationBySkillId(int skillId)
	{
		for (var i = 0; i < SpecialSkillCollections.Count; i++)
		{
			var tSkillUi = SpecialSkillCollections.GetItem(i);
			if (tSkillUi.SkillId == skillId)
				return tSkillUi.Explanation;
		}

		return string.Empty;
	}

	public string GetPathSpSkillImageS(int groupId)
	{
		// The group id is padded to four digits, so group 12 becomes ".../S/0012.png".
		return Env.Path.AssetBundleResourceBase + "Textures/SpCard/S/" + groupId.ToString("D4") + ".png";
	}

	/// <summary>
	/// The loaded texture is passed on only when a callback was given.
	/// </summary>
	public void LoadSpSkillImageS(int specialCardGroupId, System.Action<Texture2D> callback)
	{
		var spSkillImagePath = Instance.GetPathSpSkillImageS(specialCardGroupId);
		SingletonMonoBehaviour<AssetBundleLoader>.Instance.Load<Texture2D>(spSkillImagePath, texture =>
		{
			if (callback != null) callback(texture);
		}, false);
	}

	public List<MenuSpecialSkillUi> GetUserSpSkillAll()
	{
		var result = new List<MenuSpecialSkillUi>();
		var userSpSkillList = Instance.SpecialSkillCollections;
		if (userSpSkillList != null)
			for (var i = 0; i < userSpSkillList.Count; i++)
			{
				var uiClone = new MenuSpecialSkillUi();
				userSpSkillList.GetItem(i).GetDeepCopy(uiClone);
				result.Add(uiClone);
			}

		return result;
	}

	public List<MenuSpecialSkillUi> GetUserJobTypeSpSkillAll(JobConfig.JOB jobType)
	{
		var result = new List<MenuSpecialSkillUi>();
		var userSpSkillList = Instance.SpecialSkillCollections;
		if (userSpSkillList != null)
			for (var i = 0; i < userSpSkillList.Count; i++)
			{
				var ui = userSpSkillList.GetItem(i);
				// Skills of job type OTHER are included for every job type.
				if (ui.JobType == jobType || ui.JobType == JobConfig.JOB.OTHER)
				{
					var uiClone = new MenuSpecialSkillUi();
					ui.GetDeepCopy(uiClone);
					result.Add(uiClone);
				}
			}

		return result;
	}
}
