// Stand-in for NGUI's input widgets (the NGUI library is not here): UIButton, UIProgressBar, UIInput.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return mIsEnabled && enabled; }
        set { mIsEnabled = value; }
    }

    // UICamera sends OnClick to the object under the touch.
    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] float mValue = 1f;

    /// <summary>0 to 1; onChange runs when it really changes.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            UIProgressBar before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value ?? "";
            UIInput before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }
}
