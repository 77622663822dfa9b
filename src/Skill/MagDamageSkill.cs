/*
 * Magic variant of the shared damage calculation: it feeds base and added magic attack into Run
 * and reduces the damage by the target's magic defense after any neglect sub-skills.
 */
using UnityEngine;

namespace Skill
{
    public class MagDamageSkill : DamageSkill
    {
        public MagDamageSkill()
        {
        }

        public override BattleDamageOffsetList Run(BattleDamageOffsetList data, IBattleObject attacker, IBattleObject target,
                                        CommonSkillData skill, MonsterData card, MonsterSkillHelper skillHelPer)
        {
            return base.Run(data, attacker, target, skill, card, skillHelPer);
        }

        public override int GetBaseAtk(IBattleObject atk)
        {
            return atk.GetBaseMag();
        }

        public override int GetAddAtk(IBattleObject atk)
        {
            return atk.GetAddMag();
        }

        /// <summary>
        /// Defense starts at 100 percent. Each MAGIC_DEF_NEGLECT sub-skill that has no condition,
        /// or whose condition is met, removes its value, with a floor of 0; a neglect of 30 on 200
        /// magic defense leaves 140 to subtract.
        /// </summary>
        public override int GetDef(IBattleObject atk, IBattleObject def, CommonSkillData skill, AppConfig.ATTRIBUTE atr, MonsterSkillHelper skillHelper)
        {
            int neglect = 100;

            foreach (var subSkill in skill.SubSkill)
            {
                if (subSkill != null)
                {
                    if (subSkill.ConditionType == CommonSubSkillData.ConditionTypes.None || skillHelper.IsCondition(subSkill, atk, def, atr))
                    {
                        if (subSkill.SkillType == SkillTypes.MAGIC_DEF_NEGLECT)
                        {
                            neglect -= subSkill.GetMainValue();
                        }
                    }
                }
            }

            neglect = (neglect >= 0) ? neglect : 0;

            return (int)(def.GetMagicDef() * (neglect / 100f));
        }
    }
}
