/*
 * Spawns a floating damage or recovery number over a battle target by cloning its own GameObject.
 * Play first sets the active state of the template's child indicators, then instantiates the copy,
 * so the clone inherits those states. Next it adjusts the clone's scale, position, font and label
 * layout through the clone's own ValueNumWrapHelper, and schedules its destruction. The color code
 * 1 marks recovery, and every other value is treated as damage.
 */
using UnityEngine;

public class ValueNumWrapHelper : MonoBehaviour {

    public GameObject criticalText;
    public GameObject attackText;

    public GameObject physical;
    public GameObject magic;

    /// <summary>
    /// Play always reaches this through the clone's component, so the template must have it
    /// assigned in the prefab.
    /// </summary>
    public DamageLabelHelper damageLabelHelper = null;

    /// <summary>
    /// These fonts come from the template's fields but are applied to the clone's damage label.
    /// </summary>
    [SerializeField]
    UIFont whiteFont;
    [SerializeField]
    UIFont greenFont;
    [SerializeField]
    GameObject attackTextWrap;

    /// <summary>
    /// With color 1, the attack-text and x-position adjustments are skipped, the green font is used
    /// and the Rec label type is chosen; 2 forces the white font; other values keep the clone's
    /// existing font.
    /// </summary>
    public void Play(Vector3 pos, string value, int color, bool isCritical, Skill.Tolerance tolerance, bool isPhysical, bool isMagic, bool isPoison, IBattleObject target)
    {
        physical.SetActive(isPhysical);
        magic.SetActive(isMagic);
        if (color != 1)
        {
            // The attack text is shown only for a JOB target in quest mode, and the label is
            // raised 40 units to make room for it.
            if (target.GetKind() == GameConfig.ACTOR_KIND.JOB && GameManager.IsGameModeQuest())
            {
                attackTextWrap.SetActive(true);
                pos.y += 40;
            }
            else
            {
                attackTextWrap.SetActive(false);
            }
        }
        // Projects through the viewport so that a point seen by the main camera lands at the same
        // screen spot in the first NGUI camera's world; z is flattened onto the UI plane.
        pos = UICamera.list[0].GetComponent<Camera>().ViewportToWorldPoint(Camera.main.WorldToViewportPoint(pos));
        pos.z = 0;
        criticalText.SetActive(false);
        criticalText.SetActive(isCritical);
        // The clone copies the child active states set above, so those calls must stay before this
        // line.
        GameObject obj = Instantiate(this.gameObject, pos, Quaternion.identity) as GameObject;

        obj.transform.parent = this.transform.parent;
        // Reparenting keeps world transform and alters local scale, so local scale is reset to 1.
        obj.transform.localScale = new Vector3(1, 1, 1);
        switch (tolerance)
        {
            // Weakness doubles the damage label; Usually and Strong keep it at 1; any other
            // tolerance leaves the clone's inherited scale.
            case Skill.Tolerance.Weakness:
                obj.GetComponent<ValueNumWrapHelper>().damageLabelHelper.transform.localScale = new Vector3(2f, 2f, 2f);
                break;

            case Skill.Tolerance.Usually:
                obj.GetComponent<ValueNumWrapHelper>().damageLabelHelper.transform.localScale = new Vector3(1f, 1f, 1f);
                break;

            case Skill.Tolerance.Strong:
                obj.GetComponent<ValueNumWrapHelper>().damageLabelHelper.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
        }

        // Poison overrides a Weakness scale and forces color 2. Because this comes after the
        // attack-text check, a poison call passed with color 1 skipped that check yet takes every
        // damage path below.
        if (isPoison)
        {
            obj.GetComponent<ValueNumWrapHelper>().damageLabelHelper.transform.localScale = new Vector3(1f, 1f, 1f);
            color = 2;
        }

        if (color != 1)
         {
            // In PvP the x is fixed instead of clamped: 165 or 220 for a JOB target and the
            // negatives otherwise, with the larger offset for non-Usually tolerance.
            if (GameManager.IsGameModePvp())
            {
                if (tolerance == Skill.Tolerance.Usually)
                {
                    if (target.GetKind() == GameConfig.ACTOR_KIND.JOB)
                    {
                        obj.transform.SetLocalPositionX(165);
                    }
                    else
                    {
                        obj.transform.SetLocalPositionX(-165);
                    }
                }
                else
                {
                    if (target.GetKind() == GameConfig.ACTOR_KIND.JOB)
                    {
                        obj.transform.SetLocalPositionX(220);
                    }
                    else
                    {
                        obj.transform.SetLocalPositionX(-220);
                    }
                }
            }
            else if (obj.transform.localPosition.x < -120)
            {
                obj.transform.SetLocalPositionX(-120);
            }
        }

        // The value goes both to the first child's label and, below, to the damage label helper.
        obj.transform.GetChild(0).GetComponent<UILabel>().text = value;
        obj.SetActive(true);
        if (color == 1)
        {
            ChangeGreenColor(obj);
        }
        else if (color == 2)
        {
            ChangeWhiteColor(obj);
        }
        
        // Recovery uses Rec, an ENEMY target uses LeftDamage and any other kind uses RightDamage;
        // with Usually tolerance, the critical and attack texts move to y 75 and -58 in both
        // damage cases.
        DamageLabelHelper.Type damageType = DamageLabelHelper.Type.Rec;
        if (color == 1)
        {
            damageType = DamageLabelHelper.Type.Rec;
        }
        else if (target.GetKind() == GameConfig.ACTOR_KIND.ENEMY)
        {
            damageType = DamageLabelHelper.Type.LeftDamage;
            if (tolerance == Skill.Tolerance.Usually)
            {
                obj.GetComponent<ValueNumWrapHelper>().criticalText.transform.SetLocalPositionY(75);
                obj.GetComponent<ValueNumWrapHelper>().attackText.transform.SetLocalPositionY(-58);
            }
        }
        else
        {
            damageType = DamageLabelHelper.Type.RightDamage;
            if (tolerance == Skill.Tolerance.Usually)
            {
                obj.GetComponent<ValueNumWrapHelper>().criticalText.transform.SetLocalPositionY(75);
                obj.GetComponent<ValueNumWrapHelper>().attackText.transform.SetLocalPositionY(-58);
            }
        }
        // The third argument is true only for Weakness.
        obj.GetComponent<ValueNumWrapHelper>().damageLabelHelper.Show(value, damageType, tolerance == Skill.Tolerance.Weakness);

        // The clone is removed after 3 seconds whatever the animation state; the template itself
        // is never destroyed here.
        Destroy(obj, 3f);
    }

    /// <summary>
    /// Routes the template's serialized font into the clone's label through ChangeColoer.
    /// </summary>
    private void ChangeGreenColor(GameObject obj)
    {
        obj.GetComponent<ValueNumWrapHelper>().damageLabelHelper.ChangeColoer(greenFont);
    }

    private void ChangeWhiteColor(GameObject obj)
    {
        obj.GetComponent<ValueNumWrapHelper>().damageLabelHelper.ChangeColoer(whiteFont);
    }
}
