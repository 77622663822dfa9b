/*
 * Turns one skill use into a list of battle damage entries. GetDamageData works out the attribute
 * and the target list, and redirects a lone attack or debuff to a protector. It then runs the main
 * skill through a table of behaviour objects keyed by skill type, adds sub-skill effects through
 * AddSubSkill, AddSubData and GetSubData, and adds self damage from status. Each behaviour
 * receives this helper, whose public methods give chain counts, conditions, bonus values and
 * attribute multipliers. protectMGr and protecter are per-call state that GetDamageData sets
 * before dispatch.
 */
using UnityEngine;

using System.Collections.Generic;
using MasterData;
namespace Skill
{
    //スキルダメージ処理クラス
    [System.Serializable]
    public class MonsterSkillHelper
    {
        const float PVP_BUF_RATE = 1.0f;
       
        /// <summary>
        /// Round and chain record given at construction; GetComboCount and GetTurn both read it.
        /// </summary>
        BattleRoundData battleRoundData;

        /// <summary>
        /// Dispatch table from main skill type to behaviour. Several types share one behaviour
        /// class, and a type with no entry here makes Run log an error and return the list
        /// unchanged.
        /// </summary>
        private Dictionary<SkillTypes, ISkillBehavior> skillDict = new Dictionary<SkillTypes, ISkillBehavior>();

        /// <summary>
        /// ProtectSkill calls Add on this for PROTECT main skills. GetDamageData sets it to the
        /// protect manager it is given.
        /// </summary>
        public ProtectManager protectMGr;
        /// <summary>
        /// Read for the tutorial check in AddSubSkill; the constructor also reads AttackDataManager
        /// from it, so it must be non-null.
        /// </summary>
        public GameManager game;

        /// <summary>
        /// Supplies card usage counts for the card conditions in IsCondition and the card-based
        /// bonuses in GetAddValueBySub.
        /// </summary>
        public AttackDataManager attackDataManager;

        //protect
        public ProtectManager.ProtectData protecter;

        //クリティカル判定用List
        public List<int> criticalIdList = new List<int>();

        /// <param name="inBattleRoundData">バトルのラウンド数を記録するデータクラス</param>
        public MonsterSkillHelper(BattleRoundData inBattleRoundData, GameManager game)
        {
            battleRoundData = inBattleRoundData;
            this.game = game;
            attackDataManager = game.AttackDataManager;

            // Dictionary.Add throws on a duplicate key, so each type may appear only once.
            // FIX_DAMAGE, CARD_PYS_DAMAGE, ENEMY_HP_RATE_DAMAGE and MAGIC_SWORD all reuse
            // PysDamageSkill, and the buff, debuff, status and shield types share
            // StateUpDownSkill.
            skillDict.Add(SkillTypes.FIX_DAMAGE, new PysDamageSkill());
            skillDict.Add(SkillTypes.PYS_DAMAGE, new PysDamageSkill());
            skillDict.Add(SkillTypes.CARD_PYS_DAMAGE, new PysDamageSkill());
            skillDict.Add(SkillTypes.ENEMY_HP_RATE_DAMAGE, new PysDamageSkill());
            skillDict.Add(SkillTypes.MAGIC_DAMAGE, new MagDamageSkill());
            skillDict.Add(SkillTypes.MAGIC_SWORD, new PysDamageSkill());
            skillDict.Add(SkillTypes.RECOVERY, new RecSkill());
            skillDict.Add(SkillTypes.PYS_ATK_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.MAG_ATK_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.PYS_DEF_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.MAG_DEF_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.PYS_ATK_DEBUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.ALL_ATK_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.ALL_ATK_DEBUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.ALL_DEF_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.ALL_DEF_DEBUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.ONE_TARGET_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.COLLECT_PYS_ATK, new StateUpDownSkill());
            skillDict.Add(SkillTypes.MAG_ATK_DEBUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.PYS_DEF_DEBUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.MAG_DEF_DEBUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.RECOVERY_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.RECOVERY_DEBUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.POISON, new StateUpDownSkill());
            skillDict.Add(SkillTypes.REGENERATION, new StateUpDownSkill());
            skillDict.Add(SkillTypes.COUNTER_PYS, new StateUpDownSkill());
            skillDict.Add(SkillTypes.COUNTER_MAG, new StateUpDownSkill());
            // PROTECT is the only type routed to ProtectSkill, which reads protectMGr, so it
            // depends on GetDamageData having set that field first.
            skillDict.Add(SkillTypes.PROTECT, new ProtectSkill());
            skillDict.Add(SkillTypes.HOLD_ON_HP, new StateUpDownSkill());
            skillDict.Add(SkillTypes.COST_DOWN, new StateUpDownSkill());
            skillDict.Add(SkillTypes.SP_FIRE_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.SP_WIND_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.SP_ICE_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.SP_HOLY_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.SP_DERK_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.SP_PYS_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.SP_MAG_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.SP_REC_BUF, new StateUpDownSkill());
            skillDict.Add(SkillTypes.MESSAGE_SKILL, new StateUpDownSkill());
            skillDict.Add(SkillTypes.ATR_CHANGE, new StateUpDownSkill());
            skillDict.Add(SkillTypes.RECOVERY_DAMAGE_VALUE_STATE, new StateUpDownSkill());
            skillDict.Add(SkillTypes.MY_DAMAGE, new StateUpDownSkill());
            skillDict.Add(SkillTypes.MY_DAMAGE_RATE, new StateUpDownSkill());
            skillDict.Add(SkillTypes.ALL_SHIELD, new StateUpDownSkill());
            skillDict.Add(SkillTypes.PYS_SHIELD, new StateUpDownSkill());
            skillDict.Add(SkillTypes.MAG_SHIELD, new StateUpDownSkill());
        }

