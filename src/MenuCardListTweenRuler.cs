/*
 * Publishes its UIWidget's alpha to the shared library under _animName on each frame it changes;
 * _currentValue starts at -1, so the first frame publishes any non-negative alpha.
 */
using UnityEngine;

public class MenuCardListTweenRuler : MonoBehaviour
{
    MenuCardListTweenRulerLibrary _lib;
    UIWidget _widget;

    [SerializeField]
    string _animName;

    float _currentValue = -1f;

    void Awake()
    {
        _widget = GetComponent<UIWidget>();
        _lib = MenuCardListTweenRulerLibrary.Instance;
    }

    void Update()
    {
        UpdateLibrary();
    }

    void UpdateLibrary()
    {
        if ( _widget.alpha != _currentValue )
        {
            _lib.UpdateValue( _animName, _widget.alpha );
            _currentValue = _widget.alpha;
        }
    }
}
