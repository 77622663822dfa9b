/*
 * Every frame, resets the local X position to 0 and keeps the local Y and Z values.
 */
using UnityEngine;

public class ForceLockPosXComponent : MonoBehaviour
{
    private void Update()
    {
        Vector3 position = transform.localPosition;
        position.x = 0;
        transform.localPosition = position;
    }
}
