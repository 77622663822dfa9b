using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// Works out what a queued attack does at the moment it plays, through the skill helper.
    /// </summary>
    [Serializable]
    public class BattleDamageService
    {
        Skill.MonsterSkillHelper skillMgr;

        // How many cards of an attribute the attacker has chained this round.
        public Func<IBattleObject, AppConfig.ATTRIBUTE, int> GetComboCount;

        public BattleDamageService(Skill.MonsterSkillHelper skillMgr)
        {
            this.skillMgr = skillMgr;
        }

        /// <summary>
        /// enemys is the side the attacker fights, myObj its own side. Targets that died before the
        /// attack played are left out; null when none is left.
        /// </summary>
        public BattleDamageOffsetList CrateOneActorData(AttackData data, List<IBattleObject> enemys, List<IBattleObject> myObj, ProtectManager protectManager)
        {
            List<IBattleObject> targets = data.targets.FindAll(t => t.IsAlive());
            if (targets.Count == 0)
            {
                return null;
            }

            if (data.card != null)
            {
                Debug.Log(data.attacker.name + " plays " + data.card.Name + " (" + data.card.Attribute + " chain " + GetComboCount(data.attacker, data.card.Attribute) + ")");
            }

            BattleDamageOffsetList list = new BattleDamageOffsetList();
            list.attacker = data.attacker;
            list.skill = data.skill;
            return skillMgr.GetDamageData(list, data.attacker, targets.ToArray(), data.skill, data.card, myObj, enemys, protectManager);
        }
    }
}
