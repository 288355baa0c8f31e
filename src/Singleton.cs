using UnityEngine;

/// <summary>
/// One instance per manager type: the scene's, or a new object kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>, new()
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
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
