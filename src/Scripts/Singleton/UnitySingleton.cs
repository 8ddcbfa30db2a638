/*
 * Gives each manager component one shared instance. The first one that wakes registers itself and
 * survives scene loads.
 */
using UnityEngine;

public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance {
        get {
            if (_instance == null) {
                // A lookup finds an instance already in the scene. If none exists, a new object
                // named after the type is created and kept across scene loads.
                _instance = Object.FindObjectOfType(typeof(T)) as T;
                if (_instance == null) {
                    GameObject gameObject = new GameObject();
                    _instance = (T)gameObject.AddComponent(typeof(T));
                    Object.DontDestroyOnLoad(gameObject);
                    gameObject.name = typeof(T).Name;
                }
            }
            return _instance;
        }
    }

    public virtual void Awake()
    {
        Object.DontDestroyOnLoad(gameObject);
        // Any later copy destroys its own GameObject and keeps the first instance.
        if (_instance == null) {
            _instance = this as T;
        } else {
            Object.Destroy(gameObject);
        }
    }
}
