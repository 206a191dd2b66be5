/*
 * Full-screen loading mask that blocks touches while mIsLoading is true. Created on first access
 * from the Resources prefab GlobalMask and kept across scene loads.
 */
using UnityEngine;

public class GlobalMask : MonoBehaviour
{
    private static GlobalMask _Instance;
    public static GlobalMask Instance
    {
        get
        {
            if (_Instance == null)
            {
                var go = Instantiate(Resources.Load<GameObject>("GlobalMask"));
                _Instance = go.GetComponent<GlobalMask>();
                DontDestroyOnLoad(go);
            }
            return _Instance;
        }
    }

    [SerializeField] private GameObject mask;

    public bool mIsLoading
    {
        get { return mask.activeSelf; }
        set { mask.SetActive(value); }
    }
}
