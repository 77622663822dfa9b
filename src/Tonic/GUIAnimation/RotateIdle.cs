/*
 * Looping idle rotation settings: a ROTATE_DIRECTION value per axis, a flag to keep one direction,
 * and minimum and maximum angles.
 */
using UnityEngine;

namespace Tonic.GUIAnimation
{
	[System.Serializable]
	public class RotateIdle : IdleAnimationBase
	{
		public bool oneDirection = false; //かならず同じ方向に回転するかどうか
		public ROTATE_DIRECTION directionX;
		public ROTATE_DIRECTION directionY;
		public ROTATE_DIRECTION directionZ;

		public Vector3 rotateMin; //アニメーションの最小回転角
		public Vector3 rotateMax; //アニメーションの最大回転角
	}
}
