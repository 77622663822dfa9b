/*
 * Keeps a list of timed status effects, each with a type, a param and a remaining turn count.
 * Callers add entries, read the summed param per type, and call Update once per turn to count down
 * and drop expired entries. GetList and SetList convert the list to and from dictionaries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class StatusDataService
{

	[Serializable]
	class StatusData
	{

		[SerializeField]
		SkillTypes type;
		/// <summary>
		/// The param value is held through PropertyCryptor rather than as a plain field.
		/// </summary>
		PropertyCryptor _param = new PropertyCryptor();

		[SerializeField]
		int turn;

		int param
		{
			get
			{
				return _param.GetProperty<int>();
			}
			set
			{
				_param.SetProperty<int>(value);
			}
		}

		public SkillTypes Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		public int Turn
		{
			get
			{
				return turn;
			}
			set
			{
				turn = value;
			}
		}

		public int Param
		{
			get
			{
				return param;
			}
			set
			{
				param = value;
			}
		}


		public void SetData(SkillTypes type, int turn, int param)
		{
			this.type = type;
			this.turn = turn;
			this.param = param;
		}

		public void Update()
		{

			turn--;

		}

		/// <summary>
		/// An entry ends at 0 turns, so one added with 3 turns survives two Update calls and is
		/// removed by the third.
		/// </summary>
		public bool IsEnd()
		{

			return (turn <= 0) ? true : false;

		}
	}

	[SerializeField]
	List<StatusData> list = new List<StatusData>();


	public void ClearStatus()
	{

		list.Clear();

	}

	public IList GetList()
	{
		IList result = new List<object>();


		foreach (StatusData data in list)
		{
			IDictionary status = new Dictionary<string, object>();

			status["type"] = (int)data.Type;
			status["param"] = data.Param;
			status["turn"] = data.Turn;

			result.Add(status);
		}
		return result;
	}

	/// <summary>
	/// Replaces the whole list; note that AddStatus takes param before turn.
	/// </summary>
	public void SetList(IList _list)
	{
		list.Clear();

		for (int i = 0; i < _list.Count; i++)
		{
			IDictionary status = _list.GetDictionary(i);

			AddStatus((SkillTypes)status.GetInt("type"), status.GetInt("param"), status.GetInt("turn"));
		}
	}

	public void AddStatus(SkillTypes type, int param, int turn)
	{
		StatusData d = new StatusData();

		d.Type = type;
		d.Param = param;
		d.Turn = turn;

		list.Add(d);
	}

	public void RemoveStatus(SkillTypes type)
	{
		list.RemoveAll(t => t.Type == type);
	}

	/// <summary>
	/// Treats param as a remaining count: only the first matching entry loses 1, and it is removed
	/// when the count reaches 0.
	/// </summary>
	public void RemoveStatusCountDown(SkillTypes type)
	{
		List<StatusData> find = list.FindAll(t => t.Type == type);

		if (find.Count > 0)
		{
			find[0].Param -= 1;

			if (find[0].Param <= 0)
			{
				list.Remove(find[0]);
			}
		}
	}

	/// <summary>
	/// Entries of the same type stack by summing, and the result is 0 when there are none.
	/// </summary>
	public int GetParamValue(SkillTypes type)
	{
		int param = 0;

		foreach (var data in list.FindAll(t => t.Type == type))
		{
			param += data.Param;
		}

		return param;
	}

	public int GetParamNum(SkillTypes type)
	{

		return list.FindAll(t => t.Type == type).Count;

	}

	public SkillTypes[] GetStatusList()
	{

		List<SkillTypes> types = new List<SkillTypes>();

		foreach (StatusData data in list)
		{
			types.Add(data.Type);
		}

		return types.ToArray();

	}

	public void Update()
	{
		list.ForEach(t => t.Update());

		list.RemoveAll(t => t.IsEnd());
	}
}
