/// <summary>
/// Where the guide character stands while her message is shown; NONE shows the message alone.
/// </summary>
public enum RanyaShowType
{
	LEFT,
	RIGHT,
	NONE
}