        /// <summary>
        /// 同じ属性を何回使ったか
        /// </summary>
        public int GetComboCount(IBattleObject attacker, AppConfig.ATTRIBUTE atr)
        {
            // Chain count for this attacker and attribute. The combo scaling in GetSubData
            // multiplies by (count - 1), so a count of 1 gives no bonus.
            return battleRoundData.GetChainCount(attacker, atr);
        }

        /// <summary>
        /// 現在何ターン目か
        /// </summary>
        public int GetTurn()
        {
            // In PvP the round count is halved with integer division: round 5 gives turn 2, and
            // round 1 gives turn 0.
            if (GameManager.IsGameModePvp())
            {
                return battleRoundData.GetRoundCunt() / 2;
            }

            return battleRoundData.GetRoundCunt();
        }

        /// <summary>
		/// スキルデータから、計算してダメージ量を算出する
		/// </summary>
		private BattleDamageOffsetList Run(BattleDamageOffsetList data, IBattleObject attacker, IBattleObject target, CommonSkillData skill, MonsterData card)
        {
            // A null skill or an Id of 0 is logged and treated as no skill, and the list is
            // returned as it is.
            if (skill == null || skill.Id == 0)
            {
                Debug.LogError("SkillNull");
                return data;
            }
            
            CommonMainSkillData mainSkill = skill.MainSkill;

            // Types with no table entry, such as ALL_TARGET or DRAW, are logged and skipped
            // instead of throwing.
            if (!skillDict.ContainsKey(mainSkill.SkillType))
            {
                Debug.LogError("NotFindSkillType:" + mainSkill.SkillType);
                return data;
            }
            
            // The helper passes itself so that the behaviour can reach protectMGr and the
            // condition and bonus methods.
            return skillDict[mainSkill.SkillType].Run(data, attacker, target, skill, card, this);
        }

