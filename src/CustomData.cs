/*
 * Per-object scratch data: UIHelper.SetGray keeps the original material or colour (as JSON) here.
 */
using UnityEngine;

public class CustomData : MonoBehaviour
{
    public Material material;
    public string data;
}
