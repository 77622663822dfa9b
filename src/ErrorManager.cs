using UnityEngine;

/// <summary>
/// The game's error handling, reached through Singleton&lt;ErrorManager&gt;.
/// </summary>
public class ErrorManager
{
    /// <summary>
    /// Whether the device can reach the network now.
    /// </summary>
    public bool IsNetwork()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
