/*
 * Start and end rotation vectors for in and out rotations; RotateIn and RotateOut add no fields.
 */
using UnityEngine;

namespace Tonic.GUIAnimation
{
	[System.Serializable]
	public class RotateBase : InOutAnimationBase
	{
		public Vector3 rotateFrom;
		public Vector3 rotateTo;
	}

	[System.Serializable]
	public class RotateIn : RotateBase
	{
	}

	[System.Serializable]
	public class RotateOut : RotateBase
	{
	}
}
