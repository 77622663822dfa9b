/*
 * Reports the height of one chosen NGUI element and forwards its change events. Awake subscribes
 * to onChange on the assigned sprite and widget, and each of them raises OnChange, which
 * NguiSelfRepositionItemsSourceBinding hooks to rerun its layout. GetHeight prefers the sprite,
 * falls back to the widget, and returns 0 when neither is set.
 */
using UnityEngine;

public class NguiSelfRepositionItemsSourceBindingTargetSetter : MonoBehaviour
{
    [SerializeField]
    private UISprite selfRepositionTargetSprite;

    public UISprite SelfRepositionTargetSprite
    {
        get { return this.selfRepositionTargetSprite; }
        set { this.selfRepositionTargetSprite = value; }
    }

    [SerializeField]
    private UIWidget selfRepositionTargetWidget;

    public UIWidget SelfRepositionTargetWidget
    {
        get { return this.selfRepositionTargetWidget; }
        set { this.selfRepositionTargetWidget = value; }
    }

    public System.Action OnChange = () => { };

    private void Awake()
    {
        // Only targets assigned before Awake are subscribed; a target set later through the
        // property is not hooked.
        if (this.SelfRepositionTargetSprite)
        {
            this.SelfRepositionTargetSprite.onChange += OnChangeAnyTarget;
        }

        if (this.SelfRepositionTargetWidget)
        {
            this.SelfRepositionTargetWidget.onChange += OnChangeAnyTarget;
        }
    }

    public int GetHeight()
    {
        if (this.SelfRepositionTargetSprite)
        {
            return this.SelfRepositionTargetSprite.height;
        }

        if (this.SelfRepositionTargetWidget)
        {
            return this.SelfRepositionTargetWidget.height;
        }

        return 0;
    }

    public void OnChangeAnyTarget()
    {
        this.OnChange.Invoke();
    }
}
