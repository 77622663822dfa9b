using UnityEngine;

/// <summary>
/// The boot object that lives through every scene: runs coroutines for plain classes and holds the
/// data that scenes hand to each other.
/// </summary>
public class SystemManager : SingletonMonoBehaviour<SystemManager>
{
    public AppData appData = new AppData();

    // The button whose on-click binding ran last.
    public GameObject clickedButton;
}
