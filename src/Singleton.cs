using UnityEngine;

/// <summary>
/// Base of the game's one-of-a-kind behaviours: Instance finds the active one in the scene and
/// keeps it until it is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
