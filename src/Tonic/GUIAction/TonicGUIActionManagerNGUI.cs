/*
 * NGUI binding for the action manager: clicks arrive through UICamera.onClick, and a clicked
 * object is named by its texture, sprite, label text or object name, in that order.
 */
using Tonic.GUIAction;
using UnityEngine;

namespace Tonic.GUIAction
{
	public class TonicGUIActionManagerNGUI : TonicAbstractGUIActionManager
	{
		public override void RegisterOnClickCallback()
		{
			// Plain assignment replaces any handler already set on UICamera.onClick instead of
			// adding to it.
			UICamera.onClick = Clicked;
		}


		protected override string GetSelfResourceName(GameObject aGameObject)
		{
			UITexture texture = aGameObject.GetComponent<UITexture>();
			UISprite sprite = aGameObject.GetComponent<UISprite>();
			UILabel label = aGameObject.GetComponent<UILabel>();

			if(texture)
			{
				if(texture.mainTexture == null)
				{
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

			return aGameObject.name;
		}
	}
}