        /// <summary>
        /// targets[0] must exist, because it is used for the protector lookup, the ALL_TARGET
        /// condition and the sub-skill anchor. myObj and enemys supply the wide target sets, and
        /// the same damageList is filled and returned.
        /// </summary>
        public BattleDamageOffsetList GetDamageData(BattleDamageOffsetList damageList, IBattleObject attacker, IBattleObject[] targets, CommonSkillData skill, MonsterData card, List<IBattleObject> myObj, List<IBattleObject> enemys, ProtectManager protectManager)
        {
            if (skill == null)
            {
                Debug.LogWarning("Skill NULL");
                return damageList;
            }

            AppConfig.ATTRIBUTE atr = AppConfig.ATTRIBUTE.NORMAL;

            // The card's attribute wins when a card is given; otherwise the attacker's attack
            // attribute is used. This attribute drives the chain counts and conditions for the
            // whole call.
            if (card == null)
            {
                atr = attacker.GetAtkAttribute();
            }
            else
            {
                atr = card.Attribute;
            }

            // Stored before any dispatch, because ProtectSkill reads protectMGr during Run.
            protectMGr = protectManager;
            // The protector is chosen against the first target only; null means there is no
            // redirect.
            protecter = protectManager.GetProtector(targets[0], skill);
            List<IBattleObject> targetList = new List<IBattleObject>();

            //ターゲットを配列からListに変更
            foreach (IBattleObject t in targets)
            {
                targetList.Add(t);
            }

            //全体ターゲット?
            foreach (CommonSubSkillData subSkill in skill.SubSkill)
            {
                // A passing ALL_TARGET sub-skill replaces the list. It takes every living ally
                // when the main skill targets MY or ALLY_ONE, and every living enemy otherwise.
                if (IsCondition(subSkill, attacker, targets[0], atr) && subSkill.SkillType == SkillTypes.ALL_TARGET)
                {
                    targetList = new List<IBattleObject>();
                    if (skill.MainSkill.TargetType == TargetTypes.MY || skill.MainSkill.TargetType == TargetTypes.ALLY_ONE)
                    {
                        foreach (IBattleObject t in myObj)
                        {
                            if (t.IsAlive())
                            {
                                targetList.Add(t);
                            }
                        }
                    }
                    else
                    {
                        foreach (IBattleObject t in enemys)
                        {
                            if (t.IsAlive())
                            {
                                targetList.Add(t);
                            }
                        }
                    }
                }
            }

           

            foreach (IBattleObject t in targetList)
            {
                // Dead targets get no main entry.
                if (t.IsAlive())
                {
                    // With a protector, a lone target of an attack or debuff skill is swapped out:
                    // Run is called against protecter.defender instead, and continue skips the
                    // normal Run for t. Multi-target skills and other skill kinds take the normal
                    // path.
                    if (protecter != null)
                    {
                        //かばう時の処理
                        if (skill.IsAttackSkill() || skill.IsDebufSkill())
                        {
                            //シングルのみ
                            if (targetList.Count == 1)
                            {
                                //本来の対象表記
                                damageList = Run(damageList, attacker, protecter.defender, skill, card);

                                // Each entry the list holds for the defender is tagged with the
                                // original target t in its protecter field.
                                foreach (SubDamage damageData in damageList.GetDamageList(protecter.defender))
                                {
                                    damageData.protecter = t;
                                }

                                continue;
                            }
                        }
                    }

                    //ダメージ算出
                    damageList = Run(damageList, attacker, t, skill, card);
                }
            }

            // Sub-skills aim at the defender whenever a protector exists, even when several
            // targets were hit; otherwise they aim at targets[0].
            if (protecter != null)
            {
                damageList = AddSubSkill(damageList, skill, attacker, protecter.defender, myObj, enemys, atr);
            }
            else
            {
                damageList = AddSubSkill(damageList, skill, attacker, targets[0], myObj, enemys, atr);
            }

            // An attack main skill costs the attacker HP when it carries MY_DAMAGE. The status
            // value is added as a flat PYS_DAMAGE main entry on the attacker itself.
            if (skill.MainSkill.IsAttackSkill() && attacker.GetStatusDataService().GetParamValue(SkillTypes.MY_DAMAGE) > 0)
            {
                int add = attacker.GetStatusDataService().GetParamValue(SkillTypes.MY_DAMAGE);
                SubDamage data = new SubDamage();
                data.damageType = SkillTypes.PYS_DAMAGE;
                data.param = add;
                data.target = attacker;
                data.targetType = TargetTypes.MY;
                damageList.AddMain(data);
            }

            // MY_DAMAGE_RATE is a percentage of max HP: a value of 10 on an attacker with 500 max
            // HP adds a 50 point self hit. Both self hits can apply in the same call.
            if (skill.MainSkill.IsAttackSkill() && attacker.GetStatusDataService().GetParamValue(SkillTypes.MY_DAMAGE_RATE) > 0)
            {
                int add = (int)(attacker.GetStatusDataService().GetParamValue(SkillTypes.MY_DAMAGE_RATE) / 100.0f * attacker.GetMaxHp());
                SubDamage data = new SubDamage();
                data.damageType = SkillTypes.PYS_DAMAGE;
                data.param = add;
                data.target = attacker;
                data.targetType = TargetTypes.MY;
                damageList.AddMain(data);
            }

            // Orders the main entries by descending partsId.
            damageList.GetMainList().Sort(ComparePartsId);

            return damageList;
        }

        /// <summary>
        /// Returns next minus current, so a larger partsId sorts first: ids 1 and 3 compare as 2,
        /// which places 3 before 1.
        /// </summary>
        private int ComparePartsId(SubDamage obj, SubDamage obj2)
        {
            SubDamage current = obj;
            SubDamage next = obj2;

            int res = next.target.partsId - current.target.partsId;

            return res;
        }

        //生きている対象に直す
        private IBattleObject GetAriveObject(List<IBattleObject> list)
        {
            // List.Find returns the first entry with HP above zero, or null when none is alive.
            return list.Find(t => t.GetHp() > 0);
        }

