// Stand-in for the Live2D character layer (the Live2D SDK and its scene objects are not here): the
// manager holds the characters on screen and each keeps its offset position; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class Live2DManager : MonoBehaviour
{
    public List<ObjectLive2D> live2dObjects = new List<ObjectLive2D>();

    public int GetLive2dObjectCount() { return live2dObjects.Count; }

    public ObjectLive2D GetLive2dObject(int index) { return live2dObjects[index]; }
}

public class ObjectLive2D : MonoBehaviour
{
    Vector2 mOffsetPosition;

    public Vector2 GetOffsetPosition() { return mOffsetPosition; }

    public void SetOffsetPosition(Vector2 position) { mOffsetPosition = position; }
}

/// <summary>A job's character.</summary>
public class ObjectLive2DJob : ObjectLive2D
{
}
