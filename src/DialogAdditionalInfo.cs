/// <summary>
/// Extra settings a caller may hand to a dialog; a new one asks for none.
/// </summary>
public class DialogAdditionalInfo
{
}
