/*
 * Base for the per-skill-type behaviours that MonsterSkillHelper picks by main skill type; Run
 * adds entries to the damage list and returns it, and GetToleranceRate gives the attribute
 * multiplier against the target's defence attribute.
 */
using UnityEngine;
using MasterData;

namespace Skill
{
    public abstract class ISkillBehavior
    {
        public abstract BattleDamageOffsetList Run(BattleDamageOffsetList data, IBattleObject attacker, IBattleObject target, CommonSkillData skill, MonsterData card, MonsterSkillHelper skillHelPer);

        protected float GetToleranceRate(AppConfig.ATTRIBUTE atr, IBattleObject target)
        {
            return MonsterSkillHelper.GetToleranceRateAttribute(atr, target.GetDefAttribute());
        }
    }
}
