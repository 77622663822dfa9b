namespace Tonic.GUIAnimation
{
	//イージングの種類
	public enum EASE_TYPE
	{
		LINEAR,
	}
}
