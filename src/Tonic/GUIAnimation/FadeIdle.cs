/*
 * Opacity bounds between which a looping idle animation varies.
 */
namespace Tonic.GUIAnimation
{
	[System.Serializable]
	public class FadeIdle : IdleAnimationBase
	{
		public float fadeMax; //最大不透明度
		public float fadeMin; //最小不透明度
	}
}
