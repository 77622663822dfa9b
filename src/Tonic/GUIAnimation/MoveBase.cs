/*
 * Start and end placement for in and out moves, each given both as a POS value and as a Vector3;
 * MoveIn and MoveOut add no fields.
 */
using UnityEngine;

namespace Tonic.GUIAnimation
{
	[System.Serializable]
	public class MoveBase : InOutAnimationBase
	{
		public POS moveFrom; //どの位置から表示するか
		public Vector3 fromPosition; //どの座標から表示するか

		public POS moveTo;   //どの位置に表示するか
		public Vector3 toPosition;   //指定した座標に表示するか
	}

	[System.Serializable]
	public class MoveIn : MoveBase
	{
	}

	[System.Serializable]
	public class MoveOut : MoveBase
	{
	}
}
