using UnityEngine;

/// <summary>
/// The window after a quest that offers friend requests to the other players, one panel each.
/// </summary>
public class FriendInvitationWindow : MonoBehaviour
{
    // Shown while a panel still offers a request.
    public GameObject invitationGuide;
    public GameObject panelPrefab;
    public UIGrid panelGrid;

    private bool mIsReleaseQuestStage;

    public void Initialize()
    {
        for (int i = panelGrid.transform.childCount - 1; i >= 0; --i)
        {
            Destroy(panelGrid.transform.GetChild(i).gameObject);
        }
        invitationGuide.SetActive(false);
    }

    /// <summary>
    /// Whether the quest released a stage the player may go on to.
    /// </summary>
    public void SetIsReleaseQuestStage(bool tIsReleaseQuestStage)
    {
        mIsReleaseQuestStage = tIsReleaseQuestStage;
    }

    public void CreateTeamPanel(string tName, int tCardId, int tLevel, int tDeckRank, int tLuckPoint,
        bool tFriendInvitation, bool tIsFriend, JobConfig.JOB tJob, int tUserId, bool tIsNewFace, int tHostUserId,
        bool tIsHost, bool tIsMember, bool tIsNPC)
    {
        GameObject lObj = Instantiate(panelPrefab);
        lObj.transform.SetParent(panelGrid.transform, false);
        FriendInvitationPanelViewModel lPanel = lObj.GetComponent<FriendInvitationPanelViewModel>();
        lPanel.Initialize(tName, tCardId, tLevel, tDeckRank, tLuckPoint, tFriendInvitation, tIsFriend, tJob, tUserId,
            tIsNewFace, tHostUserId, tIsHost, tIsMember, this, tIsNPC);
        panelGrid.Reposition();
        CheckFriendInvitation();
    }

    public void CheckFriendInvitation()
    {
        bool tOffered = false;
        foreach (var tPanel in GetComponentsInChildren<FriendInvitationPanelViewModel>())
        {
            tOffered |= tPanel.FriendInvitationMode;
        }
        invitationGuide.SetActive(tOffered);
    }

    /// <summary>
    /// Closes again after the card box was extended.
    /// </summary>
    public void Retry()
    {
        Close();
    }

    void OnClick()
    {
        Close();
    }

    private void Close()
    {
        // Going on to a released stage needs room in the card box: a full box opens its dialog and
        // the window stays until Retry.
        if (mIsReleaseQuestStage && MenuUserCardUi.Instance.CheckIsCardAmountMaxAndCreateDialog())
        {
            return;
        }
        Destroy(gameObject);
    }
}
