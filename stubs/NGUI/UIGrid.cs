// Stand-in for NGUI's layout and scrolling components (the NGUI library is not here): UIGrid lays its
// active children out in cells; UICenterOnChild centers on a child when asked and on its own at
// start; UIScrollView and the drag cameras keep what the game sets on them.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true;

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }

    /// <summary>Places the children in rows or columns, cell by cell from the grid's origin.</summary>
    public void Reposition()
    {
        int x = 0;
        int y = 0;
        foreach (Transform t in GetChildList())
        {
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z)
                : new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    // At its start it centers by itself on the active child nearest the center (where the content sits).
    void Start()
    {
        Transform nearest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            float distance = (t.localPosition + transform.localPosition).magnitude;
            if (t.gameObject.activeSelf && distance < best)
            {
                best = distance;
                nearest = t;
            }
        }
        CenterOn(nearest);
    }

    /// <summary>Moves the content so that the child sits at the center, and reports it.</summary>
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        transform.localPosition = -target.localPosition;
        mCenteredObject = target.gameObject;
        if (onCenter != null) onCenter(mCenteredObject);
    }
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;
}
