using UnityEngine;

/// <summary>
/// The guide character beside the tutorial's messages. She fades in unless the animation is skipped;
/// a TutorialCharacterInfo shows another character or face in her place.
/// </summary>
public class TutorialRenya : MonoBehaviour
{
	private const float FADE_TIME = 0.3f;

	public UISprite charaSprite;

	public string defaultSpriteName = "renya_0";

	public Vector3 leftPosition;

	public Vector3 rightPosition;

	public void Show(RanyaShowType type, bool isSkipAnimation, TutorialCharacterInfo charInfo)
	{
		if (type == RanyaShowType.NONE)
		{
			Hide();
			return;
		}
		base.transform.localPosition = (type == RanyaShowType.LEFT) ? leftPosition : rightPosition;
		charaSprite.spriteName = (charInfo == null) ? defaultSpriteName : ("chara_" + charInfo.CharacterNumber + "_" + charInfo.FaceId);
		base.gameObject.SetActive(true);
		if (isSkipAnimation)
		{
			charaSprite.alpha = 1f;
		}
		else
		{
			charaSprite.alpha = 0f;
			TweenAlpha.Begin(charaSprite.gameObject, FADE_TIME, 1f);
		}
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}
}
