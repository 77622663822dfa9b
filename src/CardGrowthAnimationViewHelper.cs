/*
 * Shows a card growth animation: Init places the base card's large card under targetCard and hides
 * unused material slots, then PlayAnimation or IdleAnimation switch the Animator state cached in
 * Awake, and OnCallback forwards a key to callback.
 */
using System;
using UnityEngine;

public class CardGrowthAnimationViewHelper : MonoBehaviour
{
    [SerializeField]
    private GameObject targetCard;

    [SerializeField]
    private GameObject materialCardWrap;

    public Action<string> callback;

    private Animator anim;

    private void Awake()
    {
        anim = gameObject.GetComponent<Animator>();
    }

    public void Init(MenuMonsterUi _baseCardUi, int _materialCardNum = 0)
    {
        SingletonMonoBehaviour<CardManager>.Instance.AddCardLarge(_baseCardUi.CardId,true,targetCard.transform);

        //必要な枚数だけ表示させる
        for (var i = 0; i < materialCardWrap.transform.childCount; i++)
        {
            // With 2 materials and 5 slots, slots 3 to 5 are hidden; none are reactivated here.
            if (i >= _materialCardNum)
                materialCardWrap.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void PlayAnimation()
    {
        Debug.Log("CardGrowthAnimation@Play");
        anim.Play("CardGrowthAnimation@Play");
    }

    public void IdleAnimation()
    {
        anim.Play("CardGrowthAnimation@Idle");
    }

    private void OnCallback(string key)
    {
        callback?.Invoke(key);
    }
}
