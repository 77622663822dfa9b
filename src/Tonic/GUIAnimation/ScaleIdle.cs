/*
 * Minimum and maximum scale vectors for a looping idle animation.
 */
using UnityEngine;

namespace Tonic.GUIAnimation
{
	[System.Serializable]
	public class ScaleIdle : IdleAnimationBase
	{

		public Vector3 scaleMin; //アニメーションの最小拡大率
		public Vector3 scaleMax; //アニメーションの最大拡大率
	}
}