        /// <summary>
        /// データにダメージを入れたデータを返す
        /// </summary>
        /// <param name="totalDamage">全体ダメージ量(吸収用)</param>
        private SubDamage GetSubData(IBattleObject attacker, IBattleObject target, CommonSubSkillData subSkill, int totalDamage, AppConfig.ATTRIBUTE atr)
        {
            //ダメージクラス作成
            SubDamage data = new SubDamage();

            //デフォルトは等倍
            data.tolerance = Tolerance.Usually;

            // Starts from the sub-skill's main value and turn; the branches below rescale or
            // replace param.
            data.damageType = subSkill.SkillType;
            data.target = target;
            data.param = subSkill.GetMainValue();
            data.turn = subSkill.Turn;

            // In PvP each category check recomputes param from the raw main value. When a
            // sub-skill matches several categories, the last matching check wins.
            if (GameManager.IsGameMode(GameManager.GameMode.PVP))
            {
                if (subSkill.IsAtkBufSkill())
                {
                    data.param = (int)(subSkill.GetMainValue() * GameManager.PVP_ATK_BUF_RATE);
                }

                if (subSkill.IsDefBufSkill())
                {
                    data.param = (int)(subSkill.GetMainValue() * GameManager.PVP_DEF_BUF_RATE);
                }

                if (subSkill.IsAtkDebufSkill())
                {
                    data.param = (int)(subSkill.GetMainValue() * GameManager.PVP_ATK_DEBUF_RATE);
                }

                if (subSkill.IsDefDebufSkill())
                {
                    data.param = (int)(subSkill.GetMainValue() * GameManager.PVP_DEF_DEBUF_RATE);
                }

                if (subSkill.IsRecSkill())
                {
                    data.param = (int)(subSkill.GetMainValue() * GameManager.PVP_REC_RATE);
                }

                if (subSkill.IsRecBufSkill())
                {
                    data.param = (int)(subSkill.GetMainValue() * GameManager.PVP_REC_BUF_RATE);
                }

                if (subSkill.IsAttackSkill())
                {
                    data.param = (int)(subSkill.GetMainValue() * GameManager.PVP_ATTACK_RATE);
                }
            }

            // DRAW's Turn is overwritten on the sub-skill object itself. The later data.turn
            // assignment reads it again, so DRAW ends with a turn of 2.
            if (subSkill.SkillType == SkillTypes.DRAW)
            {
                subSkill.Turn = 2;//修正
            }

            //公式など修正
            if (!subSkill.IsAtkBufSkill() && !subSkill.IsAtkDebufSkill() && !subSkill.IsDefBufSkill() && !subSkill.IsDefDebufSkill())
            {
                // Non-buff sub-skills from JOB attackers, or any attacker in PvP, get a
                // multiplicative bonus of 20 percent for each chain beyond the first: chain 3
                // turns 100 into 140. DRAW and DRAW_DOWN are exempt.
                if (attacker.GetKind() == GameConfig.ACTOR_KIND.JOB || GameManager.IsGameModePvp())
                {
                    if (subSkill.SkillType != SkillTypes.DRAW && subSkill.SkillType != SkillTypes.DRAW_DOWN)
                    {
                        data.param = (int)(data.param * (((GetComboCount(attacker, atr) - 1) * 0.2f) + 1.0f));
                    }
                }
            }
            else
            {
                // Buff and debuff values get an additive bonus of 20 for each extra chain instead:
                // chain 3 adds 40.
                if (attacker.GetKind() == GameConfig.ACTOR_KIND.JOB || GameManager.IsGameModePvp())
                {
                    data.param += (GetComboCount(attacker, atr) - 1) * 20;
                }
            }

            // RECOVERY replaces everything above. heal is (added heal + base recovery + main
            // value) times the chain factor, then scaled in PvP: 20 + 30 + 50 at chain 2 gives
            // 120. Unlike the bonus above, this chain factor applies to every attacker kind.
            if (subSkill.SkillType == SkillTypes.RECOVERY)
            {
                float rec = attacker.GetAddHeel() + attacker.GetBaseRec();
                rec += subSkill.GetMainValue();

                float att = ((GetComboCount(attacker, atr) - 1) * 0.2f + 1.0f);

                float heal = rec * att;

                if (GameManager.IsGameMode(GameManager.GameMode.PVP))
                {
                    heal *= GameManager.PVP_REC_RATE;
                }

                data.param = (int)heal;
            }
            else if (subSkill.SkillType == SkillTypes.RECOVERY_DAMAGE_VALUE)
            {
                data.damageType = SkillTypes.RECOVERY;

                // Heals a percentage of the summed main damage, truncated before PvP scaling: 500
                // damage at a value of 20 gives 100.
                float value = (int)(totalDamage * (subSkill.GetMainValue() / 100.0f));

                if (GameManager.IsGameMode(GameManager.GameMode.PVP))
                {
                    value *= GameManager.PVP_REC_RATE;
                }

                data.param = (int)value;
            }
            else if (attacker.GetStatusDataService().GetParamValue(SkillTypes.RECOVERY_DAMAGE_VALUE_STATE) > 0)
            {
                // When the attacker holds RECOVERY_DAMAGE_VALUE_STATE, any other sub-skill type
                // reaching this point becomes a RECOVERY of that percentage of totalDamage.
                int value = attacker.GetStatusDataService().GetParamValue(SkillTypes.RECOVERY_DAMAGE_VALUE_STATE);

                data.damageType = SkillTypes.RECOVERY;
                data.param = (int)(totalDamage * (value / 100.0f));

                if (GameManager.IsGameMode(GameManager.GameMode.PVP))
                {
                    data.param = (int)(data.param * GameManager.PVP_REC_RATE);
                }
            }

            if (subSkill.SkillType == SkillTypes.REGENERATION)
            {
                // REGENERATION adds the attacker's heal stats to the per-turn amount, and a
                // negative total is raised to 1.
                data.param += attacker.GetAddHeel() + attacker.GetBaseRec();

             if (data.param < 0)
                    data.param = 1;
            }

            if (subSkill.SkillType == SkillTypes.POISON)
            {
                // POISON ignores the main value and uses 10 percent of totalDamage plus half of
                // magic power, with only the base part scaled in PvP. For example, 200 damage with
                // base 40 and added 10 gives 20 + 25 = 45 outside PvP.
                float value = attacker.GetBaseMag();

                if (GameManager.IsGameMode(GameManager.GameMode.PVP))
                {
                    value *= GameManager.PVP_ATTACK_RATE;
                }

                data.param = (int)(totalDamage * 0.1f + (value + attacker.GetAddMag()) * 0.5f);
            }

            // Turn is read again so that DRAW picks up its overwritten value, and REGENERATION
            // gets one extra turn.
            data.turn = subSkill.Turn;
            if (subSkill.SkillType == SkillTypes.REGENERATION)
            {
                data.turn += 1;
            }
            Debug.Log("type:" + data.damageType);
            Debug.Log("value:" + data.param);

            return data;
        }

