using System.Collections.Generic;

/// <summary>
/// Creates a co-op multi room for a party battle.
/// </summary>
public class PartyBattleRoomCreateRequest : MenuDefaultRequest<Dictionary<string, object>>
{
    public override string path { get { return "/party_battle/room_create"; } }

    protected override Dictionary<string, object> parseContents(object content)
    {
        return content as Dictionary<string, object>;
    }
}
