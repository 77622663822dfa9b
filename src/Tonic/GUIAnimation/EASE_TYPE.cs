/*
 * Only LINEAR is defined; as value 0 it is the default.
 */
namespace Tonic.GUIAnimation
{
	public enum EASE_TYPE
	{
		LINEAR,
	}
}
