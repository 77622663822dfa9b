/*
 * Groups move, rotate, scale and fade settings under one key with two callbacks; it is the value
 * the action manager stores per resource name.
 */
using System;

namespace Tonic.GUIAnimation
{
	[Serializable]
	public class BasicAnimationSet
	{
		public string key;
		public MoveBase move;
		public RotateBase rotate;
		public ScaleBase scale;
		public FadeBase fade;

		//開始直後とOut完了後に呼ばれるCallback用Action
		public Action startCallback;
		//IN・OUT完了時のみに呼ばれるCallback用action
		public Action allEndCallback;
	}
}
