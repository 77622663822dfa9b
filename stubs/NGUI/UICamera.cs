// Stand-in for NGUI's UICamera (the NGUI library is not here). There is no screen to touch: the
// host's part raises a touch with Click/Press/Drag on the object under it, and UICamera sends the
// same messages and global events NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public static List<UICamera> list = new List<UICamera>();

    public static VoidDelegate onClick;
    public static BoolDelegate onPress;
    public static VectorDelegate onDrag;
    public static ObjectDelegate onDragOver;
    public static ObjectDelegate onDragOut;

    /// <summary>While set, touches reach nothing (the game sets it to block taps).</summary>
    public static bool ignoreAllEvents = false;

    /// <summary>The object the current touch went down on.</summary>
    public static GameObject currentTouchObject;

    void Awake() { list.Add(this); }

    void OnDestroy() { list.Remove(this); }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A tap on the object: press, release, then OnClick.</summary>
    public static void Click(GameObject go)
    {
        // A touch only finds an object through its enabled collider.
        Collider collider = go != null ? go.GetComponent<Collider>() : null;
        if (ignoreAllEvents || (collider != null && !collider.enabled)) return;
        Press(go, true);
        Press(go, false);
        if (onClick != null) onClick(go);
        Notify(go, "OnClick", null);
    }

    public static void Press(GameObject go, bool pressed)
    {
        if (ignoreAllEvents) return;
        currentTouchObject = pressed ? go : null;
        if (onPress != null) onPress(go, pressed);
        Notify(go, "OnPress", pressed);
    }

    public static void Drag(GameObject go, Vector2 delta)
    {
        if (ignoreAllEvents) return;
        if (onDrag != null) onDrag(go, delta);
        Notify(go, "OnDrag", delta);
    }

    /// <summary>A dragged object moves over (or out of) another.</summary>
    public static void DragOver(GameObject target, GameObject dragged)
    {
        if (onDragOver != null) onDragOver(target, dragged);
        Notify(target, "OnDragOver", dragged);
    }

    public static void DragOut(GameObject target, GameObject dragged)
    {
        if (onDragOut != null) onDragOut(target, dragged);
        Notify(target, "OnDragOut", dragged);
    }
}
