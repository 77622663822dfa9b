/*
 * Start and end scale vectors for in and out scaling; ScaleIn and ScaleOut add no fields.
 */
using UnityEngine;

namespace Tonic.GUIAnimation
{
	[System.Serializable]
	public class ScaleBase : InOutAnimationBase
	{
		public Vector3 scaleFrom;
		public Vector3 scaleTo;
	}

	[System.Serializable]
	public class ScaleIn : ScaleBase
	{
	}

	[System.Serializable]
	public class ScaleOut : ScaleBase
	{
	}
}
