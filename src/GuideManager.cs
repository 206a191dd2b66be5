/*
 * Runs guide steps. Records keep the highest step done per guide id, saved with LocalCache under
 * "GuideRecord"; CheckStep is true once that step or a later one is recorded. RunGuideStep shows
 * the mask (isMask) with a frame on the toucher and records the step when the toucher is tapped;
 * a step without toucher is recorded at once. Recording an isEnd step emits "GuideCompleted".
 * Created on first access from the Resources prefab GuideManager and kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideModel
{
    public string id;
    public int step;
    public bool isEnd;
    public bool isMask;
    public RectTransform toucher;
}

public class GuideManager : MonoBehaviour
{
    private static GuideManager _Instance;
    public static GuideManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                var go = Instantiate(Resources.Load<GameObject>("GuideManager"));
                _Instance = go.GetComponent<GuideManager>();
                DontDestroyOnLoad(go);
            }
            return _Instance;
        }
    }

    [SerializeField] private GameObject mask;
    [SerializeField] private RectTransform frame;

    private Dictionary<string, int> records;
    private GuideModel current;

    private void Awake()
    {
        records = LocalCache.GetDictionary("GuideRecord", new Dictionary<string, int>());
    }

    public bool CheckStep(string id, int step)
    {
        return records.ContainsKey(id) && records[id] >= step;
    }

    /// <summary>
    /// A newer step replaces the shown one; the replaced step's tap then records nothing.
    /// </summary>
    public void RunGuideStep(GuideModel model)
    {
        current = model;
        if (model.toucher == null)
        {
            CompleteStep(model);
            return;
        }
        mask.SetActive(model.isMask);
        frame.position = model.toucher.position;
        frame.sizeDelta = model.toucher.rect.size;
        model.toucher.GetComponent<Button>().onClick.AddListener(() => CompleteStep(model));
    }

    private void Update()
    {
        // The step is dropped when its toucher goes away untapped, for example a closed dialog.
        if (current != null && !(current.toucher && current.toucher.gameObject.activeInHierarchy))
        {
            current = null;
            mask.SetActive(false);
        }
    }

    private void CompleteStep(GuideModel model)
    {
        if (current != model)
        {
            return;
        }
        current = null;
        mask.SetActive(false);
        if (!CheckStep(model.id, model.step))
        {
            records[model.id] = model.step;
            LocalCache.SetDictionary("GuideRecord", records);
        }
        if (model.isEnd)
        {
            Singleton<CustomEvent>.Instance.Emit("GuideCompleted");
        }
    }
}
