using System;
using EZData;

/// <summary>
/// One tab's page of the chat screen, showing the chat chatId.
/// </summary>
public class ChatPageViewModelBase : MonoBehaviourContext
{
    [NonSerialized]
    public int chatId;

    /// <summary>
    /// The page's tab was opened.
    /// </summary>
    public virtual void OnFocus()
    {
    }
}
