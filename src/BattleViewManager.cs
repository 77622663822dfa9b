using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Shows the battle: each attack's effects put on its targets with their numbers, the shake, the
/// skill caption and the turn banner. The views are the scene's; one the scene lacks is not shown.
/// </summary>
[Serializable]
public class BattleViewManager
{
    // How long an attack's effects show before the next attack plays.
    public const float PLAY_TIME = 0.5f;

    public ValueNumWrapHelper valueNumWrapHelper;
    public TurnViewHelper turnViewHelper;
    public ShakeSSAnim shakeSSAnim;
    public MonsterCardText monsterCardText;

    public BattleMotionService motionService = new BattleMotionService();

    public void ShowTurn(int round)
    {
        Debug.Log("--- Round " + round + " ---");
        if (turnViewHelper != null)
        {
            turnViewHelper.SlideIn(round.ToString());
        }
    }

    public void PleyObject(BattleDamageOffsetList list, Action callback)
    {
        if (monsterCardText != null && list.skill != null)
        {
            monsterCardText.SetTextBySkill(list.skill);
            monsterCardText.Show();
        }
        foreach (SubDamage data in list.GetMainList())
        {
            Play(list, data);
        }
        foreach (SubDamage data in list.GetAllSubList())
        {
            Play(list, data);
        }
        Observable.Timer(TimeSpan.FromSeconds(PLAY_TIME)).Subscribe(delegate
        {
            if (monsterCardText != null)
            {
                monsterCardText.Hide();
            }
            callback();
        });
    }

    /// <summary>
    /// Damage and heals change the target's HP, and other effects with turns become its statuses.
    /// A protect is already standing, and an effect without turns only changed the numbers.
    /// </summary>
    void Play(BattleDamageOffsetList list, SubDamage data)
    {
        IBattleObject target = data.target;
        string skillName = (list.skill != null) ? list.skill.Name : "Poison";
        string head = list.attacker.name + " [" + skillName + "] -> " + target.name + ": ";
        switch (data.damageType)
        {
            case SkillTypes.PYS_DAMAGE:
            case SkillTypes.MAGIC_DAMAGE:
            case SkillTypes.FIX_DAMAGE:
            case SkillTypes.ENEMY_HP_RATE_DAMAGE:
            case SkillTypes.MAGIC_SWORD:
            case SkillTypes.DAMAGE_POISON:
                target.hp = Mathf.Max(0, target.hp - data.param);
                Debug.Log(head + data.param + " damage" + (data.isCritical ? " (critical)" : "") + ", HP " + target.hp + "/" + target.maxHp);
                ShowNum(data, 0);
                if (target.GetKind() == GameConfig.ACTOR_KIND.JOB && shakeSSAnim != null)
                {
                    if (data.isCritical)
                    {
                        shakeSSAnim.Play(1f);
                    }
                    else
                    {
                        shakeSSAnim.PlayMini(1f);
                    }
                }
                break;
            case SkillTypes.RECOVERY:
                target.hp = Mathf.Min(target.maxHp, target.hp + data.param);
                Debug.Log(head + data.param + " heal, HP " + target.hp + "/" + target.maxHp);
                ShowNum(data, 1);
                break;
            case SkillTypes.PROTECT:
                Debug.Log(head + "protects its side");
                break;
            default:
                if (data.damageType == SkillTypes.STOP)
                {
                    motionService.stnList.Add(target);
                }
                if (data.turn > 0)
                {
                    target.GetStatusDataService().AddStatus(data.damageType, data.param, data.turn);
                    Debug.Log(head + data.damageType + " " + data.param + " for " + data.turn + " turns");
                }
                break;
        }
    }

    void ShowNum(SubDamage data, int color)
    {
        if (valueNumWrapHelper == null)
        {
            return;
        }
        valueNumWrapHelper.Play(data.target.transform.position, data.param.ToString(), color, data.isCritical, data.tolerance,
            data.damageType == SkillTypes.PYS_DAMAGE, data.damageType == SkillTypes.MAGIC_DAMAGE, data.damageType == SkillTypes.DAMAGE_POISON, data.target);
    }
}
