using UnityEngine;

/// <summary>
/// The chat screen.
/// </summary>
public class ChatViewModel : SingletonMonoBehaviour<ChatViewModel>
{
    public const string PROFILE_DIALOG_PREFAB_PATH = "Prefabs/Chat/ChatProfileDialog";

    /// <summary>
    /// Opens the profile of the user whose thumbnail was tapped, as a dialog over the chat.
    /// </summary>
    public void OnThumbClicked(int userId)
    {
        var dialog = (GameObject)Instantiate(Resources.Load(PROFILE_DIALOG_PREFAB_PATH));
        dialog.SetActive(true);
        dialog.transform.parent = transform;
        dialog.transform.localPosition = Vector3.zero;
        dialog.transform.localScale = Vector3.one;
        dialog.GetComponent<ChatProfileDialog>().Open(userId);
    }
}
