namespace Tonic.GUIAnimation
{
	/// <summary>
	/// The way an axis keeps turning when RotateIdle.oneDirection is set; counter-clockwise is the
	/// rising angle, as in Unity.
	/// </summary>
	public enum ROTATE_DIRECTION
	{
		COUNTER_CLOCKWISE,
		CLOCKWISE,
	}
}
