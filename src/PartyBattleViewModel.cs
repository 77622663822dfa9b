using EZData;

/// <summary>
/// The quest tab's party battle page. From a group chat it invites the chat's members to a party
/// battle: PvP, or co-op multi.
/// </summary>
public class PartyBattleViewModel : MonoBehaviourContext
{
    public void InviteChatMember(int chatId, bool isPvP)
    {
        PartyBattleInviteChatMemberRequest request = new PartyBattleInviteChatMemberRequest();
        request.AddParam("chatId", chatId);
        request.AddParam("isPvP", isPvP);
        request.AddParam("offerType", SystemManager.Instance.appData.offerType);
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
    }

    /// <summary>
    /// Asks the server for a new co-op room for the party.
    /// </summary>
    public void OnRoomCreateClicked()
    {
        PartyBattleRoomCreateRequest request = new PartyBattleRoomCreateRequest();
        request.AddParam("offerType", SystemManager.Instance.appData.offerType);
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
    }
}
