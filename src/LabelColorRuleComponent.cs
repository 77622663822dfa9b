/*
 * Maps each of the two enum fields through a switch to a fixed RGB colour and writes both onto the
 * label; changing a field alone alters nothing on screen until Refresh runs again.
 */
using UnityEngine;

/// <summary>
/// Colours the UILabel beside it by rule: the text colour from lineColorType and the outline colour
/// from effectColorType, applied by Refresh.
/// </summary>
public class LabelColorRuleComponent : MonoBehaviour
{
    public AppConfig.eLineColorType lineColorType;
    public AppConfig.eEffectColorType effectColorType;

    public void Refresh()
    {
        // Looked up on each call; the UILabel must sit on the same object as this component.
        var label = GetComponent<UILabel>();
        label.color = GetLineColor(lineColorType);
        label.effectColor = GetEffectColor(effectColorType);
    }

    static Color GetLineColor(AppConfig.eLineColorType type)
    {
        switch (type)
        {
            case AppConfig.eLineColorType.Red:
                return new Color(0.85f, 0.15f, 0.1f);
            case AppConfig.eLineColorType.Brown:
                return new Color(0.45f, 0.3f, 0.15f);
            default:
                // Any type not listed, including new enum values, gets grey (0.7, 0.7, 0.7);
                // GetEffectColor likewise falls back to a light grey.
                return new Color(0.7f, 0.7f, 0.7f);
        }
    }

    static Color GetEffectColor(AppConfig.eEffectColorType type)
    {
        switch (type)
        {
            case AppConfig.eEffectColorType.DarkBrown:
                return new Color(0.25f, 0.15f, 0.05f);
            case AppConfig.eEffectColorType.Gray:
                return new Color(0.4f, 0.4f, 0.4f);
            case AppConfig.eEffectColorType.Green:
                return new Color(0.1f, 0.45f, 0.1f);
            default:
                return new Color(0.85f, 0.85f, 0.85f);
        }
    }
}
