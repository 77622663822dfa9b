using EZData;
using UnityEngine;

/// <summary>
/// The page with one card's detail, the card the card tab's TempCardDetail holds. A tap on its
/// background runs what the opener asked for.
/// </summary>
public class CardDetailViewModel : MonoBehaviourContext
{
    public UILabel nameLabel;
    public UILabel levelLabel;

    private CardTabViewModel.TempCardDetail mDetail;

    void OnEnable()
    {
        mDetail = (MenuViewModel.Instance.tabList[(int)eMenuTabType.CARD] as CardTabViewModel).GetTempCardDetail();
        nameLabel.text = MasterDataLoadManager.LoadMonsterData(mDetail.Card.CardId).GetString("name");
        levelLabel.text = "Lv." + mDetail.Card.Level;
    }

    void OnClick()
    {
        if (mDetail.AdditionalInfo != null && mDetail.AdditionalInfo.onClickBackgroundCollider != null)
        {
            mDetail.AdditionalInfo.onClickBackgroundCollider();
        }
    }
}
