/*
 * The cash pile a table spawns from the Money pool. The player touching it makes the table pay
 * out; while the auto cashier is effective it does so by itself a second after its last Reset.
 * Collect returns it to the pool.
 */
using Pool;
using UnityEngine;

public class CashBatch : MonoBehaviour
{
    public Table table;
    private float autoTimer;

    /// <summary>
    /// Called each time cash is added, so the auto cashier waits a second after the last payment.
    /// </summary>
    public void Reset()
    {
        autoTimer = 1;
    }

    private void Update()
    {
        autoTimer -= Time.deltaTime;
        if (autoTimer <= 0 && Singleton<RewardService>.Instance.IsAutoEffective)
        {
            table.CollectMoney();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            table.CollectMoney();
        }
    }

    public void Collect()
    {
        ObjectPoolManager.Instance.Despawn(transform);
    }
}
