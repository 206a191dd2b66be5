/*
 * Scratch-off layer: an Alpha8 mask copied from mainTex's alpha is given to the RawImage's
 * material, and pointer strokes set mask pixels to zero alpha. Pointer down arms drawing, Update
 * feeds in the pointer each frame while it is held, and pointer up draws once more and measures
 * progress. Once the cleared share passes completeProgress, the whole mask clears and OnComplete
 * fires; Reset restores the mask.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIEraser : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	[SerializeField] RawImage image;

	[SerializeField] int brushRadius = 4;
	[SerializeField] float completeProgress;

	[SerializeField] Canvas canvas;

	[SerializeField] Texture2D mainTex;
    Texture2D maskTexture;

	RectTransform rectTransform;
	bool isMove;
	[HideInInspector]
	public Action OnComplete;
	[HideInInspector]
	public Action OnStart;
	[HideInInspector]
	public Action OnRelease;
	[HideInInspector]
	public Action OnDown;

	bool isCompleted;
	bool isStarted;

	bool isFirst;
	bool progressDirty;
	Vector2 lastPointer;

	float texScale;
    void Awake()
    {
		rectTransform = GetComponent<RectTransform>();
		maskTexture = new Texture2D(mainTex.width, mainTex.height, TextureFormat.Alpha8, true);

		// Texture pixels per rect unit, taken from width only; a 512-pixel texture on a 256-unit
		// rect gives 2.
		texScale = mainTex.width / rectTransform.rect.width;

		Reset();
    }

	void OnDestroy()
	{
		Destroy(maskTexture);
	}

    public void Reset()
	{
		// Pixels already transparent in mainTex start at zero alpha, so CheckProgress counts them
		// as cleared.
		for (int x = 0; x < maskTexture.width; x++)
		{
            for (int y = 0; y < maskTexture.height; y++)
            {
				Color color = maskTexture.GetPixel(x, y);
				color.a = mainTex.GetPixel(x, y).a;

				maskTexture.SetPixel(x, y, color);
			}
		}

		maskTexture.Apply();
		image.material.SetTexture("_RendTex", maskTexture);

		isCompleted = false;
		isStarted= false;
	}

    public void OnPointerDown(PointerEventData data)
    {
		isMove = true;
		isFirst=true;

		OnDown?.Invoke();
	}

	public void OnPointerUp(PointerEventData data)
	{
		isMove = false;

		OnMouseMove(data.position);
		CheckProgress();

		OnRelease?.Invoke();
    }

    void Update()
    {
        if(isMove && !isCompleted)
        {
			OnMouseMove(Input.mousePosition);
		}
    }

    Vector2 ConvertSceneToUI(Vector3 posi)
    {
		Vector2 pos;
		bool convertResult = RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, posi, canvas.worldCamera, out pos);

		if (convertResult)
		{
			// The point is relative to the rect's pivot; callers add half the mask size, which
			// gives pixel coordinates when the pivot is centred.
			return pos * texScale;
		}
		return Vector2.zero;
	}

    void OnMouseMove(Vector2 position)
    {
		// OnStart fires once per round, from Reset to completion; a draw after completion, such as
		// the release one, does not start another.
		if (!isStarted && !isCompleted)
		{
			isStarted = true;
			OnStart?.Invoke();
		}
		// The first sample after pointer down only stamps a circle, since there is no earlier
		// point to join.
		if (isFirst)
        {
			isFirst = false;
			DrawCircle(ConvertSceneToUI(position) + new Vector2(maskTexture.width / 2, maskTexture.height / 2));

			lastPointer = position;

			progressDirty = true;
			return;
        }

		// A move draws a band from the last point plus a circle at the new one, so fast swipes
		// leave no gaps; the full-mask scan runs only once the pointer rests with unchecked
		// strokes.
		if(lastPointer != position)
        {
			DrawRect(ConvertSceneToUI(lastPointer) + new Vector2(maskTexture.width / 2, maskTexture.height / 2),
				ConvertSceneToUI(position) + new Vector2(maskTexture.width / 2, maskTexture.height / 2));

            DrawCircle(ConvertSceneToUI(position) + new Vector2(maskTexture.width / 2, maskTexture.height / 2));

			lastPointer = position;
			progressDirty = true;
			return;
		}

		if(progressDirty)
        {
			progressDirty = false;
			CheckProgress();
		}
	}

	void DrawRect(Vector2 start, Vector2 end)
    {
		// The corners are the segment ends shifted by plus and minus delta, which is MathEx.Cross
		// of the stroke vector times brushRadius.
		Vector2 delta = MathEx.Cross(end - start) * brushRadius;

		List<Vector2> points = new List<Vector2>();
		points.Add(start + delta);
		points.Add(end + delta);
		points.Add(end - delta);
		points.Add(start - delta);

		int x = Mathf.Max((int)Mathf.Min(points[0].x, points[1].x, points[2].x, points[3].x), 0);
		// width and height hold the exclusive end coordinates of the clamped bounding box, not
		// sizes.
		int width = Mathf.Min((int)Mathf.Max(points[0].x, points[1].x, points[2].x, points[3].x), maskTexture.width);
		int y = Mathf.Max((int)Mathf.Min(points[0].y, points[1].y, points[2].y, points[3].y), 0);
		int height = Mathf.Min((int)Mathf.Max(points[0].y, points[1].y, points[2].y, points[3].y), maskTexture.height);

		for (int i = x; i < width; i++)
		{
			for (int j = y; j < height; j++)
			{
				if (MathEx.IsPointInPolygon(new Vector2(i, j), points))
				{
					Color color = maskTexture.GetPixel(i, j);
					color.a = 0;

					maskTexture.SetPixel(i, j, color);
				}
			}
		}

		maskTexture.Apply();
	}

	void DrawCircle(Vector2 position)
    {
		int startX = Mathf.Max((int)position.x - brushRadius, 0);
		int endX = Mathf.Min((int)position.x + brushRadius, maskTexture.width);

		int startY = Mathf.Max((int)position.y - brushRadius, 0);
		int endY = Mathf.Min((int)position.y + brushRadius, maskTexture.height);

		for (int i = startX; i < endX; i++)
        {
            for (int j = startY; j < endY; j++)
            {
				Vector2 point = new Vector2(i, j);
				// Only pixels within brushRadius of the centre are cleared, which gives a round
				// stamp inside the square scan.
				if(Vector2.Distance(position, point) <= brushRadius)
                {
					Color color = maskTexture.GetPixel(i, j);
					color.a = 0;

					maskTexture.SetPixel(i, j, color);
				}
            }
        }

		maskTexture.Apply();
    }

	void CheckProgress()
    {
		int progress = 0;

        for (int x = 0; x < maskTexture.width; x++)
        {
            for (int y = 0; y < maskTexture.height; y++)
            {
				if(maskTexture.GetPixel(x, y).a <= 0)
                {
					progress++;
                }
            }
        }

		// Cleared share of all mask pixels: on a 100x100 mask, 6000 cleared pixels give 0.6, which
		// completes when completeProgress is 0.5.
		if (((float)progress) / (maskTexture.width * maskTexture.height) > completeProgress)
		{
			CompleteEraser();
        }
	}

	void CompleteEraser()
    {
		// isCompleted keeps the mask from being cleared and reported twice, and also stops Update
		// from drawing.
		if(!isCompleted)
        {
			for (int x = 0; x < maskTexture.width; x++)
			{
				for (int y = 0; y < maskTexture.height; y++)
				{
					Color color = maskTexture.GetPixel(x, y);

					color.a = 0;
					maskTexture.SetPixel(x, y, color);
				}
			}
			maskTexture.Apply();

			isCompleted = true;
			isStarted = false;

			OnComplete?.Invoke();
        }
	}
}
