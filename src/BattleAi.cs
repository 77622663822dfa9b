/*
 * Picks the actions a battle object takes in a turn. Sinc hands non-job objects outside PvP to
 * EnemySinc, which makes one AttackData per skill returned by GetNextSkill. Other objects get
 * cards from SincCard repeatedly, each with targets resolved from the skill's target type and
 * marked as selected in the deck. Scripted sequences set through SetSelectCardId and SetTarget are
 * consumed front-first and override score-based card choice and random targeting. When allies are
 * hurt, card choice narrows to SkillType 3 cards before ranking by GetScore.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleAi
{
	/// <summary>
	/// Scripted card ids, removed one per SincCard call. When non-empty, its length also caps how
	/// many cards Sinc plays.
	/// </summary>
	private int[] tutorialSelectId = new int[0];

	/// <summary>
	/// Scripted targets. Every resolved action drops the first entry, whether or not that entry was
	/// used.
	/// </summary>
	private IBattleObject[] _target = new IBattleObject[0];

	public void SetSelectCardId(params int[] id)
	{
		tutorialSelectId = id;
	}

	public void SetTarget(params IBattleObject[] target)
	{
		_target = target;
	}

	/// <summary>
	/// Picks uniformly among living entries; the list must contain at least one.
	/// </summary>
	private IBattleObject GetRondomList(List<IBattleObject> list)
	{
		List<IBattleObject> alive = list.FindAll((IBattleObject t) => t.IsAlive());
		return alive[UnityEngine.Random.Range(0, alive.Count)];
	}

	public AttackData[] Sinc(IBattleObject battleObject, DeckManager Deck, List<IBattleObject> myList, List<IBattleObject> enemyList)
	{
		if (battleObject.GetKindSet().kind != GameConfig.ACTOR_KIND.JOB && !GameManager.IsGameModePvp())
		{
			return EnemySinc(battleObject, myList, enemyList);
		}
		List<AttackData> list = new List<AttackData>();
		MonsterData monsterData = null;
		SelectType selectType = SelectType.ATTACK;
		// Hurt allies decide the mode: two or more give REC_ALL, one gives REC, none gives ATTACK.
		// For example, HP 50/100, 0/100 and 100/100 count 2, since dead allies are below max too.
		int notMaxHpNum = GetNotMaxHpNum(myList);
		if (notMaxHpNum >= 2)
		{
			selectType = SelectType.REC_ALL;
		}
		else if (notMaxHpNum >= 1)
		{
			selectType = SelectType.REC;
		}
		int playedCount = 0;
		// The cap is taken once, before the loop shrinks tutorialSelectId.
		int maxCards = (tutorialSelectId.Length <= 0) ? 6 : tutorialSelectId.Length;
		monsterData = SincCard(selectType, battleObject);
		while (monsterData != null && monsterData.MasterId != 0 && playedCount < maxCards)
		{
			playedCount++;
			List<IBattleObject> targets = new List<IBattleObject>();
			battleObject.SelectCard(monsterData);
			CommonSkillData skill = monsterData.GetSkill((JobConfig.JOB)battleObject.GetJobType());
			switch (skill.GetTargetType())
			{
			case TargetTypes.ENEMY_ONE:
				if (enemyList.Count > 0)
				{
					if (_target != null && _target.Length > 0)
					{
						foreach (IBattleObject target in _target)
						{
							if (target.IsAlive())
							{
								targets.Add(target);
								break;
							}
						}
					}
					else if (enemyList[0].isBoss)
					{
						targets.Add(enemyList[0]);
					}
					else
					{
						targets.Add(GetRondomList(enemyList));
					}
				}
				break;
			case TargetTypes.ENEMY_ALL:
				foreach (IBattleObject enemy in enemyList)
				{
					if (enemy.IsAlive())
					{
						targets.Add(enemy);
					}
				}
				break;
			case TargetTypes.ALL:
				foreach (IBattleObject ally in myList)
				{
					if (ally.IsAlive())
					{
						targets.Add(ally);
					}
				}
				foreach (IBattleObject enemy in enemyList)
				{
					if (enemy.IsAlive())
					{
						targets.Add(enemy);
					}
				}
				break;
			case TargetTypes.ALLY_ONE:
				if (_target != null && _target.Length > 0)
				{
					targets.Add(_target[0]);
				}
				else if (monsterData.SkillType == 3)
				{
					targets.Add(FindLowHpObject(myList));
				}
				else
				{
					targets.Add(GetRondomList(myList));
				}
				break;
			case TargetTypes.ALLY_ALL:
				foreach (IBattleObject ally in myList)
				{
					if (ally.IsAlive())
					{
						targets.Add(ally);
					}
				}
				break;
			case TargetTypes.MY:
				targets.Add(battleObject);
				break;
			case TargetTypes.ROOT:
				if (battleObject.parent != null)
				{
					targets.Add(battleObject.parent);
				}
				else
				{
					targets.Add(battleObject);
				}
				break;
			case TargetTypes.PARTS:
			{
				IBattleObject root = battleObject;
				if (battleObject.parent != null)
				{
					root = battleObject.parent;
				}
				foreach (IBattleObject part in myList)
				{
					if (part.parent == root)
					{
						targets.Add(part);
					}
				}
				break;
			}
			case TargetTypes.PARTS_1:
			case TargetTypes.PARTS_2:
			case TargetTypes.PARTS_3:
			{
				IBattleObject root = battleObject;
				if (battleObject.parent != null)
				{
					root = battleObject.parent;
				}
				foreach (IBattleObject part in myList)
				{
					// The part id is 2 plus the target type's distance from 9, so a type value of
					// 10 selects part 3. A dead matching part is replaced by its parent.
					if (part.parent == root && part.partsId == (int)(2 + (skill.GetTargetType() - 9)))
					{
						if (part.IsAlive())
						{
							targets.Add(part);
						}
						else
						{
							targets.Add(part.parent);
						}
					}
				}
				break;
			}
			}
			if (_target != null && _target.Length > 0)
			{
				IBattleObject[] rest = new IBattleObject[_target.Length - 1];
				Array.Copy(_target, 1, rest, 0, _target.Length - 1);
				_target = rest;
			}
			// Marks the card both as selected and as added to the selection, so the next SincCard
			// call skips it.
			Deck.SelectCard(monsterData);
			Deck.AddSelectCard(monsterData);
			AttackData attack = new AttackData(battleObject, monsterData, skill, targets);
			list.Add(attack);
			monsterData = SincCard(selectType, battleObject);
		}
		// Non-player objects apply their chosen cards immediately.
		if (!battleObject.isPlayer)
		{
			Deck.ApplyCard();
		}
		return list.ToArray();
	}

	private int GetNotMaxHpNum(List<IBattleObject> myList)
	{
		int count = 0;
		foreach (IBattleObject ally in myList)
		{
			if (ally.GetMaxHp() > ally.GetHp())
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Returns the living ally with the lowest HP percentage, or myList[0] when none is alive.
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

	private int HpSortFunc(IBattleObject obj, IBattleObject obj2)
	{
		// The difference in HP percentage is truncated to an int. For example, 40/100 against
		// 90/100 gives -50, so the first object sorts earlier; gaps under 1% count as ties.
		return (int)((float)obj.GetHp() / obj.GetMaxHp() * 100f - (float)obj2.GetHp() / obj2.GetMaxHp() * 100f);
	}

	/// <summary>
	/// Score is (main value × 4 for all-target skills or × 1 otherwise, plus bonus stats) / Cost ×
	/// type point, with integer division before multiplying. For example, (100×4+20)/2×20 = 4200.
	/// Cost must be nonzero.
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
		int total = 0;
		total += card.BonusPhysicalAttack;
		total += card.BonusPhysicalAttack;
		total += card.BonusHp;
		return total + card.BonusHealPower;
	}

	/// <summary>
	/// Type 6 cards weigh 20, type 3 cards weigh 1, and all others weigh 10.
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
	/// Builds one card-less action for the given skill. Unlike Sinc, ALL and ENEMY_ALL include dead
	/// objects here, and a random ALLY_ONE target may be dead.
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
			foreach (IBattleObject ally in myList)
			{
				list.Add(ally);
			}
			foreach (IBattleObject enemy in enemyList)
			{
				list.Add(enemy);
			}
			break;
		case TargetTypes.ENEMY_ALL:
			foreach (IBattleObject enemy in enemyList)
			{
				list.Add(enemy);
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
			foreach (IBattleObject ally in myList)
			{
				if (ally.IsAlive())
				{
					list.Add(ally);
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
			IBattleObject root = battleObj;
			if (battleObj.parent != null)
			{
				root = battleObj.parent;
			}
			foreach (IBattleObject part in myList)
			{
				if (part.parent == root && part.IsAlive())
				{
					list.Add(part);
				}
			}
			break;
		}
		case TargetTypes.PARTS_1:
		case TargetTypes.PARTS_2:
		case TargetTypes.PARTS_3:
		{
			IBattleObject root = battleObj;
			if (battleObj.parent != null)
			{
				root = battleObj.parent;
			}
			foreach (IBattleObject part in myList)
			{
				if (part.parent == root && part.partsId == (int)(2 + (skill.GetTargetType() - 9)))
				{
					if (part.IsAlive())
					{
						list.Add(part);
					}
					else
					{
						list.Add(part.parent);
					}
				}
			}
			break;
		}
		}
		if (_target != null && _target.Length > 0)
		{
			IBattleObject[] rest = new IBattleObject[_target.Length - 1];
			Array.Copy(_target, 1, rest, 0, _target.Length - 1);
			_target = rest;
		}
		return new AttackData(battleObj, null, skill, list);
	}

	/// <summary>
	/// One AttackData per scheduled skill, in the order GetNextSkill returns them.
	/// </summary>
	private AttackData[] EnemySinc(IBattleObject battleObj, List<IBattleObject> myList, List<IBattleObject> enemyList)
	{
		EnemyAiMaster[] nextSkill = battleObj.GetNextSkill();
		List<AttackData> list = new List<AttackData>();
		foreach (EnemyAiMaster enemyAiMaster in nextSkill)
		{
			list.Add(EnemySincToSelectSkill(enemyAiMaster.Skill, battleObj, myList, enemyList));
		}
		return list.ToArray();
	}

	/// <summary>
	/// Wraps a single action for the given skill in a one-element array.
	/// </summary>
	public AttackData[] EnemySincSelectSkill(CommonSkillData skill, IBattleObject battleObj, List<IBattleObject> myList, List<IBattleObject> enemyList)
	{
		EnemyAiMaster[] nextSkill = battleObj.GetNextSkill();
		List<AttackData> list = new List<AttackData>();
		list.Add(EnemySincToSelectSkill(skill, battleObj, myList, enemyList));
		return list.ToArray();
	}

	/// <summary>
	/// Scripted ids come first. A match in the draw list is returned. An id of 0 returns null,
	/// which ends Sinc's loop. An id that is not found logs a warning and falls through to scored
	/// selection.
	/// </summary>
	private MonsterData SincCard(SelectType selectType, IBattleObject battleObj)
	{
		if (tutorialSelectId.Length > 0)
		{
			int cardId = tutorialSelectId[0];
			MonsterData monsterData = Array.Find(battleObj.Deck.GetDrawCardList(), (MonsterData t) => t.MasterId == cardId);
			if (tutorialSelectId.Length > 1)
			{
				int[] rest = new int[tutorialSelectId.Length - 1];
				Array.Copy(tutorialSelectId, 1, rest, 0, tutorialSelectId.Length - 1);
				tutorialSelectId = rest;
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
		List<MonsterData> list = new List<MonsterData>();
		foreach (MonsterData drawCard in battleObj.Deck.GetDrawCardList())
		{
			// Candidates must be affordable with the object's current cost value and not already
			// selected.
			if (drawCard != null && battleObj.GetConst() >= drawCard.Cost && !drawCard.IsSelected())
			{
				list.Add(drawCard);
			}
		}
		// Any hurt ally narrows candidates to SkillType 3 cards, but only when at least one
		// exists.
		if (selectType != SelectType.ATTACK)
		{
			List<MonsterData> healCards = list.FindAll((MonsterData t) => t.SkillType == 3);
			if (healCards.Count > 0)
			{
				list = healCards;
			}
		}
		// Sorts by descending score, so the highest-scoring card is returned; null if no card
		// qualifies.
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
