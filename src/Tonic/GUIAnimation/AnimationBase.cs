/*
 * Settings shared by every animation type: enable and useGlobal flags with globalKey, plus easing,
 * defaulting to linear over one second.
 */
using UnityEngine;

namespace Tonic.GUIAnimation
{
	[System.Serializable]
	public class AnimationBase
	{
		public bool enable      = false;
		public bool useGlobal   = false;
		public string globalKey;

		public EASE_TYPE easeType    = EASE_TYPE.LINEAR; //デフォルトのイージングはLINEAR
		public float easeTime        = 1;                //何秒かけてアニメするかのデフォルト値
	}
}
