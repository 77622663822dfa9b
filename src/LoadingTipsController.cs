using System.Collections;
using UnityEngine;

/// <summary>
/// The loading tips over the screen. Hiding fades them out before their object goes inactive.
/// </summary>
public class LoadingTipsController : MonoBehaviour
{
    const float FADE_OUT_TIME = 0.3f;

    public void Show()
    {
        StopAllCoroutines();
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(IE_Hide());
        }
    }

    IEnumerator IE_Hide()
    {
        yield return new WaitForSeconds(FADE_OUT_TIME);
        gameObject.SetActive(false);
    }
}
