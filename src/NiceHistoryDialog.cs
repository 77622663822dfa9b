/// <summary>
/// The history of "nice" marks given in the chat.
/// </summary>
public class NiceHistoryDialog : ChatDialogBase
{
}
