using UnityEngine;

/// <summary>
/// The base of the dialogs opened over the chat and tutorial screens.
/// </summary>
public class ChatDialogBase : MonoBehaviour
{
}
