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
    [SerializeField] float mValue = 1f;

    /// <summary>0 to 1.</summary>
    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UIInput : MonoBehaviour
{
    [SerializeField] string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; }
    }
}
