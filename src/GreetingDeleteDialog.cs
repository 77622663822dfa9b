/// <summary>
/// Asks before a one-to-one chat is deleted.
/// </summary>
public class GreetingDeleteDialog : ChatDialogBase
{
    private ChatGreetingPageViewModel mParent;

    public void Setup(ChatGreetingPageViewModel tParent)
    {
        mParent = tParent;
    }
}
