using UnityEngine;

/// <summary>
/// One component of type T in the scene, found there the first time instance is read.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }

    public static bool IsInstanceValid()
    {
        return _instance != null;
    }
}
