using System.Collections;
using UnityEngine;

/// <summary>
/// One reward icon of the quest result: a card's thumbnail with its level, or the amount of other
/// goods. The first Play reveals it; a later Play, after a new card's presentation, puts on the
/// new-card frame.
/// </summary>
public class AcquistionAnimComponent : MonoBehaviour
{
    // Seconds the reveal takes at animator speed 1.
    const float SHOW_TIME = 0.5f;

    public Animator animator;
    public GameObject iconRoot;
    public UILabel amountLabel;
    public GameObject newFrame;

    public DropItemInfo dropInfo { get; private set; }
    public bool isPlayCommandFinished { get; private set; }
    public bool ShowRewardFinished { get; private set; }

    public bool IsNew
    {
        get { return dropInfo.isNewFlag; }
    }

    public void Initialize(DropItemInfo tInfo)
    {
        dropInfo = tInfo;
        if (tInfo.type == (int)eDropGoodsType.CARD_BASE || tInfo.type == (int)eDropGoodsType.CARD_TARGET)
        {
            CardThumbnail lThumb = CardManager.Instance.AddCardThumbnail(tInfo.id, true, iconRoot.transform);
            lThumb.UpdateBottomTextLevel(tInfo.level);
            amountLabel.text = string.Empty;
        }
        else
        {
            amountLabel.text = "×" + tInfo.value;
        }
        newFrame.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Play()
    {
        if (isPlayCommandFinished)
        {
            newFrame.SetActive(IsNew);
            animator.Play("New");
            return;
        }
        isPlayCommandFinished = true;
        gameObject.SetActive(true);
        animator.Play("Show");
        StartCoroutine(IE_Show());
    }

    IEnumerator IE_Show()
    {
        float tElapsedTime = 0.0f;
        while (tElapsedTime < SHOW_TIME)
        {
            tElapsedTime += Time.deltaTime * animator.speed;
            yield return null;
        }
        ShowRewardFinished = true;
    }
}
