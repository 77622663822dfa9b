using EZData;

/// <summary>
/// A dialog with one scene-wide instance: the one in the scene, or a new object that holds it.
/// </summary>
public class SingletonDialogViewModel<T> : MonoBehaviourContext where T : SingletonDialogViewModel<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new UnityEngine.GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
