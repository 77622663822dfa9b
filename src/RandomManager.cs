/// <summary>
/// The battle's rolls, on the engine's random state so that a seed repeats a battle.
/// </summary>
public static class RandomManager
{
    public static int Range(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
