/*
 * Copies the target's world position every frame while a target is set.
 */
using UnityEngine;

public class TransformFollower : MonoBehaviour
{
    public Transform target;

	void Update()
	{
		if(target)
		{
			transform.position = target.position;
        }
    }
}
