using UnityEngine;

/// <summary>
/// Sets one axis of a transform's local position.
/// </summary>
public static class TransformExtension
{
    public static void SetLocalPositionX(this Transform transform, float x)
    {
        Vector3 pos = transform.localPosition;
        pos.x = x;
        transform.localPosition = pos;
    }

    public static void SetLocalPositionY(this Transform transform, float y)
    {
        Vector3 pos = transform.localPosition;
        pos.y = y;
        transform.localPosition = pos;
    }
}
