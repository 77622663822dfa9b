/*
 * Computes a heal for a recovery skill and adds it as a RECOVERY entry with usual tolerance. The
 * heal sums the main value, the attacker's base and added healing and the flat sub-skill bonus. It
 * is then scaled by the PVP recovery rate, the combo bonus, the recovery potential and the
 * sub-skill rate, and truncated to an integer.
 */
using UnityEngine;

namespace Skill
{
    public class RecSkill : ISkillBehavior
    {
        public RecSkill()
        {
        }

        public override BattleDamageOffsetList Run(BattleDamageOffsetList data, IBattleObject attacker, IBattleObject target, CommonSkillData skill, MonsterData card, MonsterSkillHelper skillHelPer)
        {

            int mainValue = skill.MainSkill.GetMainValue();
            AppConfig.ATTRIBUTE atr;
            if (card != null)
            {
                atr = card.Attribute;
            }
            else
            {
                atr = attacker.GetAtkAttribute();
            }

            int baseHealpoint = attacker.GetBaseRec();

            int paramValue = 0;

            if (skill.MainSkill.SkillType == SkillTypes.RECOVERY)
            {
                paramValue += attacker.GetStatusDataService().GetParamValue(SkillTypes.SP_REC_BUF);

            }

            // The SP_REC_BUF total is a percentage with a floor of 1x, and it is multiplied in
            // twice below, so 150 heals 2.25x.
            float isPotentianRate = paramValue / 100f;

            if (isPotentianRate < 1f)
            {
                isPotentianRate = 1f;
            }

            float last = 0;

            float damage = mainValue + baseHealpoint;

            damage += attacker.GetAddHeel();
            damage += skillHelPer.GetAddValueBySub(skill, skill.SubSkill, attacker,target,atr);
            float SubRate = skillHelPer.GetAddRateBySub(skill.SubSkill, attacker,target,atr) + 1f;

            if (GameManager.IsGameMode(GameManager.GameMode.PVP))
            {
                damage = (damage * GameManager.PVP_REC_RATE);
            }

            //コンボ修正
            float comboRate = (skillHelPer.GetComboCount(attacker, atr) - 1) * (0.2f + GetAddComboRate(skill));

            if (comboRate < 0f)
            {
                comboRate = 0f;
            }

            float comboMod = 1f + comboRate;

            last = damage * comboMod * isPotentianRate * isPotentianRate * SubRate;

            // A negative result becomes 1, but a result of exactly 0 stays 0.
            if (last < 0f)
            {
                last = 1;
            }

            //ダメージ値の計算

            SubDamage d = new SubDamage();
            d.damageType = SkillTypes.RECOVERY;
            d.target = target;

            int heal = (int)last;

            d.param = heal;

            d.tolerance = Tolerance.Usually;

            data.AddMain(d);

            return data;
        }



        /// <summary>
        /// Missing HP times the DAMAGE_BUF percentage: with 1000 max HP, 600 current HP and a buff
        /// of 10, the bonus is 40.
        /// </summary>
        private int GetAddDamageBuf(IBattleObject attacker, CommonSkillData skill)
        {

            int missingHP = (attacker.GetMaxHp() - attacker.GetHp());

            int addDamageBuff = skill.GetAddSubValue(SkillTypes.DAMAGE_BUF);

            float addDamageBuff2 = addDamageBuff / 100f;

            int add = (int)(missingHP * addDamageBuff2);

            return add;
        }

        private float GetAddComboRate(CommonSkillData skill)
        {
            int addComboRate = skill.GetAddSubValue(SkillTypes.CHAIN_BUFF);

            float addComboRate2 = addComboRate / 100f;

            return addComboRate2;
        }

        public virtual int GetAtk(IBattleObject attacker)
        {
            return 0;
        }

        public virtual int GetDef(IBattleObject atk, IBattleObject def, CommonSkillData skill, AppConfig.ATTRIBUTE atr,MonsterSkillHelper skillHelper)
        {
            return 0;
        }
    }
}
