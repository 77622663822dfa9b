using System;
using UnityEngine;

namespace Tonic.GUIAnimation
{
	//ダイアログがアニメーションして表れるタイプのアニメーションクラスの基底クラス
	[System.Serializable]
	public class InOutAnimationBase : AnimationBase
	{
		//Show系に対してのCallback用Action
		public Action startCallback;
		//Hide系に対してのCallback用Action
		public Action endCallback;

		//待機時間
		public float delay = 0;

	}
}
