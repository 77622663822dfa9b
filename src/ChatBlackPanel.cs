/*
 * Black overlay that fades in on Show; on Hide it fades out and deactivates after 0.3 seconds.
 */
using UnityEngine;
using System.Collections;

public class ChatBlackPanel : MonoBehaviour {

    public TweenAlpha fadeInBlackAlpha;
    public TweenAlpha fadeOutBlackAlpha;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        // Cancels a pending deactivation from a recent Hide, so it cannot switch the panel off
        // after it is shown again.
        StopAllCoroutines();
        gameObject.SetActive(true);
        fadeInBlackAlpha.enabled = true;
        fadeInBlackAlpha.ResetToBeginning();
        fadeInBlackAlpha.Play();
    }

    public void Hide()
    {
        fadeOutBlackAlpha.enabled = true;
        fadeOutBlackAlpha.ResetToBeginning();
        fadeOutBlackAlpha.Play();
        StartCoroutine(IE_Hide());
    }

    IEnumerator IE_Hide()
    {
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
    }

}
