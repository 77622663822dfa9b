/*
 * Makes a UIWidget's alpha follow the value published under _animName in the shared
 * MenuCardListTweenRulerLibrary, subscribing in Awake and unsubscribing in OnDestroy.
 */
using UnityEngine;

public class MenuCardListTweenApplier : MonoBehaviour
{
    [SerializeField]
    string _animName;

    [SerializeField]
    UIWidget _widget;

    void Awake()
    {
        if ( _widget == null )
        {
            _widget = GetComponent<UIWidget>();
        }

        MenuCardListTweenRulerLibrary.Instance.RegisterOnChange( _animName, UpdateAlpha );
    }

    void OnDestroy()
    {
        var lib = MenuCardListTweenRulerLibrary.Instance;
        lib.OnChangeList[lib.AnimationNameList.IndexOf( _animName )] -= UpdateAlpha;
    }

    void UpdateAlpha( float value )
    {
        _widget.alpha = value;
    }
}
