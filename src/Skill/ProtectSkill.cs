/*
 * Handles PROTECT main skills. It registers the attacker with the helper's protect manager using
 * the main value, scaled in PvP, and the sub value, then adds a zero-value PROTECT main entry on
 * the attacker.
 */
using UnityEngine;
using MasterData;

namespace Skill
{
    public class ProtectSkill : ISkillBehavior
    {
        #region implemented abstract members of ISkillBahavior

        public override BattleDamageOffsetList Run(BattleDamageOffsetList data, IBattleObject attacker, IBattleObject target, CommonSkillData skill, MonsterData card, MonsterSkillHelper skillHelPer)
        {
            // GetDamageData sets protectMGr before dispatch; Run relies on that order.
            ProtectManager mMgr = skillHelPer.protectMGr;

            int value = skill.MainSkill.GetMainValue();

            if (GameManager.IsGameMode(GameManager.GameMode.PVP))
            {
                value = (int)(value * GameManager.PVP_PROTECT_RATE);
            }

            mMgr.Add(attacker, value, (int)skill.MainSkill.SubValue);
            SubDamage subData = new SubDamage();
            subData.damageType = SkillTypes.PROTECT;
            subData.target = attacker;
            subData.param = 0;
            subData.tolerance = Tolerance.Usually;
            data.AddMain(subData);
            return data;
        }

        #endregion


    }
}
