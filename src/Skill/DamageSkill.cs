/*
 * Computes one damage hit for a skill and adds it to the offset list. Run adds up the main value,
 * the attacker stats from the overridable hooks GetBaseAtk, GetAddAtk and GetDef, the buffs from
 * the attacker's status service and the sub-skill bonuses from MonsterSkillHelper. It then applies
 * the tolerance, combo, critical, potential and sub-skill multipliers and subtracts defense. Luck,
 * fixed and target-HP-rate skills then overwrite that result. A floor of 1 applies, and the damage
 * type is folded into physical or magic before a SubDamage is added.
 */
using UnityEngine;

namespace Skill
{
    public abstract class DamageSkill : ISkillBehavior
    {
        protected DamageSkill()
        {
        }


        /// <summary>
        /// Maps an attack attribute to the status type whose summed params boost that element; any
        /// attribute not listed gives NONE.
        /// </summary>
        SkillTypes GetTypeToAtr(AppConfig.ATTRIBUTE atr)
        {
            switch (atr)
            {
                case AppConfig.ATTRIBUTE.FIRE:
                    return SkillTypes.SP_FIRE_BUF;
                case AppConfig.ATTRIBUTE.WATER:
                    return SkillTypes.SP_ICE_BUF;
                case AppConfig.ATTRIBUTE.WIND:
                    return SkillTypes.SP_WIND_BUF;
                case AppConfig.ATTRIBUTE.HOLY:
                    return SkillTypes.SP_HOLY_BUF;
                case AppConfig.ATTRIBUTE.DARK:
                    return SkillTypes.SP_DERK_BUF;
                default:
                    return SkillTypes.NONE;
            }
        }

