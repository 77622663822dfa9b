/*
 * Start and end opacity for in and out fades; FadeIn and FadeOut add no fields.
 */
namespace Tonic.GUIAnimation
{
	[System.Serializable]
	public class FadeBase : InOutAnimationBase
	{
		public float fadeFrom;
		public float fadeTo;
	}

	[System.Serializable]
	public class FadeIn : FadeBase
	{
	}

	[System.Serializable]
	public class FadeOut : FadeBase
	{
	}
}
