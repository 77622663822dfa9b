/*
 * Turns a skill's main type into a short Japanese label and writes it into a serialized NGUI
 * label, which callers show or hide by toggling the whole GameObject. Buff texts are wrapped in
 * one NGUI color tag, debuff texts in another, and recovery or regeneration texts in a third. Some
 * damage and shield texts are left uncolored. The target type of the skill is consulted only for
 * physical damage, magic damage and recovery, to pick whole-party wording.
 */
using UnityEngine;

public class MonsterCardText : MonoBehaviour {
    /// <summary>
    /// Assigned in the Inspector; SetTextBySkill writes into it directly, so it must be set before
    /// that call.
    /// </summary>
    [SerializeField]
    UILabel text;

    /// <summary>
    /// Replaces the whole label text, so a skill type with no mapping blanks the label rather than
    /// keeping older text.
    /// </summary>
    public void SetTextBySkill(CommonSkillData skill)
    {
        text.text = GetText(skill);
    }

    /// <summary>
    /// Toggling the GameObject does not touch the label text, so SetTextBySkill works while hidden
    /// and the text persists across Hide and Show.
    /// </summary>
    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the main skill's type decides the text; the rest of CommonSkillData matters only
    /// through GetTargetType in three cases.
    /// </summary>
    string GetText(CommonSkillData skill)
    {
        // Returned unchanged for any SkillTypes value without a case below, giving an empty label.
        string skillString = string.Empty;
        SkillTypes type = skill.MainSkill.SkillType;

        switch (type)
        {
            // The [RRGGBB]...[-] markup colors only the enclosed text; [-] restores the label's
            // previous color, and every buff case here uses 2DC1FF.
            case SkillTypes.PYS_ATK_BUF:
                skillString = "[2DC1FF]物理攻撃アップ[-]";
                break;
            case SkillTypes.MAG_ATK_BUF:
                skillString = "[2DC1FF]魔法攻撃アップ[-]";
                break;
            case SkillTypes.ALL_ATK_BUF:
                skillString = "[2DC1FF]全攻撃アップ[-]";
                break;

            case SkillTypes.PYS_DEF_BUF:
                skillString = "[2DC1FF]物理防御アップ[-]";
                break;
            case SkillTypes.MAG_DEF_BUF:
                skillString = "[2DC1FF]魔法防御アップ[-]";
                break;
            case SkillTypes.ALL_DEF_BUF:
                skillString = "[2DC1FF]全防御アップ[-]";
                break;

            // Debuff cases, including RECOVERY_DEBUF further down, all use DA354C.
            case SkillTypes.PYS_ATK_DEBUF:
                skillString = "[DA354C]物理攻撃ダウン[-]";
                break;
            case SkillTypes.MAG_ATK_DEBUF:
                skillString = "[DA354C]魔法攻撃ダウン[-]";
                break;
            case SkillTypes.ALL_ATK_DEBUF:
                skillString = "[DA354C]全攻撃ダウン[-]";
                break;

            case SkillTypes.PYS_DEF_DEBUF:
                skillString = "[DA354C]物理防御ダウン[-]";
                break;
            case SkillTypes.MAG_DEF_DEBUF:
                skillString = "[DA354C]魔法防御ダウン[-]";
                break;
            case SkillTypes.ALL_DEF_DEBUF:
                skillString = "[DA354C]全防御ダウン[-]";
                break;

            case SkillTypes.RECOVERY_BUF:
                skillString = "[2DC1FF]回復アップ[-]";
                break;
            case SkillTypes.RECOVERY_DEBUF:
                skillString = "[DA354C]回復ダウン[-]";
                break;

            case SkillTypes.REGENERATION:
                skillString = "[69FD5E]持続回復[-]";
                break;

            // No color tag, so this text appears in the label's own default color.
            case SkillTypes.FIX_DAMAGE:
                skillString = "固定ダメージ";
                break;
            // Only ENEMY_ALL gets the colored whole-party wording; any other target type, such as
            // a single enemy, falls to the plain uncolored text.
            case SkillTypes.PYS_DAMAGE:
                if (skill.GetTargetType() == TargetTypes.ENEMY_ALL) {
                    skillString = "[FF9E56]全体物理攻撃[-]";
                } else {
                    skillString = "物理攻撃";
                }
                break;
            case SkillTypes.MAGIC_DAMAGE:
                if (skill.GetTargetType() == TargetTypes.ENEMY_ALL) {
                    skillString = "[FF9E56]全体魔法攻撃[-]";
                } else {
                    skillString = "魔法攻撃";
                }
                break;
            // Unlike the damage cases, this checks ALLY_ALL, and both branches share the 69FD5E
            // color also used by REGENERATION.
            case SkillTypes.RECOVERY:
                if (skill.GetTargetType() == TargetTypes.ALLY_ALL) {
                    skillString = "[69FD5E]全体回復[-]";
                } else {
                    skillString = "[69FD5E]回復[-]";
                }
                break;

            // These remaining cases carry no color markup.
            case SkillTypes.MAG_SHIELD:
                skillString = "魔法攻撃無効";
                break;
            case SkillTypes.PYS_SHIELD:
                skillString = "物理攻撃無効";
                break;
            case SkillTypes.POISON:
                skillString = "毒";
                break;
            case SkillTypes.PROTECT:
                skillString = "挑発";
                break;
            case SkillTypes.HOLD_ON_HP:
                skillString = "踏んばり";
                break;
            case SkillTypes.ENEMY_HP_RATE_DAMAGE:
                skillString = "割合ダメージ";
                break;
        }
        return skillString;
    }
}
