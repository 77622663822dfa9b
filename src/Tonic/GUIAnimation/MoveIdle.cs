/*
 * Lower and upper movement bounds for a looping idle motion, each given as a POS value and a
 * Vector3.
 */
using UnityEngine;

namespace Tonic.GUIAnimation
{
	//ずっとふわふわしているようなタイプのアニメーションの設定
	[System.Serializable]
	public class MoveIdle : IdleAnimationBase
	{
		public POS moveMin; //アニメーションの最小移動幅
		public Vector3 minPosition; //アニメーションの最小移動幅
		public POS moveMax; //アニメーションの最大移動幅
		public Vector3 maxPosition; //アニメーションの最大移動幅
	}
}
