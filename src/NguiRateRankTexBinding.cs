/*
 * Shows a rating image for the bound text. ApplyNewValue parses the text as an integer and starts
 * a coroutine that loads the matching texture into this object's UITexture, but only when the
 * rating differs from the last one. Text that does not parse is ignored.
 */
using System;
using UnityEngine;
using EZData;

/// <summary>
/// ランクごとのレーティング画像を表示する
/// </summary>
public class NguiRateRankTexBinding : NguiTextBinding
{
	//更新対象となるUITextureオブジェクト
	private UITexture _UiTextureReceiver;
	    
    private int tPrevRating = -1;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        _UiTextureReceiver = gameObject.GetComponent<UITexture>();

    }

    protected override void ApplyNewValue(string newValue)
    {

		int tNowRating = 0;
		if (Int32.TryParse(newValue, out tNowRating)) {
			if (tPrevRating != tNowRating) {
				tPrevRating = tNowRating;
				StartCoroutine(MenuHeaderUi.Instance.Rating.IE_LoadRatingTextTexture (tNowRating, _UiTextureReceiver));
			}
		}
    }

}
