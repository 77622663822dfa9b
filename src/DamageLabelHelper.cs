using UnityEngine;

/// <summary>
/// The number of a damage or heal popup: its text, the side it flies to, and its font.
/// </summary>
public class DamageLabelHelper : MonoBehaviour
{
    public enum Type
    {
        Rec,
        LeftDamage,
        RightDamage,
    }

    public UILabel label;

    public Type type;
    public bool isWeakness;

    public void Show(string value, Type type, bool isWeakness)
    {
        label.text = value;
        this.type = type;
        this.isWeakness = isWeakness;
    }

    public void ChangeColoer(UIFont font)
    {
        label.bitmapFont = font;
    }
}
