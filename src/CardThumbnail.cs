using System;
using UnityEngine;

/// <summary>
/// A card's small picture with a text under it; a tap or a long press runs what SetClick gave.
/// </summary>
public class CardThumbnail : MonoBehaviour
{
    public UISprite cardSprite;
    public UILabel bottomLabel;

    private Action mOnClick;
    private Action mOnLongPress;

    public int CardId { get; private set; }

    /// <summary>
    /// Thumbnail sprites are named by the id padded to two digits, as in the monster atlases.
    /// </summary>
    public void Initialize(int cardId)
    {
        CardId = cardId;
        cardSprite.spriteName = "thumb_" + string.Format("{0:D2}", cardId);
    }

    public void UpdateBottomTextLevel(int level)
    {
        bottomLabel.text = "Lv." + level;
    }

    public void SetClick(Action onClick, Action onLongPress = null)
    {
        mOnClick = onClick;
        mOnLongPress = onLongPress;
    }

    private void OnClick()
    {
        if (mOnClick != null) mOnClick();
    }

    private void OnLongPress()
    {
        if (mOnLongPress != null) mOnLongPress();
    }
}