        /// <summary>
        /// Checks a sub-skill's trigger. Null gives false, NONE gives true, and a condition type
        /// with no case below gives false. Every MORE and LESS comparison is inclusive.
        /// </summary>
        public bool IsCondition(CommonSubSkillData subSkill, IBattleObject attacker, IBattleObject target, AppConfig.ATTRIBUTE atr)
        {
            if (subSkill == null)
            {
                return false;
            }

            if (subSkill.ConditionType == ConditionType.NONE)
            {
                return true;
            }

            bool result = false;

            switch (subSkill.ConditionType)
            {
                case ConditionType.CHAIN_MORE:
                    int chain = GetComboCount(attacker, atr);
                    result = chain >= subSkill.ConditionValue;
                    break;

                case ConditionType.CHAIN_LESS:
                    int chain2 = GetComboCount(attacker, atr);
                    result = chain2 <= subSkill.ConditionValue;
                    break;

                case ConditionType.HP_MORE:
                    // HP conditions compare current HP over max HP with ConditionValue read as a
                    // percentage: 30 of 100 HP passes HP_LESS 50, since 0.3 <= 0.5.
                    float hp = (float)attacker.GetHp() / attacker.GetMaxHp();
                    float minRate = subSkill.ConditionValue / 100.0f;
                    result = hp >= minRate;
                    break;

                case ConditionType.HP_LESS:
                    float hp2 = (float)attacker.GetHp() / attacker.GetMaxHp();
                    float maxRate = subSkill.ConditionValue / 100.0f;
                    result = hp2 <= maxRate;
                    break;

                case ConditionType.TURN_MORE:
                    // Turn conditions use GetTurn, so in PvP they compare against the halved round
                    // count.
                    int cur_turn = GetTurn();
                    result = cur_turn >= subSkill.ConditionValue;
                    break;

                case ConditionType.TURN_LESS:
                    int cur_turn2 = GetTurn();
                    result = cur_turn2 <= subSkill.ConditionValue;
                    break;

                case ConditionType.ENEMY_POISON:
                    result = target.GetStatusDataService().GetParamNum(SkillTypes.POISON) > 0;
                    break;

                case ConditionType.MY_POISON:
                    result = attacker.GetStatusDataService().GetParamNum(SkillTypes.POISON) > 0;
                    break;

                case ConditionType.MY_CARD_MORE:
                    // Card conditions use counts for the attacker; the ATTRIBUTE variants also
                    // pass the resolved attribute.
                    result = attackDataManager.GetUseCardNum(attacker) >= subSkill.ConditionValue;
                    break;
                case ConditionType.MY_CARD_LESS:
                    result = attackDataManager.GetUseCardNum(attacker) <= subSkill.ConditionValue;
                    break;
                case ConditionType.ATTRIBUTE_CARD_MORE:
                    result = attackDataManager.GetUseCardNum(attacker, atr) >= subSkill.ConditionValue;
                    break;
                case ConditionType.ATTRIBUTE_CARD_LESS:
                    result = attackDataManager.GetUseCardNum(attacker, atr) <= subSkill.ConditionValue;
                    break;
                case ConditionType.SUPPORT_CARD_MORE:
                    result = attackDataManager.GetUseCardSuport(attacker) >= subSkill.ConditionValue;
                    break;
                case ConditionType.SUPPORT_CARD_LESS:
                    result = attackDataManager.GetUseCardSuport(attacker) <= subSkill.ConditionValue;
                    break;
                case ConditionType.MY_DISTURB_MORE:
                    result = attackDataManager.GetUseCardDisturb(attacker) >= subSkill.ConditionValue;
                    break;
                case ConditionType.TARGET_ATR_FIRE:
                    result = target.GetDefAttribute() == AppConfig.ATTRIBUTE.FIRE;
                    break;
                case ConditionType.TARGET_ATR_ICE:
                    result = target.GetDefAttribute() == AppConfig.ATTRIBUTE.WATER;
                    break;
                case ConditionType.TARGET_ATR_WIND:
                    result = target.GetDefAttribute() == AppConfig.ATTRIBUTE.WIND;
                    break;
                case ConditionType.TARGET_ATR_LIGHT:
                    result = target.GetDefAttribute() == AppConfig.ATTRIBUTE.HOLY;
                    break;
                case ConditionType.TARGET_ATR_DARK:
                    result = target.GetDefAttribute() == AppConfig.ATTRIBUTE.DARK;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Adds one sub-skill result for one target under sub-skill index i. mainParam is the
        /// summed main value, and it reaches GetSubData as totalDamage.
        /// </summary>
        private void AddSubData(BattleDamageOffsetList damage, int i, IBattleObject attacker, IBattleObject target, CommonSubSkillData subSkill, int mainParam, AppConfig.ATTRIBUTE atr, bool isSuccess)
        {

            //条件不成立ならここで弾く(回復サブなら、通常は弾く)
            if (subSkill != null && subSkill.ConditionType != ConditionType.NONE && !IsCondition(subSkill, attacker, target, atr))
            {
                // A failed trigger drops the effect for this target only; each target is checked
                // on its own.
                return;
            }

            // On a failed rate roll, STOP is still recorded, as NOT_STOP, so that it appears with
            // no effect. Every other type is dropped.
            if (isSuccess == false)
            {
                //停止系なら登録するが、効果は無しにする
                if (subSkill.SkillType == SkillTypes.STOP)
                {
                    SubDamage stopData = GetSubData(attacker, target, subSkill, mainParam, atr);
                    //タイプを
                    stopData.damageType = SkillTypes.NOT_STOP;
                    damage.AddSub(i, stopData);
                }

                return;
            }

            //回復メインなら、回復値をメインに足し合わす
            if (damage.GetMainList().Count> 0 && damage.GetMainList()[0].damageType == SkillTypes.RECOVERY && subSkill.SkillType == SkillTypes.RECOVERY)
            {
                // When the first main entry is a heal and the sub-skill is RECOVERY, the extra
                // heal joins the main list for a living target. Its param is the raw main value,
                // which replaces what GetSubData computed.
                if (target != null && target.IsAlive())
                {
                    SubDamage recoveryData = GetSubData(attacker, target, subSkill, mainParam, atr);
                    recoveryData.param = subSkill.GetMainValue();
                    recoveryData.tolerance = Tolerance.Usually;
                    damage.AddMain(recoveryData);
                }
            }
            else
            {
                // Otherwise the result is filed in the sub list under index i.
                damage.AddSub(i, GetSubData(attacker, target, subSkill, mainParam, atr));
            }
        }

        /// <summary>
        /// Rolls each sub-skill once and applies it to its target set; tutorial battles get no sub
        /// effects.
        /// </summary>
        private BattleDamageOffsetList AddSubSkill(BattleDamageOffsetList damage, CommonSkillData skill, IBattleObject attacker, IBattleObject target, List<IBattleObject> myObj, List<IBattleObject> enemys, AppConfig.ATTRIBUTE atr)
        {

            if (game.isTutorial)
            {
                return damage;
            }

            //メインのダメージ合算
            int mainParam = 0;
           
            // The summed main params become totalDamage for the heal-from-damage and poison
            // amounts: main entries of 120 and 80 give 200.
            if (damage.GetMainList() != null)
            {
                foreach (SubDamage data in damage.GetMainList())
                {
                    mainParam += data.param;
                }
            }

            for (int i = 0; i < skill.SubSkill.Length; i++)
            {

                var subSkill = skill.SubSkill[i];

                // Null entries and an Id of 0 are empty slots. Their index is still used up, so i
                // stays aligned with SubSkill.
                if (subSkill != null && subSkill.Id != 0)
                {
                    //判定演算
                    bool isSuccess = (subSkill.Rate > RandomManager.Range(0, 99));

                    // The rate roll is made once per sub-skill, before the switch, so every target
                    // of an area sub-skill shares one outcome. It succeeds when Rate exceeds the
                    // value from RandomManager.Range(0, 99).
                    switch (subSkill.TargetType)
                    {
                        //ターゲット単体
                        case TargetTypes.ENEMY_ONE:
                            // ENEMY_ONE and ALLY_ONE both use the anchor target that GetDamageData
                            // chose.
                            AddSubData(damage, i, attacker, target, subSkill, mainParam, atr, isSuccess);
                            break;
                        //ターゲットエネミー全体
                        case TargetTypes.ENEMY_ALL:

                            // Area cases loop over every listed object with no IsAlive filter;
                            // AddSubData checks life only for the merged heal.
                            foreach (IBattleObject t in enemys)
                            {
                                AddSubData(damage, i, attacker, t, subSkill, mainParam, atr, isSuccess);
                            }
                            break;
                        case TargetTypes.ALLY_ALL:

                            foreach(IBattleObject t in myObj)
                            {
                                AddSubData(damage, i, attacker, t, subSkill, mainParam, atr, isSuccess);
                            }

                            break;
                        //敵味方全体
                        case TargetTypes.ALL:

                            foreach (IBattleObject t in myObj)
                            {
                                AddSubData(damage, i, attacker, t, subSkill, mainParam, atr, isSuccess);
                            }
                            foreach (IBattleObject t in enemys)
                            {
                                AddSubData(damage, i, attacker, t, subSkill, mainParam, atr, isSuccess);
                            }

                            break;
                        case TargetTypes.ALLY_ONE:
                            AddSubData(damage, i, attacker, target, subSkill, mainParam, atr, isSuccess);
                            break;
                        case TargetTypes.MY:
                            AddSubData(damage, i, attacker, attacker, subSkill, mainParam, atr, isSuccess);
                            break;
                        case TargetTypes.ROOT:
                            // ROOT targets the attacker's parent, or the attacker itself when it
                            // has no parent.
                            if (attacker.parent != null)
                            {
                                AddSubData(damage, i, attacker, attacker.parent, subSkill, mainParam, atr, isSuccess);
                            }
                            else
                            {
                                AddSubData(damage, i, attacker, attacker, subSkill, mainParam, atr, isSuccess);
                            }

                            break;
                        //自分&自分のパーツ
                        case TargetTypes.PARTS:
                            // PARTS takes every ally whose parent is the root, where root is the
                            // attacker's parent or the attacker. The root itself matches only if
                            // its own parent is the root.
                            IBattleObject root = attacker;

                            if (attacker.parent != null)
                            {
                                root = attacker.parent;
                            }

                            foreach (IBattleObject t in myObj)
                            {
                                if (t.parent == root)
                                {
                                    AddSubData(damage, i, attacker, t, subSkill, mainParam, atr, isSuccess);
                                }
                            }

                            break;
                        case TargetTypes.PARTS_1:
                        case TargetTypes.PARTS_2:
                        case TargetTypes.PARTS_3:

                            IBattleObject root2 = attacker;

                            if (attacker.parent != null)
                            {
                                root2 = attacker.parent;
                            }

                            foreach (IBattleObject t in myObj)
                            {
                                // Each enum value v selects partsId v - 7, so an enum value of 9
                                // picks partsId 2 and 11 picks 4. The root test is the same as for
                                // PARTS.
                                if (t.parent == root2 && t.partsId == (2 + ((int)subSkill.TargetType - 9)))
                                {
                                    AddSubData(damage, i, attacker, t, subSkill, mainParam, atr, isSuccess);
                                }
                            }

                            break;
                    }
                }
            }

            return damage;
        }

        /// <summary>
        /// SubSkillから、追加の効果により加算されるダメージ量を算出する
        /// </summary>
        /// <returns>メインスキルから加算するダメージ</returns>
        public float GetAddValueBySub(CommonSkillData mainSkill, CommonSubSkillData[] subSkill, IBattleObject atk, IBattleObject def, AppConfig.ATTRIBUTE atr)
        {
            float result = 0;

            foreach (var ssk in subSkill)
            {
                //サブスキルが有効か調べる
                if (ssk != null)
                {
                    //判定を通過するか調べる
                    if (ssk.ConditionType == ConditionType.NONE || IsCondition(ssk, atk, def, atr))
                    {
                        // Bonuses add up over all passing sub-skills. ADD_SKILL_HP_VALUE is a
                        // percentage of current HP: 30 at 200 HP adds 60.
                        if (ssk.SkillType == SkillTypes.ADD_SKILL_HP_VALUE)
                        {
                            result += (ssk.GetMainValue() / 100.0f) * atk.GetHp();
                        }
                        else if (ssk.SkillType == SkillTypes.PYS_BUF_DAMAGE)
                        {
                            // PYS_BUF_DAMAGE adds a percentage of the attacker's attack buff that
                            // matches the main damage type; any other main type adds nothing.
                            if (mainSkill.MainSkill.SkillType == SkillTypes.PYS_DAMAGE)
                            {
                                result += atk.GetStatusDataService().GetParamValue(SkillTypes.PYS_ATK_BUF) * (ssk.GetMainValue() / 100.0f);
                            }
                            else if (mainSkill.MainSkill.SkillType == SkillTypes.MAGIC_DAMAGE)
                            {
                                result += atk.GetStatusDataService().GetParamValue(SkillTypes.MAG_ATK_BUF) * (ssk.GetMainValue() / 100.0f);
                            }
                        }
                        else if (ssk.SkillType == SkillTypes.CARD_PYS_DAMAGE)
                        {
                            // One card is subtracted and a negative result clamps to 0: 3 team
                            // cards at 50 add 100, and 0 cards add 0.
                            float val = (attackDataManager.GetMyTeamCardNum() - 1) * ssk.GetMainValue();
                            result += val > 0 ? val : 0;
                        }
                        else if (ssk.SkillType == SkillTypes.ENEMY_CARD_REC)
                        {
                            // Enemy card count times the value, with no subtraction or clamp.
                            result += attackDataManager.GetEnemyTeamCardNum() * ssk.GetMainValue();
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// SubSkillから、追加の効果により増加するダメージ量を算出
        /// </summary>
        public float GetAddRateBySub(CommonSubSkillData[] subSkill, IBattleObject atk, IBattleObject def, AppConfig.ATTRIBUTE atr)
        {
            float result = 0;

            foreach (var ssk in subSkill)
            {
                //サブスキルが有効か調べる
                if (ssk != null)
                {
                    //判定を通過するか調べる
                    if (ssk.ConditionType == ConditionType.NONE || IsCondition(ssk, atk, def, atr))
                    {
                        if (ssk.SkillType == SkillTypes.ADD_SKILL_VALUE)
                        {
                            // Percentages are summed as a fraction: 20 and 30 give 0.5. The result
                            // is 0 when no sub-skill applies.
                            result += ssk.GetMainValue() / 100.0f;
                        }
                    }
                }
            }

            return result;
        }

        //有利不利の計算
        public static Tolerance GetTolerance(AppConfig.ATTRIBUTE attack, AppConfig.ATTRIBUTE target)
        {
            // Only the listed pairs differ from Usually. A FIRE attack into WATER gives Strong,
            // and into WIND gives Weakness; WATER and WIND follow the same cycle. DARK and HOLY
            // are each Weakness against the other, and NORMAL and all other pairs fall to Usually.
            switch (attack)
            {
                case AppConfig.ATTRIBUTE.FIRE:

                    switch (target)
                    {
                        case AppConfig.ATTRIBUTE.WATER:
                            return Tolerance.Strong;
                        case AppConfig.ATTRIBUTE.WIND:
                            return Tolerance.Weakness;
                    }

                    break;
                case AppConfig.ATTRIBUTE.WATER:

                    switch (target)
                    {
                        case AppConfig.ATTRIBUTE.WIND:
                            return Tolerance.Strong;
                        case AppConfig.ATTRIBUTE.FIRE:
                            return Tolerance.Weakness;
                    }

                    break;
                case AppConfig.ATTRIBUTE.WIND:

                    switch (target)
                    {
                        case AppConfig.ATTRIBUTE.FIRE:
                            return Tolerance.Strong;
                        case AppConfig.ATTRIBUTE.WATER:
                            return Tolerance.Weakness;
                    }

                    break;
                case AppConfig.ATTRIBUTE.DARK:

                    switch (target)
                    {
                        case AppConfig.ATTRIBUTE.HOLY:
                            return Tolerance.Weakness;
                    }

                    break;
                case AppConfig.ATTRIBUTE.HOLY:

                    switch (target)
                    {
                        case AppConfig.ATTRIBUTE.DARK:
                            return Tolerance.Weakness;
                    }

                    break;
            }

            return Tolerance.Usually;
        }

        //有利不利の倍率返し
        public static float GetToleranceRate(Tolerance tolerance)
        {
            // Strong halves the multiplier and Weakness doubles it, or uses 1.5 in PvP. A FIRE
            // attack on a WIND target therefore scales 100 to 200, or to 150 in PvP.
            switch (tolerance)
            {
                case Tolerance.Strong:
                    return 0.5f;
                case Tolerance.Usually:
                    return 1.0f;
                case Tolerance.Weakness:
                    return GameManager.IsGameModePvp() ? 1.5f : 2.0f; 
            }

            return 1.0f;
        }
        //属性を取得して属性の倍率を返す
        public static float GetToleranceRateAttribute(AppConfig.ATTRIBUTE attack, AppConfig.ATTRIBUTE target)
        {
            // Combines both lookups; ISkillBehavior.GetToleranceRate passes the target's defence
            // attribute as target.
            return GetToleranceRate(GetTolerance(attack, target));
        }
    }
}
