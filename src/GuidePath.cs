/*
 * Draws a stream of ground arrows from a source to a target. Show places the object at the target.
 * Each Update slides pooled arrow children along local z, recycles strays and turns the path
 * toward the source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuidePath : MonoBehaviour {

    [SerializeField]
    private Transform arrowRoot;

    private Transform srcFollower, targetFollower;
    private float DELTA_Z = 0.8f;
    public enum Type {
        Default, Collect, Delivery, Trash,Unlock
    }

    private Type type;

    /// <summary>
    /// Arrows move 0.025 local units per frame toward z = 0. Any that leave the range -length to 0
    /// are hidden and queued for reuse.
    /// </summary>
    void Update() {
        var minZ = 0f;
        var v = new Vector2(srcFollower.position.x - transform.position.x,
            srcFollower.position.z - transform.position.z);
        var length = v.magnitude;
        var ts = new List<Transform>();
        foreach (Transform t in arrowRoot) {
            if (t.gameObject.activeSelf) {
                t.localPosition += new Vector3(0, 0, 0.025f);
                if (t.localPosition.z > 0 || t.localPosition.z < -length) {
                    t.gameObject.SetActive(false);
                    ts.Add(t);
                    continue;
                }
                if (t.localPosition.z < minZ) {
                    minZ = t.localPosition.z;
                }
            }
            else {
                ts.Add(t);
            }
        }
        // Fills the space behind the rearmost arrow at DELTA_Z spacing, reusing before cloning;
        // for example, length 3 with no arrows gives z of -0.8, -1.6 and -2.4.
        while (minZ > DELTA_Z - length) {
            minZ -= DELTA_Z;
            if (ts.Count > 0) {
                Transform t = ts[ts.Count - 1];
                t.localPosition = new Vector3(0, 0, minZ);
                t.gameObject.SetActive(true);
                ts.RemoveAt(ts.Count - 1);
            }
            else {
                Transform t = Instantiate(arrowRoot.GetChild(0));
                t.parent = arrowRoot;
                t.localEulerAngles = Vector3.zero;
                t.localPosition = new Vector3(0, 0, minZ);
                t.gameObject.SetActive(true);
            }
        }
        // Turns local -z along v, so the arrows run from the source toward the target.
        transform.localEulerAngles = new Vector3(0, -Vector2.SignedAngle(Vector2.down, v), 0);
    }

    public void Show(Type t , Transform src, Transform target) {
        // Calling again with the same type while shown keeps the old source and target.
        if (gameObject.activeSelf && type == t) {
            return;
        }
        type = t;
        gameObject.SetActive(true);
        srcFollower = src;
        targetFollower = target;
        transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
    }

    public void Hide() {
        gameObject.SetActive(false);
        targetFollower = null;
    }

}
