/*
 * Extension and static helpers for Unity UI. Coroutines ease a mask bar, slider, image fill or
 * scroll position toward a target, and other helpers show a red badge, rewire button clicks, gray
 * out or recolor a hierarchy, raycast the pointer against UI, and clear children. The ProgressTo
 * and ScrollTo methods are iterators and run only when passed to StartCoroutine. SetGray stores
 * the pre-gray material or color in a CustomData component on the same object, so a later call
 * with gray false can restore it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class UIHelper
{
    /// <summary>
    /// 设置血条
    /// </summary>
    public static IEnumerator ProgressTo(MaskBar bar, float target, float speed = 1, Text progressText = null)
    {
        // The bar moves speed units per second of scaled time, and Min and Max clamp the last step
        // so it lands exactly on target. For example, going from 0.2 to 0.5 at speed 1 and 60 fps
        // takes about 18 frames, and the text counts from 20% to 50%. If the value already equals
        // the target, nothing changes.
        float currentProgress = bar.Value;
        if (currentProgress < target)
        {
            while (currentProgress < target)
            {
                currentProgress = Mathf.Min(currentProgress + speed * Time.deltaTime, target);
                bar.Value = currentProgress;
                if (progressText != null)
                    progressText.text = Mathf.RoundToInt(currentProgress * 100) + "%";
                yield return new WaitForEndOfFrame();
            }
        }
        else if (currentProgress > target)
        {
            while (currentProgress > target)
            {
                // Falling steps scale with Time.deltaTime too.
                currentProgress = Mathf.Max(currentProgress - speed * Time.deltaTime, target);
                bar.Value = currentProgress;
                if (progressText != null)
                    progressText.text = Mathf.RoundToInt(currentProgress * 100) + "%";
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Same stepping as the MaskBar overload, applied to Slider.value.
    /// </summary>
    public static IEnumerator ProgressTo(this Slider bar, float target, float speed = 1, Text progressText = null)
    {
        float currentProgress = bar.value;
        if (currentProgress < target)
        {
            while (currentProgress < target)
            {
                currentProgress = Mathf.Min(currentProgress + speed * Time.deltaTime, target);
                bar.value = currentProgress;
                if (progressText != null)
                    progressText.text = Mathf.RoundToInt(currentProgress * 100) + "%";
                yield return new WaitForEndOfFrame();
            }
        }
        else if (currentProgress > target)
        {
            while (currentProgress > target)
            {
                currentProgress = Mathf.Max(currentProgress - speed * Time.deltaTime, target);
                bar.value = currentProgress;
                if (progressText != null)
                    progressText.text = Mathf.RoundToInt(currentProgress * 100) + "%";
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Same stepping again, applied to Image.fillAmount.
    /// </summary>
    public static IEnumerator ProgressTo(this Image bar, float target, float speed = 1, Text progressText = null)
    {
        float currentProgress = bar.fillAmount;
        if (currentProgress < target)
        {
            while (currentProgress < target)
            {
                currentProgress = Mathf.Min(currentProgress + speed * Time.deltaTime, target);
                bar.fillAmount = currentProgress;
                if (progressText != null)
                    progressText.text = Mathf.RoundToInt(currentProgress * 100) + "%";
                yield return new WaitForEndOfFrame();
            }
        }
        else if (currentProgress > target)
        {
            while (currentProgress > target)
            {
                currentProgress = Mathf.Max(currentProgress - speed * Time.deltaTime, target);
                bar.fillAmount = currentProgress;
                if (progressText != null)
                    progressText.text = Mathf.RoundToInt(currentProgress * 100) + "%";
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public static void ShowRedTag(this Transform parent, bool active, string tips = "", Vector2 offset = default(Vector2))
    {
        // Transform.Find with a plain name searches only the immediate children.
        Transform redTag = parent.Find("Red Tag");
        if (active)
        {
            if (redTag == null)
            {
                // The tag is created lazily from the Resources prefab and renamed, so the next
                // Find matches it without the "(Clone)" suffix.
                redTag = GameObject.Instantiate(Resources.Load<GameObject>("Red Tag"), parent).transform;
                redTag.gameObject.name = "Red Tag";
            }
            redTag.gameObject.SetActive(active);
            // The offset is reapplied each time the tag is shown, not only when it is created.
            redTag.rectTransform().anchoredPosition = offset;
            if (redTag.GetComponentInChildren<Text>())
                redTag.GetComponentInChildren<Text>().text = tips;
        }
        else
        {
            // Hiding never creates a tag.
            if (redTag != null)
                redTag.gameObject.SetActive(active);
        }
    }

    public static void AddClickListener(this Button button, UnityEngine.Events.UnityAction listener, bool removeAllOldListeners = true)
    {
        // RemoveAllListeners clears listeners added in code, so repeated calls don't stack
        // handlers; listeners assigned in the Inspector stay. With the default flag, a null
        // listener only clears.
        if (removeAllOldListeners)
            button.onClick.RemoveAllListeners();
        if (listener != null)
            button.onClick.AddListener(listener);
    }

    /// <summary>
    /// 自定灰度图
    /// </summary>
    /// <param name="gray">是否需要变成灰度图</param>
    public static void SetGray(this Transform root, bool gray, bool containChildren = true, bool matFirst = true)
    {
        Renderer renderer = root.GetComponent<Renderer>();
        Graphic graphic = root.GetComponent<Graphic>();
        CustomData data = root.GetComponent<CustomData>();
        // A Graphic takes priority over a Renderer, so only one branch runs per object.
        if (graphic)
        {
            // On the material path, the first gray call stores the original material; later gray
            // calls find CustomData already present and keep that original, so it survives
            // repeated graying.
            if (matFirst && Res.ResourceLoader.Instance.grayMat != null)
            {
                if (gray)
                {
                    if (data == null)
                    {
                        data = root.gameObject.AddComponent<CustomData>();
                        data.material = graphic.material;
                    }
                    graphic.material = Res.ResourceLoader.Instance.grayMat;
                }
                else if (data)
                    graphic.material = data.material;
            }
            else
            {
                // On the color path, the original color is saved as JSON. Text becomes light gray
                // at 0.75, and other graphics become Color.gray.
                if (gray)
                {
                    if (data == null)
                    {
                        data = root.gameObject.AddComponent<CustomData>();
                        data.data = JsonUtility.ToJson(graphic.color);
                    }
                    if (root.GetComponent<Text>())
                        graphic.color = new Color(0.75f, 0.75f, 0.75f, 1f);
                    else
                        graphic.color = Color.gray;
                }
                else if (data)
                    graphic.color = JsonUtility.FromJson<Color>(data.data);
            }
        }
        else if (renderer && Res.ResourceLoader.Instance.grayMat != null)
        {
            if (gray)
            {
                if (data == null)
                {
                    data = root.gameObject.AddComponent<CustomData>();
                    data.material = renderer.material;
                }
                renderer.material = Res.ResourceLoader.Instance.grayMat;
            }
            else if (data)
                renderer.material = data.material;
        }

        // Recurses into every descendant with the same options.
        if (containChildren)
        {
            foreach (Transform item in root)
            {
                SetGray(item, gray, containChildren, matFirst);
            }
        }
    }

    /// <summary>
    /// 添加按钮单击回调
    /// </summary>
    public static void AddClickListener(this GameObject buttonObj, UnityEngine.Events.UnityAction listener, bool removeAllOldListeners = true)
    {
        Button button = buttonObj.GetComponent<Button>();
        // Does nothing when the object has no Button.
        if (button != null)
            button.AddClickListener(listener, removeAllOldListeners);
    }

    /// <summary>
    /// 触发按钮单击回调
    /// </summary>
    public static void TriggeClickEvent(this Transform target)
    {
        Button button = target.GetComponent<Button>();
        if (button != null)
            button.onClick?.Invoke();
        else
        {
            // Toggles are driven through OnPointerClick with a new pointer event for the current
            // EventSystem.
            Toggle toggle = target.GetComponent<Toggle>();
            if (toggle != null)
                toggle.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        }
    }

    /// <summary>
    /// 设置组件透明度
    /// </summary>
    public static void SetOpacity(this Transform root, float opacity, bool containChildren = false)
    {
        Graphic graphic = root.GetComponent<Graphic>();
        if (graphic)
        {
            Color color = graphic.color;
            // Only alpha changes; RGB is kept. Unlike SetGray, children are visited only when
            // containChildren is passed.
            color.a = opacity;
            graphic.color = color;
        }

        if (containChildren)
        {
            foreach (Transform item in root)
            {
                SetOpacity(item, opacity, containChildren);
            }
        }
    }

	/// <summary>
	/// 设置颜色
	/// </summary>
	public static void SetColor(this Transform root, Color color, bool containChildren = false)
	{
        Graphic graphic = root.GetComponent<Graphic>();
        if (graphic)
        {
            // Replaces the whole color, alpha included.
            graphic.color = color;
        }

        if (containChildren)
        {
            foreach (Transform item in root)
            {
                SetColor(item, color, containChildren);
            }
        }
    }

    /// <summary>
    /// 检查鼠标是否在UI上
    /// </summary>
    public static bool IsPointerOverUIObject()
    {
        if (UnityEngine.EventSystems.EventSystem.current == null)
            return false;
        UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        var results = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        // Casts through every raycaster of the current EventSystem, so any hit counts; with no
        // EventSystem the result is false.
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public static GameObject GetTopRaycastUIObject()
    {
        if (UnityEngine.EventSystems.EventSystem.current == null)
            return null;
        UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        var results = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        if(results.Count > 0)
        {
            // RaycastAll sorts its results, so index 0 is the topmost hit.
            return results[0].gameObject;
        }
        return null;
    }

    public static bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
    {
        if (UnityEngine.EventSystems.EventSystem.current == null)
            return false;
        UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventDataCurrentPosition.position = screenPosition;
        var uiRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
        var results = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        // Hits come only from this canvas's GraphicRaycaster; other canvases are ignored.
        uiRaycaster.Raycast(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    public static void RemoveAllChildren(this GameObject parent)
    {
        // GetComponentsInChildren also returns the parent, hence the skip. Grandchildren are
        // destroyed along with their parents, and since Destroy is deferred to the end of the
        // frame, this loop still sees all of them.
        foreach (Transform item in parent.transform.GetComponentsInChildren<Transform>())
        {
            if (item.gameObject != parent)
                GameObject.Destroy(item.gameObject);
        }
    }

    public static void RemoveAllChildren(this Transform parent)
    {
        foreach (Transform item in parent.GetComponentsInChildren<Transform>())
        {
            if (item != parent)
                GameObject.Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// 滚动当前页面至百分比
    /// </summary>
    public static IEnumerator ScrollToPercentTop(this ScrollRect list, float percent, float speed = 1)
    {
        // Normalized position 1 is the top and 0 the bottom. Duration is the time needed at speed
        // units per second; for example, going from 0.2 to 0.8 at speed 2 takes 0.3 s. The loop
        // counts down time rather than checking the position, so it ends after that time even if
        // the position was changed elsewhere meanwhile.
        float duration = Mathf.Abs(percent - list.verticalNormalizedPosition) / speed;
        if (percent > list.verticalNormalizedPosition)
        {
            while (duration > 0)
            {
                list.verticalNormalizedPosition = Mathf.Min(percent, list.verticalNormalizedPosition + speed * Time.deltaTime);
                duration -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
        else if (percent < list.verticalNormalizedPosition)
        {
            while (duration > 0)
            {
                list.verticalNormalizedPosition = Mathf.Max(percent, list.verticalNormalizedPosition - speed * Time.deltaTime);
                duration -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// 滚动当前页面至百分比
    /// </summary>
    public static IEnumerator ScrollToPercentRight(this ScrollRect list, float percent, float speed = 1)
    {
        // Same timed easing on the horizontal axis, where 0 is the left edge and 1 the right.
        float duration = Mathf.Abs(percent - list.horizontalNormalizedPosition) / speed;
        if (percent > list.horizontalNormalizedPosition)
        {
            while (duration > 0)
            {
                list.horizontalNormalizedPosition = Mathf.Min(percent, list.horizontalNormalizedPosition + speed * Time.deltaTime);
                duration -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
        else if (percent < list.horizontalNormalizedPosition)
        {
            while (duration > 0)
            {
                list.horizontalNormalizedPosition = Mathf.Max(percent, list.horizontalNormalizedPosition - speed * Time.deltaTime);
                duration -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