        public override BattleDamageOffsetList Run(BattleDamageOffsetList data, IBattleObject attacker, IBattleObject target, CommonSkillData skill,MonsterData card,MonsterSkillHelper skillHelPer)
        {
            int mainValue = skill.MainSkill.GetMainValue();
            int baseValue = GetBaseAtk(attacker);
            AppConfig.ATTRIBUTE atr;
            // The attribute comes from the card when one is given, otherwise from the attacker.
            if (card != null)
            {
                atr = card.Attribute;
            }
            else {
                atr = attacker.GetAtkAttribute();
            }

            bool isCritical = GetCritical(skill.SubSkill,card);
            // A non-empty critical id list overrides the random roll, and only a card whose
            // MasterId is in the list crits. Find returns 0 when nothing matches, so a non-zero
            // result means the id was found.
            if (skillHelPer.criticalIdList.Count > 0)
            {
                isCritical = false;

                if (card != null && skillHelPer.criticalIdList.Find(t => t == card.MasterId) != 0)
                {
                    isCritical = true;
                }
            }

            int paramValue = attacker.GetStatusDataService().GetParamValue(GetTypeToAtr(atr));

            if (skill.MainSkill.SkillType == SkillTypes.PYS_DAMAGE)
            {
                paramValue += attacker.GetStatusDataService().GetParamValue(SkillTypes.SP_PYS_BUF);
            }

            if (skill.MainSkill.SkillType == SkillTypes.MAGIC_DAMAGE)
            {
                paramValue += attacker.GetStatusDataService().GetParamValue(SkillTypes.SP_MAG_BUF);
            }
            // Summed buff params are percentages turned into a multiplier that is never below 1,
            // so only totals above 100 raise damage: 150 gives 1.5x, while 80 gives 1x.
            float isPotentianRate = paramValue / 100f;

            if (isPotentianRate < 1f) {
                isPotentianRate = 1f;
            }

            float addValue = skillHelPer.GetAddValueBySub(skill, skill.SubSkill, attacker, target, atr);
            // Flat damage before the multipliers: the main value, the subclass base attack, the
            // attacker's damage bonus and the flat sub-skill bonus.
            float damage = mainValue + baseValue + GetAddDamageBuf(attacker, skill) + (addValue);
            float SubRate = skillHelPer.GetAddRateBySub(skill.SubSkill, attacker, target, atr) + 1f;

            if (skill.MainSkill.IsRecSkill() && GameManager.IsGameMode(GameManager.GameMode.PVP))
            {
                damage = (int)(damage * GameManager.PVP_REC_RATE);
            }

            // In PVP the flat value is scaled and truncated to an integer, and fixed damage skips
            // the attack rate.
            if (skill.MainSkill.IsAttackSkill() && GameManager.IsGameMode(GameManager.GameMode.PVP) && skill.MainSkill.SkillType != SkillTypes.FIX_DAMAGE)
            {
                damage = (int)(damage * GameManager.PVP_ATTACK_RATE);
            }


            // The added attack stat comes after the PVP scaling, so the PVP rate does not reduce
            // it.
            damage += GetAddAtk(attacker);

            int guardDamage = (int)(skill.MainSkill.GetMainValue() * (GameManager.IsGameMode(GameManager.GameMode.PVP) ? GameManager.PVP_ATTACK_RATE : 1f));

              // Card attacks never fall below the main value, scaled in PVP: with a main value of
              // 200, a computed 150 becomes 200.
              if (card != null && damage < guardDamage) {
                damage = guardDamage;
              }

            // The one-target buff is added whenever it is positive, and for single-enemy skills it
            // is added even when it is zero or negative.
            if (skill.GetTargetType() == TargetTypes.ENEMY_ONE || attacker.GetStatusDataService().GetParamValue(SkillTypes.ONE_TARGET_BUF) > 0)
            {
                damage += attacker.GetStatusDataService().GetParamValue(SkillTypes.ONE_TARGET_BUF);
            }

            float toleranceRate = GetToleranceRate(atr, target);

            //コンボ修正
            float comboRate = (skillHelPer.GetComboCount(attacker, atr) - 1) * (0.2f + GetAddComboRate(skill));

            // Each combo beyond the first adds 0.2 plus the chain buff. With 3 combos and a chain
            // buff of 10, the rate is (3-1)*0.3 = 0.6, so 1.6x; counts of 1 or less give no bonus.
            if (comboRate < 0f)
            {
                comboRate = 0f;
            }

            float comboMod = 1f + comboRate;

            //クリティカル修正
            float criticalRate = ( isCritical ) ? (1.25f + GetAddCriticalValue(skill.SubSkill)) : 1f;
            
            //防御初期値計算
            float last = GetDef(attacker, target, skill, atr, skillHelPer);

            // All multipliers are applied and rounded, then the defense is subtracted. For
            // example, 100 flat with 1.6 combo and 1.25 critical, all other rates at 1, gives 200;
            // minus 50 defense leaves 150.
            int setDamage = Mathf.RoundToInt(damage * toleranceRate * comboMod * criticalRate * isPotentianRate * (SubRate));

            setDamage -= (int)last;

            ProtectManager.ProtectData protectData = skillHelPer.protecter;

            bool isProtect = (protectData != null && (skill.GetTargetType() == TargetTypes.ENEMY_ONE || protectData.defender == target))
            || (protectData != null && (skill.GetTargetType() == TargetTypes.ENEMY_ONE || protectData.defender == target));

            // Protection cuts the damage by a percentage: a cutRate of 30 leaves 70 percent of
            // 150, which is 105.
            if (isProtect)
            {
                float protecterRate = protectData.cutRate / 100f;

                setDamage = Mathf.RoundToInt(setDamage * (1f - protecterRate));
            }

            // Luck-valued and fixed skills discard the computed damage, restart from the main
            // value plus the flat sub-skill bonus, and cannot crit. Without a card, the attacker's
            // base attack minus its matching attack debuff, not below 0, is also added.
            if (skill.MainSkill.MainValueType == CommonBaseSkillData.ValueTypes.Luck || skill.MainSkill.SkillType == SkillTypes.FIX_DAMAGE)
            {
                setDamage = skill.MainSkill.GetMainValue();
                setDamage += (int)addValue;

                if (GameManager.IsGameMode(GameManager.GameMode.PVP) && skill.MainSkill.SkillType != SkillTypes.FIX_DAMAGE)
                {
                    setDamage = Mathf.RoundToInt(setDamage * GameManager.PVP_ATTACK_RATE);
                }

                if (card == null)
                {
                    int atk = GetBaseAtk(attacker) - ((skill.MainSkill.SkillType == SkillTypes.PYS_DAMAGE) ? attacker.GetStatusDataService().GetParamValue(SkillTypes.PYS_ATK_DEBUF) : attacker.GetStatusDataService().GetParamValue(SkillTypes.MAG_ATK_DEBUF));
                    atk = (atk < 0) ? 0 : atk;

                    setDamage += atk;
                }

                isCritical = false;
            }
            
            // Fixed damage is overwritten once more with the main value plus a freshly computed
            // sub-skill bonus, with no PVP rate and no card-less attack.
            if (skill.MainSkill.SkillType == SkillTypes.FIX_DAMAGE)
            {
                float fixDamage = skill.MainSkill.GetMainValue();

                fixDamage += skillHelPer.GetAddValueBySub(skill, skill.SubSkill, attacker, target, atr);
                Debug.Log("num:"+ skillHelPer.attackDataManager.GetMyTeamCardNum());
                Debug.Log("ans:" + fixDamage);

                setDamage = (int)fixDamage;
            }

            // Rate damage takes a percentage of the target's current HP, ignoring everything
            // above: 20 on 500 HP gives 100.
            if (skill.MainSkill.SkillType == SkillTypes.ENEMY_HP_RATE_DAMAGE)
            {
                isCritical = false;
                int rateDamage = (int)(target.GetHp() * (skill.MainSkill.GetMainValue() / 100.0f));
                setDamage = rateDamage;
            }


            // Every hit deals at least 1, including rate damage against a nearly dead target.
            if (setDamage <= 0) {
                setDamage = 1;
            }

            SkillTypes skillType = skill.MainSkill.SkillType;

            // Damage variants are reported as plain physical or magic damage, and fixed damage
            // counts as physical; other types pass through unchanged.
            switch (skill.MainSkill.SkillType)
            {
                case SkillTypes.PYS_DAMAGE:
                case SkillTypes.FIX_DAMAGE:
                case SkillTypes.CARD_PYS_DAMAGE:
                case SkillTypes.PYS_BUF_DAMAGE:
                    skillType = SkillTypes.PYS_DAMAGE;
                    break;
                case SkillTypes.MAGIC_DAMAGE:
                case SkillTypes.MAG_BUF_DAMAGE:
                    skillType = SkillTypes.MAGIC_DAMAGE;
                    break;
            }

            SubDamage d = new SubDamage();
            d.targetType = skill.MainSkill.TargetType;
            d.damageType = skillType;
            d.target = target;
            d.param = setDamage;
            d.isCritical = isCritical;
            d.tolerance = MonsterSkillHelper.GetTolerance(atr,target.GetDefAttribute());

            data.AddMain(d);
         
            return data;
        }

