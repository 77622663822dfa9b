using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooses cards and targets for computer-controlled fighters. Scripted card ids and targets, when
/// set, are consumed from the front.
/// </summary>
public class BattleAi
{
	private int[] tutorialSelectId = new int[0];

	private IBattleObject[] _target = new IBattleObject[0];

	/// <summary>
	/// Replaces any earlier script. SincCard consumes one id per call, and an id of 0 ends card
	/// selection.
	/// </summary>
	public void SetSelectCardId(params int[] id)
	{
		tutorialSelectId = id;
	}

	public void SetTarget(params IBattleObject[] target)
	{
		_target = target;
	}

	/// <summary>
	/// Picks uniformly among living members, since Range excludes its upper bound. The list must
	/// contain at least one living member, or indexing the empty result throws.
	/// </summary>
	private IBattleObject GetRondomList(List<IBattleObject> list)
	{
		List<IBattleObject> list2 = list.FindAll((IBattleObject t) => t.IsAlive());
		return list2[UnityEngine.Random.Range(0, list2.Count)];
	}

	/// <summary>
	/// Non-job fighters outside PvP use scripted enemy skills instead. Otherwise cards are played
	/// until none qualify, MasterId is 0, or the cap is reached. The cap is 6, or the script length
	/// captured before any id is consumed.
	/// </summary>
	public AttackData[] Sinc(IBattleObject battleObject, DeckManager Deck, List<IBattleObject> myList, List<IBattleObject> enemyList)
	{
		if (battleObject.GetKindSet().kind != GameConfig.ACTOR_KIND.JOB && !GameManager.IsGameModePvp())
		{
			return EnemySinc(battleObject, myList, enemyList);
		}
		List<AttackData> list = new List<AttackData>();
		MonsterData monsterData = null;
		SelectType selectType = SelectType.ATTACK;
		// Two or more injured allies give REC_ALL and one gives REC. Either setting makes SincCard
		// prefer skill type 3 cards.
		int notMaxHpNum = GetNotMaxHpNum(myList);
		if (notMaxHpNum >= 2)
		{
			selectType = SelectType.REC_ALL;
		}
		else if (notMaxHpNum >= 1)
		{
			selectType = SelectType.REC;
		}
		int num = 0;
		int num2 = (tutorialSelectId.Length <= 0) ? 6 : tutorialSelectId.Length;
		monsterData = SincCard(selectType, battleObject);
		while (monsterData != null && monsterData.MasterId != 0 && num < num2)
		{
			num++;
			List<IBattleObject> list3 = new List<IBattleObject>();
			battleObject.SelectCard(monsterData);
			CommonSkillData skill = monsterData.GetSkill((JobConfig.JOB)battleObject.GetJobType());
			switch (skill.GetTargetType())
			{
			case TargetTypes.ENEMY_ONE:
				if (enemyList.Count > 0)
				{
					// A scripted target list adds its first living entry, or nothing if all are
					// dead. Otherwise a boss at index 0 is always chosen.
					if (_target != null && _target.Length > 0)
					{
						IBattleObject[] target = _target;
						foreach (IBattleObject battleObject2 in target)
						{
							if (battleObject2.IsAlive())
							{
								list3.Add(battleObject2);
								break;
							}
						}
					}
					else if (enemyList[0].isBoss)
					{
						list3.Add(enemyList[0]);
					}
					else
					{
						list3.Add(GetRondomList(enemyList));
					}
				}
				break;
			case TargetTypes.ENEMY_ALL:
				foreach (IBattleObject battleObject9 in enemyList)
				{
					if (battleObject9.IsAlive())
					{
						list3.Add(battleObject9);
					}
				}
				break;
			case TargetTypes.ALL:
				foreach (IBattleObject battleObject10 in myList)
				{
					if (battleObject10.IsAlive())
					{
						list3.Add(battleObject10);
					}
				}
				foreach (IBattleObject battleObject11 in enemyList)
				{
					if (battleObject11.IsAlive())
					{
						list3.Add(battleObject11);
					}
				}
				break;
			case TargetTypes.ALLY_ONE:
				if (_target != null && _target.Length > 0)
				{
					list3.Add(_target[0]);
				}
				else if (monsterData.SkillType == 3)
				{
					list3.Add(FindLowHpObject(myList));
				}
				else
				{
					list3.Add(GetRondomList(myList));
				}
				break;
			case TargetTypes.ALLY_ALL:
				foreach (IBattleObject battleObject7 in myList)
				{
					if (battleObject7.IsAlive())
					{
						list3.Add(battleObject7);
					}
				}
				break;
			case TargetTypes.MY:
				list3.Add(battleObject);
				break;
			case TargetTypes.ROOT:
				if (battleObject.parent != null)
				{
					list3.Add(battleObject.parent);
				}
				else
				{
					list3.Add(battleObject);
				}
				break;
			case TargetTypes.PARTS:
			{
				IBattleObject battleObject3 = battleObject;
				if (battleObject.parent != null)
				{
					battleObject3 = battleObject.parent;
				}
				foreach (IBattleObject battleObject4 in myList)
				{
					if (battleObject4.parent == battleObject3)
					{
						list3.Add(battleObject4);
					}
				}
				break;
			}
			case TargetTypes.PARTS_1:
			case TargetTypes.PARTS_2:
			case TargetTypes.PARTS_3:
			{
				IBattleObject battleObject5 = battleObject;
				if (battleObject.parent != null)
				{
					battleObject5 = battleObject.parent;
				}
				foreach (IBattleObject battleObject6 in myList)
				{
					// Picks partsId = 2 + (target type value - 9), so a type value of 10 selects
					// partsId 3. A dead part is replaced by its parent.
					if (battleObject6.parent == battleObject5 && battleObject6.partsId == (int)(2 + (skill.GetTargetType() - 9)))
					{
						if (battleObject6.IsAlive())
						{
							list3.Add(battleObject6);
						}
						else
						{
							list3.Add(battleObject6.parent);
						}
					}
				}
				break;
			}
			}
			// Each chosen card consumes one scripted target, whatever its target type.
			if (_target != null && _target.Length > 0)
			{
				IBattleObject[] array = new IBattleObject[_target.Length - 1];
				Array.Copy(_target, 1, array, 0, _target.Length - 1);
				_target = array;
			}
			// Marking the card selected makes the IsSelected filter in SincCard skip it on the
			// next pass.
			Deck.SelectCard(monsterData);
			Deck.AddSelectCard(monsterData);
			AttackData item = new AttackData(battleObject, monsterData, skill, list3);
			list.Add(item);
			monsterData = SincCard(selectType, battleObject);
		}
		if (!battleObject.isPlayer)
		{
			Deck.ApplyCard();
		}
		return list.ToArray();
	}

