using System.Collections;

/// <summary>
/// Sends the menu's requests. Taps are blocked while any of them runs.
/// </summary>
public class MenuRequestFacade : SingletonMonoBehaviour<MenuRequestFacade>
{
    int runningCount;

    public void SendAnimatedBlockClickingRequest<T>(DefaultRequest<T> request)
    {
        StartCoroutine(IE_SendBlockClicking(request));
    }

    IEnumerator IE_SendBlockClicking<T>(DefaultRequest<T> request)
    {
        runningCount++;
        UICamera.ignoreAllEvents = true;
        yield return request.IE_Send();
        runningCount--;
        UICamera.ignoreAllEvents = runningCount > 0;
    }

    void OnDestroy()
    {
        // Requests still running end with this object (a new scene); taps are free again.
        if (runningCount > 0)
        {
            UICamera.ignoreAllEvents = false;
        }
    }
}
