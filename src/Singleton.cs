/*
 * Base of the code-only singletons: Instance adds the component to SingletonObject's "Singletons"
 * object on first access and calls init once. A destroyed instance compares equal to null, so the
 * next access creates a fresh one.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = SingletonObject.Instance.gameObject.AddComponent<T>();
                instance.init();
            }
            return instance;
        }
    }

    protected virtual void init()
    {
    }
}