	private int GetNotMaxHpNum(List<IBattleObject> myList)
	{
		int num = 0;
		foreach (IBattleObject my in myList)
		{
			if (my.GetMaxHp() > my.GetHp())
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Returns the living ally with the lowest HP ratio. If none is alive, it falls back to
	/// myList[0].
	/// </summary>
	private IBattleObject FindLowHpObject(List<IBattleObject> myList)
	{
		List<IBattleObject> list = new List<IBattleObject>(myList);
		list.RemoveAll((IBattleObject t) => t.GetHp() <= 0);
		list.Sort(HpSortFunc);
		if (list.Count > 0)
		{
			return list[0];
		}
		return myList[0];
	}

	/// <summary>
	/// Compares HP percentages truncated to int. For example, 50% against 50.6% gives (int)(-0.6) =
	/// 0, so the two count as equal.
	/// </summary>
	private int HpSortFunc(IBattleObject obj, IBattleObject obj2)
	{
		return (int)((float)obj.GetHp() / (float)obj.GetMaxHp() * 100f - (float)obj2.GetHp() / (float)obj2.GetMaxHp() * 100f);
	}

	/// <summary>
	/// Score is (main value × 4 for ALLY_ALL or ENEMY_ALL, else × 1, plus bonus) / cost × type
	/// point, using integer division before the multiply. Example: 30 single-target, bonus 5, cost
	/// 4 gives 35 / 4 = 8, times 10 = 80. Cost must be non-zero.
	/// </summary>
	private int GetScore(MonsterData card, IBattleObject obj)
	{
		if (card == null || card.MasterId == 0)
		{
			return 0;
		}
		CommonSkillData skill = card.GetSkill((JobConfig.JOB)obj.jobType);
		CommonMainSkillData mainSkill = skill.MainSkill;
		int mainValue = mainSkill.GetMainValue();
		int targetTypeRate = (mainSkill.TargetType != TargetTypes.ALLY_ALL && mainSkill.TargetType != TargetTypes.ENEMY_ALL) ? 1 : 4;
		int totalBonusParam = GetTotalBonusParam(card);
		int skillTypePoint = GetSkillTypePoint(card.SkillType);
		return (mainValue * targetTypeRate * 1 + totalBonusParam) / card.Cost * skillTypePoint;
	}

	private int GetTotalBonusParam(MonsterData card)
	{
		int num = 0;
		num += card.BonusPhysicalAttack;
		num += card.BonusPhysicalAttack;
		num += card.BonusHp;
		return num + card.BonusHealPower;
	}

	/// <summary>
	/// Type 6 weighs 20, type 3 (the type REC prefers) weighs 1, and all others weigh 10.
	/// </summary>
	private int GetSkillTypePoint(int skillType)
	{
		switch (skillType)
		{
		case 6:
			return 20;
		case 3:
			return 1;
		default:
			return 10;
		}
	}

	/// <summary>
	/// Builds one attack for a given skill. Random ENEMY_ONE picks only living targets. Random
	/// ALLY_ONE uses RandomManager over the whole list, dead members included. ALL and ENEMY_ALL
	/// include the dead.
	/// </summary>
	public AttackData EnemySincToSelectSkill(CommonSkillData skill, IBattleObject battleObj, List<IBattleObject> myList, List<IBattleObject> enemyList)
	{
		List<IBattleObject> list = new List<IBattleObject>();
		switch (skill.GetTargetType())
		{
		case TargetTypes.ENEMY_ONE:
			if (_target != null && _target.Length > 0)
			{
				list.Add(_target[0]);
			}
			else
			{
				list.Add(GetRondomList(enemyList));
			}
			break;
		case TargetTypes.ALL:
			foreach (IBattleObject my in myList)
			{
				list.Add(my);
			}
			foreach (IBattleObject enemy in enemyList)
			{
				list.Add(enemy);
			}
			break;
		case TargetTypes.ENEMY_ALL:
			foreach (IBattleObject enemy2 in enemyList)
			{
				list.Add(enemy2);
			}
			break;
		case TargetTypes.ALLY_ONE:
			if (_target != null && _target.Length > 0)
			{
				list.Add(_target[0]);
			}
			else
			{
				int index = RandomManager.Range(0, myList.Count);
				list.Add(myList[index]);
			}
			break;
		case TargetTypes.ALLY_ALL:
			foreach (IBattleObject my2 in myList)
			{
				if (my2.IsAlive())
				{
					list.Add(my2);
				}
			}
			break;
		case TargetTypes.MY:
			list.Add(battleObj);
			break;
		case TargetTypes.ROOT:
			if (battleObj.parent != null)
			{
				list.Add(battleObj.parent);
			}
			else
			{
				list.Add(battleObj);
			}
			break;
		case TargetTypes.PARTS:
		{
			IBattleObject battleObject = battleObj;
			if (battleObj.parent != null)
			{
				battleObject = battleObj.parent;
			}
			foreach (IBattleObject my3 in myList)
			{
				if (my3.parent == battleObject && my3.IsAlive())
				{
					list.Add(my3);
				}
			}
			break;
		}
		case TargetTypes.PARTS_1:
		case TargetTypes.PARTS_2:
		case TargetTypes.PARTS_3:
		{
			IBattleObject battleObject2 = battleObj;
			if (battleObj.parent != null)
			{
				battleObject2 = battleObj.parent;
			}
			foreach (IBattleObject battleObject3 in myList)
			{
				if (battleObject3.parent == battleObject2 && battleObject3.partsId == (int)(2 + (skill.GetTargetType() - 9)))
				{
					if (battleObject3.IsAlive())
					{
						list.Add(battleObject3);
					}
					else
					{
						list.Add(battleObject3.parent);
					}
				}
			}
			break;
		}
		}
		if (_target != null && _target.Length > 0)
		{
			IBattleObject[] array = new IBattleObject[_target.Length - 1];
			Array.Copy(_target, 1, array, 0, _target.Length - 1);
			_target = array;
		}
		return new AttackData(battleObj, null, skill, list);
	}

	/// <summary>
	/// Produces one attack per skill returned by GetNextSkill, in that order.
	/// </summary>
	private AttackData[] EnemySinc(IBattleObject battleObj, List<IBattleObject> myList, List<IBattleObject> enemyList)
	{
		EnemyAiMaster[] nextSkill = battleObj.GetNextSkill();
		List<AttackData> list = new List<AttackData>();
		EnemyAiMaster[] array = nextSkill;
		foreach (EnemyAiMaster enemyAiMaster in array)
		{
			list.Add(EnemySincToSelectSkill(enemyAiMaster.Skill, battleObj, myList, enemyList));
		}
		return list.ToArray();
	}

	/// <summary>
	/// Only the given skill is used, so the result always holds exactly one attack.
	/// </summary>
	public AttackData[] EnemySincSelectSkill(CommonSkillData skill, IBattleObject battleObj, List<IBattleObject> myList, List<IBattleObject> enemyList)
	{
		EnemyAiMaster[] nextSkill = battleObj.GetNextSkill();
		List<AttackData> list = new List<AttackData>();
		list.Add(EnemySincToSelectSkill(skill, battleObj, myList, enemyList));
		return list.ToArray();
	}

	/// <summary>
	/// A scripted id is consumed whether or not it is found. A found card is returned without the
	/// cost or selection checks. An id of 0 returns null, which stops Sinc. Any other missing id is
	/// logged and falls back to normal choice.
	/// </summary>
	private MonsterData SincCard(SelectType selectType, IBattleObject battleObj)
	{
		if (tutorialSelectId.Length > 0)
		{
			int cardId = tutorialSelectId[0];
			MonsterData monsterData = Array.Find(battleObj.Deck.GetDrawCardList(), (MonsterData t) => t.MasterId == cardId);
			if (tutorialSelectId.Length > 1)
			{
				int[] array = new int[tutorialSelectId.Length - 1];
				Array.Copy(tutorialSelectId, 1, array, 0, tutorialSelectId.Length - 1);
				tutorialSelectId = array;
			}
			else
			{
				tutorialSelectId = new int[0];
			}
			if (monsterData != null)
			{
				return monsterData;
			}
			if (cardId == 0)
			{
				return null;
			}
			Debug.LogWarning("出そうとしたけど見つからない:" + cardId);
		}
		// Candidates must be affordable with GetConst and not yet selected.
		List<MonsterData> list = new List<MonsterData>();
		foreach (MonsterData drawCard in battleObj.Deck.GetDrawCardList())
		{
			if (drawCard != null && battleObj.GetConst() >= drawCard.Cost && !drawCard.IsSelected())
			{
				list.Add(drawCard);
			}
		}
		if (selectType != SelectType.ATTACK)
		{
			List<MonsterData> list2 = list.FindAll((MonsterData t) => t.SkillType == 3);
			if (list2.Count > 0)
			{
				list = list2;
			}
		}
		// Sorted by descending score. List.Sort is unstable, so cards with equal scores may come
		// in any order.
		list.Sort((MonsterData m1, MonsterData m2) => GetScore(m2, battleObj) - GetScore(m1, battleObj));
		MonsterData result = null;
		if (list.Count > 0)
		{
			result = list[0];
		}
		return result;
	}

    private enum SelectType
    {
        ATTACK,
        REC,
        REC_ALL
    }
}
