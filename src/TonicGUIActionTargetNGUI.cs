/*
 * NGUI naming for a target: it reads the texture name, sprite name, label text or object name from
 * targetObject, in that order. This is the same order the NGUI manager uses on the clicked object.
 */
using UnityEngine;

public class TonicGUIActionTargetNGUI : TonicAbstractGUIActionTarget
{
	protected override void Awake()
	{
		base.Awake();
	}

	#region override methods

	public override string GetCustomResourceName()
	{
		UITexture texture	= targetObject.GetComponent<UITexture>();
		UISprite sprite		= targetObject.GetComponent<UISprite>();
		UILabel label		= targetObject.GetComponent<UILabel>();

		if(texture)
		{
			if(texture.mainTexture == null)
			{
				// A texture with no mainTexture gives an empty name, which the manager resolves to
				// its default entry.
				return string.Empty;
			}

			return texture.mainTexture.name;
		}

		if(sprite)
		{
			return sprite.spriteName;
		}

		if(label)
		{
			return label.text;
		}

		return targetObject.name;
	}

	#endregion
}