        /// <summary>
        /// Only card attacks can crit. The chance starts at 15, and each CRITICAL_UP sub-skill adds
        /// its value before the total is compared against a random draw between 0 and 99. Sub-skill
        /// conditions are not checked here.
        /// </summary>
        private bool GetCritical(CommonSubSkillData[] subSkill, MonsterData card)
        {
            if (card == null)
            {
                return false;
            }
            int per = 15;

            foreach (var skill in subSkill)
            {
                if (skill != null)
                {
                    if (skill.SkillType == SkillTypes.CRITICAL_UP)
                    {
                        per += skill.GetMainValue();
                    }
                }
            }

            return RandomManager.Range(0, 99) < per;
        }


        /// <summary>
        /// Sums CRITICAL_ADD_VALUE percentages onto the 1.25 critical multiplier, so a value of 25
        /// makes a critical 1.5x.
        /// </summary>
        private float GetAddCriticalValue(CommonSubSkillData[] subSkill)
        {

            float per = 0f;

            foreach (var skill in subSkill)
            {
                if (skill != null)
                {
                    if (skill.SkillType == SkillTypes.CRITICAL_ADD_VALUE)
                    {
                        per += skill.GetMainValue() / 100f;
                    }
                }
            }

            return per;
        }

        private int GetAddDamageBuf(IBattleObject attacker, CommonSkillData skill)
        {
            return attacker.GetAddDamageAttack(skill);
        }


        /// <summary>
        /// Returns the total CHAIN_BUFF as a fraction, so 10 becomes an extra 0.1 per combo.
        /// </summary>
        private float GetAddComboRate(CommonSkillData skill)
        {
            int addComboRate = skill.GetAddSubValue(SkillTypes.CHAIN_BUFF);

            float addComboRate2 = addComboRate / 100f;

            return addComboRate2;
        }

        /// <summary>
        /// These hooks default to 0, so the base class alone adds no attack stat and no defense;
        /// the physical and magic subclasses supply the real values.
        /// </summary>
        public virtual int GetBaseAtk(IBattleObject attacker)
        {
            return 0;
        }

        public virtual int GetAddAtk(IBattleObject attacker)
        {
            return 0;
        }

        public virtual int GetDef(IBattleObject atk, IBattleObject def, CommonSkillData skill, AppConfig.ATTRIBUTE atr, MonsterSkillHelper skillHelper)
        {
            return 0;
        }
    }
}
