using System;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is: tests run one at a time, each on a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        PlayerLoop.Reset();
        UnityEngine.Random.InitState(1);
    }

    public virtual void Dispose()
    {
        PlayerLoop.Reset();
    }
}
