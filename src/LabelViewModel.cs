using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A short message over the screen that goes away by itself.
/// </summary>
public class LabelViewModel : MonoBehaviour
{
    public const string PREFAB_PATH = "Prefabs/Common/Label";
    const float SHOW_TIME = 1.5f;
    const float UPPER_POSITION_Y = 300f;

    static readonly List<LabelViewModel> mLabels = new List<LabelViewModel>();

    public UILabel label;

    /// <summary>
    /// A long label stays twice as long; an upper one shows over the top of the screen, the others
    /// at its middle.
    /// </summary>
    public static LabelViewModel CreateLabel(string tText, TEXT_COLOR tColor = TEXT_COLOR.WHITE, bool tIsLong = false, bool? tIsUpper = null)
    {
        var tObj = (GameObject)Instantiate(Resources.Load(PREFAB_PATH));
        tObj.SetActive(true);
        tObj.transform.localPosition = new Vector3(0f, tIsUpper == true ? UPPER_POSITION_Y : 0f, 0f);
        var tLabel = tObj.GetComponent<LabelViewModel>();
        tLabel.label.text = tText;
        tLabel.label.color = DialogViewModel.GetTextColor(tColor);
        mLabels.Add(tLabel);
        tLabel.StartCoroutine(tLabel.IE_Hide(tIsLong ? SHOW_TIME * 2f : SHOW_TIME));
        return tLabel;
    }

    /// <summary>
    /// Every label still shown goes at once.
    /// </summary>
    public static void ForceAllHide()
    {
        foreach (var tLabel in mLabels)
        {
            if (tLabel != null)
            {
                Destroy(tLabel.gameObject);
            }
        }
        mLabels.Clear();
    }

    IEnumerator IE_Hide(float tTime)
    {
        yield return new WaitForSeconds(tTime);
        mLabels.Remove(this);
        Destroy(gameObject);
    }
}
