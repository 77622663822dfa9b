using UnityEngine;

/// <summary>
/// The window after a quest that offers friend requests to the other players, one panel each.
/// </summary>
public class FriendInvitationWindow : MonoBehaviour
{
    // Shown while a panel still offers a request.
    public GameObject invitationGuide;

    public void CheckFriendInvitation()
    {
        bool tOffered = false;
        foreach (var tPanel in GetComponentsInChildren<FriendInvitationPanelViewModel>())
        {
            tOffered |= tPanel.FriendInvitationMode;
        }
        invitationGuide.SetActive(tOffered);
    }
}
