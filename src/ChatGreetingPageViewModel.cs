using System;
using EZData;

/// <summary>
/// The one-to-one chats: their list (the top page) or one of them.
/// </summary>
public class ChatGreetingPageViewModel : ChatPageViewModelBase
{
    [NonSerialized]
    public bool IsTopPage = true;

    /// <summary>
    /// The next focus opens the chat kept in the greeting history.
    /// </summary>
    [NonSerialized]
    public bool ForcePrepareByFocus;

    private Property<string> _privateTitleProperty = new Property<string>();

    public string Title
    {
        get { return this.TitleProperty.GetValue(); }
        set { this.TitleProperty.SetValue(value); }
    }

    public Property<string> TitleProperty
    {
        get { return this._privateTitleProperty; }
    }

    public override void OnFocus()
    {
        if (!ForcePrepareByFocus)
        {
            return;
        }
        ForcePrepareByFocus = false;
        if (!IsTopPage)
        {
            GotoChatAfterUpdatelist(SafetyLocalStorage.GetInt("GREETING_ID_HISTORY"), SafetyLocalStorage.GetString("GREETING_TITLE_HISTORY"));
        }
    }

    public void GotoChatAfterUpdatelist(int tChatId, string tTitle)
    {
        IsTopPage = false;
        chatId = tChatId;
        Title = tTitle;
    }
}
