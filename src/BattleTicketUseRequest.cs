using System.Collections.Generic;

/// <summary>
/// Uses an item for a party battle ticket.
/// </summary>
public class BattleTicketUseRequest : MenuDefaultRequest<Dictionary<string, object>>
{
    public override string path { get { return "/party_battle/ticket_use"; } }

    protected override Dictionary<string, object> parseContents(object content)
    {
        return content as Dictionary<string, object>;
    }
}
