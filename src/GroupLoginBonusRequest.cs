using System.Collections.Generic;

/// <summary>
/// The group login bonus the login bonus dialog shows.
/// </summary>
public class GroupLoginBonusRequest : MenuDefaultRequest<Dictionary<string, object>>
{
    public override string path { get { return "/guild/login_bonus"; } }

    protected override Dictionary<string, object> parseContents(object content)
    {
        return content as Dictionary<string, object>;
    }
}
