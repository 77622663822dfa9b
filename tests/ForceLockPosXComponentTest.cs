/*
 * Checks that ForceLockPosXComponent puts the local x back to 0 on every frame and keeps y and z
 * as they are.
 */
using UnityEngine;
using Xunit;

public class ForceLockPosXComponentTest : SceneTest
{
    [Fact]
    public void KeepsLocalXAtZeroEveryFrame()
    {
        var view = new GameObject("view");
        view.AddComponent<ForceLockPosXComponent>();
        view.transform.localPosition = new Vector3(5f, 2f, 3f);

        PlayerLoop.Frame();
        Assert.Equal(new Vector3(0f, 2f, 3f), view.transform.localPosition);

        // A second move checks that the lock holds each frame, not only on the first.
        view.transform.localPosition = new Vector3(-7f, 4f, 1f);
        PlayerLoop.Frame();
        Assert.Equal(0f, view.transform.localPosition.x);
        Assert.Equal(4f, view.transform.localPosition.y);
        Assert.Equal(1f, view.transform.localPosition.z);
    }
}
