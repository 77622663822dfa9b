using System.Collections.Generic;

/// <summary>
/// The timed missions: not cleared, not received, and the server time.
/// </summary>
public class MissionLimitMissionRequest : MenuDefaultRequest<Dictionary<string, object>>
{
    public override string path { get { return "/mission/limit_mission"; } }

    protected override Dictionary<string, object> parseContents(object content)
    {
        return content as Dictionary<string, object>;
    }
}
