using System.Collections.Generic;

/// <summary>
/// Receives the rewards of every cleared mission.
/// </summary>
public class MissionReceiveAllRequest : MenuDefaultRequest<Dictionary<string, object>>
{
    public override string path { get { return "/mission/receive_all"; } }

    protected override Dictionary<string, object> parseContents(object content)
    {
        return content as Dictionary<string, object>;
    }
}
