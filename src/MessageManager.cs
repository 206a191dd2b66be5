/*
 * Shows short notices as a toast over everything for two seconds; each notice is also logged. The
 * manager is created on first access from the Resources prefab MessageManager and kept across
 * scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageManager : MonoBehaviour
{
    private static MessageManager _Instance;
    public static MessageManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                var go = Instantiate(Resources.Load<GameObject>("MessageManager"));
                _Instance = go.GetComponent<MessageManager>();
                DontDestroyOnLoad(go);
            }
            return _Instance;
        }
    }

    [SerializeField] private GameObject toast;
    [SerializeField] private Text textMessage;

    public void PopMessage(string text)
    {
        Debug.Log(text);
        textMessage.text = text;
        toast.SetActive(true);
        // A new notice restarts the two seconds.
        CancelInvoke("HideToast");
        Invoke("HideToast", 2);
    }

    private void HideToast()
    {
        toast.SetActive(false);
    }
}
