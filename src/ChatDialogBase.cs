using System;
using System.Collections;
using EZData;
using UnityEngine;

/// <summary>
/// The base of the dialogs opened over the chat and tutorial screens. Over the chat ChatDialogManager
/// makes them, and the black backdrop shows while one is open.
/// </summary>
public class ChatDialogBase : MonoBehaviourContext
{
    const float SHOW_ANIM_DELAY = 0.2f;
    const float SHOW_ANIM_DURATION = 0.2f;

    [NonSerialized]
    public ChatViewModel chatViewModel;

    /// <summary>
    /// The dialog starts transparent and fades in after a short delay.
    /// </summary>
    public bool IsShowAnimDelay;

    public virtual void Initialize()
    {
        chatViewModel.dialogManager.blackPanel.Show();
        if (IsShowAnimDelay)
        {
            StartCoroutine(IE_ShowAnim());
        }
    }

    IEnumerator IE_ShowAnim()
    {
        yield return new WaitForSeconds(SHOW_ANIM_DELAY);
        TweenAlpha.Begin(gameObject, SHOW_ANIM_DURATION, 1f);
    }

    public virtual void HideDialog()
    {
        chatViewModel.dialogManager.blackPanel.Hide();
        Destroy(gameObject);
    }
}
