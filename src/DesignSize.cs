/*
 * On awake, also in edit mode, gives the canvas scaler the shared 720×1280 reference resolution.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class DesignSize : MonoBehaviour
{
    public static Vector2 SIZE = new Vector2(720, 1280);

    private void Awake()
    {
		GetComponent<CanvasScaler>().referenceResolution = SIZE;
	}
}
