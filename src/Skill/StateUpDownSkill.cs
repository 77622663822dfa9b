/*
 * Builds a buff, debuff or over-time status entry from a skill and adds it to the offset list. The
 * strength starts as the main value plus the flat sub-skill bonus. Poison and recovery types add
 * the attacker's matching status buffs, then the combo bonus, the regeneration heal stats and the
 * PVP rates are applied. The duration is the main skill's turns plus the ADD_TURN sub-skills whose
 * condition holds.
 */
using UnityEngine;

namespace Skill
{
    public class StateUpDownSkill : ISkillBehavior
    {
        public StateUpDownSkill()
        {
        }

        public override BattleDamageOffsetList Run(BattleDamageOffsetList data, IBattleObject attacker, IBattleObject target, CommonSkillData skill, MonsterData card,MonsterSkillHelper skillHelPer)
        {
            AppConfig.ATTRIBUTE atr;

            if (card != null)
            {
                atr = card.Attribute;
            }
            else
            {
                atr = attacker.GetAtkAttribute();
            }

            // The param set here is replaced by the final result before the entry is added.
            SubDamage baff = new SubDamage();
            baff.damageType = skill.MainSkill.SkillType;
            baff.target = target;
            baff.param = skill.MainSkill.GetMainValue();

            
            float baseValue = skill.MainSkill.GetMainValue();
            float addValue = skillHelPer.GetAddValueBySub(skill, skill.SubSkill, attacker, target, atr);
            float addRate = skillHelPer.GetAddRateBySub(skill.SubSkill, attacker, target, atr);

            float result = baseValue + addValue;
            float subRate = addRate + 1f;

            //毒だけ
            if (skill.MainSkill.SkillType == SkillTypes.POISON)
            {
                result += attacker.GetStatusDataService().GetParamValue(SkillTypes.MAG_ATK_BUF);
                result -= attacker.GetStatusDataService().GetParamValue(SkillTypes.MAG_ATK_DEBUF);

                // A negative poison value becomes 1. Tolerance and the sub-skill rate are then
                // applied and truncated, and the PVP attack rate is applied and truncated again.
                if (result < 0)
                {
                    result = 1;
                }

                float toleranceRate = GetToleranceRate(atr, target);

                result = (int)(result * toleranceRate * subRate);

                result = (int)(result * (GameManager.IsGameMode(GameManager.GameMode.PVP) ? GameManager.PVP_ATTACK_RATE : 1f));

            }

            // Recovery and regeneration add the recovery buff and SP_REC_BUF, minus the recovery
            // debuff, as flat values, and a negative total is raised to 1.
            if (skill.MainSkill.SkillType == SkillTypes.RECOVERY || skill.MainSkill.SkillType == SkillTypes.REGENERATION)
            {
                result += attacker.GetStatusDataService().GetParamValue(SkillTypes.RECOVERY_BUF);
                result -= attacker.GetStatusDataService().GetParamValue(SkillTypes.RECOVERY_DEBUF);

                result += attacker.GetStatusDataService().GetParamValue(SkillTypes.SP_REC_BUF);
                
                if (result < 0)
                {
                    result = 1;
                }
            }
            
            // Skills outside the buff and debuff groups scale by 0.2 per combo beyond the first
            // and then by the sub-skill rate, so poison gets subRate twice. Combo 2 with a subRate
            // of 1.1 gives 1.32x.
            if (!(skill.MainSkill.IsAtkBufSkill() || skill.MainSkill.IsAtkDebufSkill() || skill.MainSkill.IsDefBufSkill() || skill.MainSkill.IsDefDebufSkill() || skill.MainSkill.IsRecBufSkill()))
            {
                result = result * ((skillHelPer.GetComboCount(attacker, atr) - 1) * 0.2f + 1f) * subRate;
            }
            else
            {
                // Buffs and debuffs instead gain a flat 20 per extra combo, and only for JOB
                // actors or in PVP.
                if (attacker.GetKind() == GameConfig.ACTOR_KIND.JOB || GameManager.IsGameModePvp())
                {
                    result += (skillHelPer.GetComboCount(attacker, atr) - 1) * 20;

                }
            }

            baff.turn = skill.MainSkill.Turn;

            // Regeneration also adds the attacker's heal stats and lasts one turn longer than its
            // main skill states.
            if(baff.damageType == SkillTypes.REGENERATION)
            {
                result += attacker.GetAddHeel();
                result += attacker.GetBaseRec();

                baff.turn += 1;
            }
            
            // In PVP each matching category multiplies in turn, so a skill in two groups gets both
            // rates.
            if (GameManager.IsGameMode(GameManager.GameMode.PVP))
            {
                
                if (skill.MainSkill.IsAtkBufSkill())
                {
                    result *= GameManager.PVP_ATK_BUF_RATE;
                }

                if (skill.MainSkill.IsDefBufSkill())
                {
                    result *= GameManager.PVP_DEF_BUF_RATE;
                }

                if (skill.MainSkill.IsAtkDebufSkill())
                {
                    result *= GameManager.PVP_ATK_DEBUF_RATE;
                }

                if (skill.MainSkill.IsDefDebufSkill())
                {
                    result *= GameManager.PVP_DEF_DEBUF_RATE;
                }

                if (skill.MainSkill.IsRecSkill())
                {
                    result *= GameManager.PVP_REC_RATE;
                }

                if (skill.MainSkill.IsRecBufSkill())
                {
                    result *= GameManager.PVP_REC_BUF_RATE;
                }
            }

            baff.turn += GetAddTurn(attacker, target, skill, skillHelPer, atr);
            // The final value is truncated to an integer when stored.
            baff.param = (int)result;

            data.AddMain(baff);

            return data;
        }

        /// <summary>
        /// Sums ADD_TURN values from sub-skills that pass IsCondition, which is consulted for every
        /// sub-skill, including those with no condition.
        /// </summary>
        public int GetAddTurn(IBattleObject atk, IBattleObject def, CommonSkillData skill, MonsterSkillHelper skillHelper, AppConfig.ATTRIBUTE atr)
        {
            int per = 0;

            foreach (var subSkill in skill.SubSkill)
            {
                if (subSkill != null)
                {
                    if (skillHelper.IsCondition(subSkill, atk, def, atr))
                    {
                        if (subSkill.SkillType == SkillTypes.ADD_TURN)
                        {
                            per += subSkill.GetMainValue();
                        }
                    }
                }
            }

            return per;
        }
    }
}
