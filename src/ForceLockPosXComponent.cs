using UnityEngine;

public class ForceLockPosXComponent : MonoBehaviour
{
    /// <summary>
    /// Resets local x to 0 every frame, so a horizontal offset set elsewhere lasts at most until
    /// this Update.
    /// </summary>
    private void Update()
    {
        Vector3 temp = transform.localPosition;
        temp.x = 0;
        transform.localPosition = temp;
    }
}
