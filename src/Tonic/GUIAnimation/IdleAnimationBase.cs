using UnityEngine;

namespace Tonic.GUIAnimation
{
	//待機時にずっとアニメーションしているようなタイプの基底クラス
	//ずっとふわふわアニメするような処理とか
	[System.Serializable]
	public class IdleAnimationBase : AnimationBase
	{
	}
}
