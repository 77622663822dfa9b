using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The window with the rewards of a first clear (or of the tutorial's end), revealed one after
/// another. A tap closes it once all are shown.
/// </summary>
public class FirstClearRewardWindow : MonoBehaviour
{
    const float INTERVAL = 0.3f;

    public UILabel titleLabel;
    public GameObject iconPrefab;
    public GameObject iconGrid;

    private bool mShowFinished;

    /// <summary>
    /// With tIsAnimSkip every reward shows at once.
    /// </summary>
    public void Initialize(List<DropItemInfo> tRewardList, bool tIsAnimSkip)
    {
        titleLabel.text = "初回クリア報酬";
        List<AcquistionAnimComponent> lIcons = new List<AcquistionAnimComponent>();
        foreach (DropItemInfo tInfo in tRewardList)
        {
            GameObject lObj = Instantiate(iconPrefab);
            lObj.transform.SetParent(iconGrid.transform, false);
            AcquistionAnimComponent lIcon = lObj.GetComponent<AcquistionAnimComponent>();
            lIcon.Initialize(tInfo);
            lIcons.Add(lIcon);
        }
        StartCoroutine(IE_Show(lIcons, tIsAnimSkip ? 0.0f : INTERVAL));
    }

    public void SetupTutorialClearRewardMode()
    {
        titleLabel.text = "チュートリアルクリア報酬";
    }

    IEnumerator IE_Show(List<AcquistionAnimComponent> tIcons, float tInterval)
    {
        foreach (AcquistionAnimComponent tIcon in tIcons)
        {
            tIcon.Play();
            yield return new WaitForSeconds(tInterval);
        }
        mShowFinished = true;
    }

    void OnClick()
    {
        if (mShowFinished)
        {
            Destroy(gameObject);
        }
    }
}
