/// <summary>
/// The LINE login. The LINE SDK is a sign-in service and is not here: the token is a fixed stand-in
/// value that the game server stand-in accepts.
/// </summary>
public class LineSDKManager
{
    public static string UserToken()
    {
        return "line-user-token";
    }
}
