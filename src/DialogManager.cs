/*
 * Pops dialogs by id. The manager is created on first access from the Resources prefab
 * DialogManager, a canvas kept across scene loads. Each id's prefab comes from ResourceLoader
 * (ResConfig's PrefabMap) and is instantiated once under the canvas; later pops reuse it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
    private static DialogManager _Instance;
    public static DialogManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                var go = Instantiate(Resources.Load<GameObject>("DialogManager"));
                _Instance = go.GetComponent<DialogManager>();
                DontDestroyOnLoad(go);
            }
            return _Instance;
        }
    }

    private Dictionary<string, Dialog> dialogs = new Dictionary<string, Dialog>();

    public bool IsDialogShowing
    {
        get
        {
            foreach (var dialog in dialogs.Values)
            {
                if (dialog.gameObject.activeSelf)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public Dialog PopDialog(string id, params object[] args)
    {
        if (!dialogs.TryGetValue(id, out Dialog dialog))
        {
            dialog = Instantiate(Res.ResourceLoader.Instance.LoadPrefab(id), transform).GetComponent<Dialog>();
            dialogs.Add(id, dialog);
        }
        dialog.Pop(args);
        return dialog;
    }
}
