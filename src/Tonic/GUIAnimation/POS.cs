namespace Tonic.GUIAnimation
{
	/// <summary>
	/// Where a move starts or ends: the widget's own place in the layout, or the vector set beside it.
	/// </summary>
	public enum POS
	{
		DEFAULT,
		CUSTOM,
	}
}
