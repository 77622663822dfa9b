using System.Collections;
using UnityEngine;

/// <summary>
/// The full-screen presentation of a newly obtained card: its large picture and name. After the
/// reveal it stays up (IsSkipEnable) until the screen that showed it lets it go by clearing
/// IsPlaying.
/// </summary>
public class AnimViewHelper : MonoBehaviour
{
    const float REVEAL_TIME = 1.0f;

    public GameObject cardRoot;
    public UILabel nameLabel;

    public DropItemInfo dropInfo { get; private set; }
    public bool IsPlaying { get; set; }
    public bool IsSkipEnable { get; set; }

    public void Show(DropItemInfo tInfo)
    {
        dropInfo = tInfo;
        IsPlaying = true;
        IsSkipEnable = false;
        for (int i = cardRoot.transform.childCount - 1; i >= 0; --i)
        {
            Destroy(cardRoot.transform.GetChild(i).gameObject);
        }
        CardManager.Instance.AddCardLarge(tInfo.id, true, cardRoot.transform);
        nameLabel.text = MasterDataLoadManager.LoadMonsterData(tInfo.id).GetString("name");
        StartCoroutine(IE_Reveal());
    }

    IEnumerator IE_Reveal()
    {
        yield return new WaitForSeconds(REVEAL_TIME);
        IsSkipEnable = true;
    }
}
