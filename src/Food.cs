/*
 * Moves a dish through its life: it jumps from the counter onto a carrier's stack, jumps onto a
 * table top when served, and goes back to the pool when thrown away or eaten. The carrier's child
 * at index 1 works as a stack cursor. Each collected dish raises it by cashYvalue and each served
 * dish lowers it, so dishes pile up. Collection is reported through a "CollectedFood" event that
 * carries the restaurant ID and the dish index.
 */
using DG.Tweening;
using Pool;
using UnityEngine;

public class Food : MonoBehaviour
{

    /// <summary>
    /// Vertical gap between stacked dishes; the carrier's cursor moves by this much per dish.
    /// </summary>
    public float cashYvalue = 0.6f;
    private Transform playerBack;
    private Transform targetPose;
    public float speed;
    public float paySpeed;
    public float jumpPower;

    public int foodIndex;
    [HideInInspector] public int restaurantID;
    [HideInInspector] public People owner;

    public void BeCollected(People people)
    {
        owner = people;
        // Both fields point at the same child, which marks where the next dish lands.
        targetPose = playerBack = people.transform.GetChild(1);
        transform.parent = people.transform;
        transform.DOLocalJump(targetPose.localPosition, jumpPower, 1, paySpeed).OnComplete(() =>
        {
            transform.localPosition = playerBack.localPosition;
            transform.localEulerAngles = Vector3.zero;
            // The cursor rises only after the dish lands. If each dish lands before the next is
            // picked up, with 0.6 the third dish sits 1.2 above the first.
            playerBack.position = new Vector3(playerBack.transform.position.x, playerBack.transform.position.y + cashYvalue, playerBack.transform.position.z);
            // Clears this counter slot in the matching restaurant's spawner so a new dish can
            // appear there.
            Singleton<CustomEvent>.Instance.Emit("CollectedFood", restaurantID, foodIndex);
        });
    }

    public void BeThrow(Transform trash)
    {
        transform.DOJump(trash.position + new Vector3(0, 2f), 2, 1, paySpeed);
        Invoke("Despawn", paySpeed);

    }

    public void PayCash(Transform targetPos)
    {
        if (transform.parent)
        {
            transform.parent = null;
        }
        targetPose = targetPos;
        speed += 15;
        transform.DOJump(targetPose.position, 4, 1, 0.4f);
        // The dish has left the stack, so the carrier's cursor drops back by one slot.
        playerBack.position = new Vector3(playerBack.transform.position.x, playerBack.transform.position.y - cashYvalue, playerBack.transform.position.z);

    }

    /// <summary>
    /// Used on dishes still carried when one below them is removed, moving each down one slot.
    /// </summary>
    public void DownYPose()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y - cashYvalue, transform.position.z);
    }

    public void Despawn()
    {
        owner = null;
        targetPose = playerBack = null;
        ObjectPoolManager.Instance.Despawn(transform);
    }

}
