/*
 * Progress bar drawn by a mask whose right edge sits at Value (0..1) of the bar's width.
 */
using UnityEngine;

public class MaskBar : MonoBehaviour
{
    [SerializeField] private RectTransform mask;

    public float Value
    {
        get { return mask.anchorMax.x; }
        set { mask.anchorMax = new Vector2(value, mask.anchorMax.y); }
    }
}
