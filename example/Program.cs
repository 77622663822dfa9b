// The start: the Unity player's part and no more. It creates the boot object, runs the player loop
// with a fixed frame time and prints what the game logs.
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        PlayerLoop.FrameTime = 1f / 30f;
        var boot = new GameObject("SystemManager");
        boot.AddComponent<SystemManager>();
        PlayerLoop.Run(30);
        Debug.Log("Frames run: " + Time.frameCount + ", time: " + Time.time.ToString("F2") + " s");
    }
}
