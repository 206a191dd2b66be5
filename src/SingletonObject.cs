/*
 * Creates, on first access, a GameObject named "Singletons" that carries this component and
 * survives scene loads. Later calls reuse it.
 */
using UnityEngine;

public class SingletonObject : MonoBehaviour
{
    private static SingletonObject instance;
    public static SingletonObject Instance
    {
        get
        {
            if (instance == null)
            {
                var gameObject = new GameObject("Singletons");
                instance = gameObject.AddComponent<SingletonObject>();
                DontDestroyOnLoad(gameObject);
            }
            return instance;
        }
    }
}
