/// <summary>
/// One reward a quest result gives.
/// </summary>
public class DropItemInfo
{
}
