using UnityEngine;

/// <summary>
/// Another player's profile, opened from the chat.
/// </summary>
public class ChatProfileDialog : MonoBehaviour
{
    public int UserId { get; private set; }

    public void Open(int userId)
    {
        UserId = userId;
    }
}
