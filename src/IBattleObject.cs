using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter: a job, an enemy, or one part of a multi-part enemy. Attack, magic and defence are the
/// fighter's own stats; their buffs and debuffs come from its status service.
/// </summary>
public abstract class IBattleObject : MonoBehaviour
{
    public GameConfig.ACTOR_KIND kind;

    public int hp;
    public int maxHp;

    public int basePys;
    public int baseMag;
    public int baseRec;
    public int physicalDef;
    public int magicDef;

    public AppConfig.ATTRIBUTE atkAttribute;
    public AppConfig.ATTRIBUTE defAttribute;

    // A part of a multi-part enemy points at its root. partsId numbers the parts from 1; a fighter
    // in one piece has 0.
    public IBattleObject parent;
    public int partsId;

    // The fighter the local player plays, the boss of a quest, and a job's player and job.
    public bool isPlayer;
    public bool isBoss;
    public JobConfig.JOB jobType;
    public BattleConfig.PlayerConfig playerConfig;

    // A fighter that plays cards: its deck, and the cost it can spend on cards this round.
    public DeckManager Deck;
    public int cost;
    public int maxCost;

    // An enemy's AI pattern, and how many rounds it has followed it.
    public List<EnemyAiMaster> aiList = new List<EnemyAiMaster>();
    int aiTurn;

    // The attributes of the cards chosen since the last reset.
    List<AppConfig.ATTRIBUTE> useAtrList = new List<AppConfig.ATTRIBUTE>();

    StatusDataService statusDataService = new StatusDataService();

    public class KindSet
    {
        public GameConfig.ACTOR_KIND kind;
    }

    public StatusDataService GetStatusDataService()
    {
        return statusDataService;
    }

    public GameConfig.ACTOR_KIND GetKind()
    {
        return kind;
    }

    public KindSet GetKindSet()
    {
        return new KindSet { kind = kind };
    }

    public int GetJobType()
    {
        return (int)jobType;
    }

    public int GetConst()
    {
        return cost;
    }

    /// <summary>
    /// Choosing a card spends its cost.
    /// </summary>
    public void SelectCard(MonsterData card)
    {
        cost -= card.Cost;
        useAtrList.Add(card.Attribute);
    }

    public void RisetUseAtr()
    {
        useAtrList.Clear();
    }

    /// <summary>
    /// The skills of the AI pattern's step for this round; each call moves on one round.
    /// </summary>
    public EnemyAiMaster[] GetNextSkill()
    {
        int lastTurn = 0;
        foreach (EnemyAiMaster ai in aiList)
        {
            lastTurn = Mathf.Max(lastTurn, ai.Turn);
        }
        if (lastTurn == 0)
        {
            return new EnemyAiMaster[0];
        }

        int turn = aiTurn % lastTurn + 1;
        aiTurn++;
        return aiList.FindAll(t => t.Turn == turn).ToArray();
    }

    public bool IsAlive()
    {
        return hp > 0;
    }

    public int GetHp()
    {
        return hp;
    }

    public int GetMaxHp()
    {
        return maxHp;
    }

    public AppConfig.ATTRIBUTE GetAtkAttribute()
    {
        return atkAttribute;
    }

    public AppConfig.ATTRIBUTE GetDefAttribute()
    {
        return defAttribute;
    }

    int GetStatus(SkillTypes buf, SkillTypes allBuf, SkillTypes debuf, SkillTypes allDebuf)
    {
        return statusDataService.GetParamValue(buf) + statusDataService.GetParamValue(allBuf) - statusDataService.GetParamValue(debuf) - statusDataService.GetParamValue(allDebuf);
    }

    public int GetBasePys()
    {
        return basePys;
    }

    public int GetAddPys()
    {
        return GetStatus(SkillTypes.PYS_ATK_BUF, SkillTypes.ALL_ATK_BUF, SkillTypes.PYS_ATK_DEBUF, SkillTypes.ALL_ATK_DEBUF);
    }

    public int GetBaseMag()
    {
        return baseMag;
    }

    public int GetAddMag()
    {
        return GetStatus(SkillTypes.MAG_ATK_BUF, SkillTypes.ALL_ATK_BUF, SkillTypes.MAG_ATK_DEBUF, SkillTypes.ALL_ATK_DEBUF);
    }

    public int GetBaseRec()
    {
        return baseRec;
    }

    public int GetAddHeel()
    {
        return statusDataService.GetParamValue(SkillTypes.RECOVERY_BUF) - statusDataService.GetParamValue(SkillTypes.RECOVERY_DEBUF);
    }

    public int GetPhysicalDef()
    {
        return physicalDef + GetStatus(SkillTypes.PYS_DEF_BUF, SkillTypes.ALL_DEF_BUF, SkillTypes.PYS_DEF_DEBUF, SkillTypes.ALL_DEF_DEBUF);
    }

    public int GetMagicDef()
    {
        return magicDef + GetStatus(SkillTypes.MAG_DEF_BUF, SkillTypes.ALL_DEF_BUF, SkillTypes.MAG_DEF_DEBUF, SkillTypes.ALL_DEF_DEBUF);
    }

    /// <summary>
    /// DAMAGE_BUF sub-skills add their percent of the HP the fighter has lost.
    /// </summary>
    public int GetAddDamageAttack(CommonSkillData skill)
    {
        return (int)((maxHp - hp) * (skill.GetAddSubValue(SkillTypes.DAMAGE_BUF) / 100f));
    }
}
