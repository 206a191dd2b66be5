/*
 * Tracks one seat through its states, from free to reserved, occupied and eating. It also holds
 * the customer and dish at the seat and the cash left behind. Each paying customer adds one unit
 * to a single pooled cash pile. Collecting pays out all units at once through GameManager and
 * drops the pile reference.
 */
using Pool;
using UnityEngine;

public class Table : MonoBehaviour
{
    public enum State
    {
        Locked,
        Waiting,
        Reserved,
        Occupied,
        Eating
    }
    public Transform chairTransform;
    public Transform tableTopTramsform;

    [HideInInspector] public Customer customer;
    [HideInInspector] public State state;

    [HideInInspector] public Food food;

    CashBatch cashBatch;
    int cashCount = 0;

    /// <summary>
    /// Tables start free, so Restaurant can seat someone on its first check.
    /// </summary>
    private void Awake()
    {
        state = State.Waiting;
    }

    public void SetState(State st)
    {
        state = st;
    }
    public void DeliverFood(Food f)
    {
        // Stores the dish on both table and customer, then switches the customer to eating.
        customer.food = food = f;
        customer.SetState(Customer.State.Eating);
    }
    public void AddCash()
    {
        // Units accumulate until collected; three customers leaving before pickup give cashCount 3
        // and a single pile.
        cashCount++;
        if (cashBatch == null)
        {
            cashBatch = ObjectPoolManager.Instance.Spawn(
              new SpawnParam()
              {
                  id = GroupID.Money,
                  name = "MoneyBatch"
              }
            ).GetComponent<CashBatch>();
            cashBatch.table = this;
        }
        // Keeps the pile's own height and centres it over the table.
        cashBatch.transform.position = new Vector3(transform.position.x, cashBatch.transform.position.y, transform.position.z);
        cashBatch.transform.rotation = transform.rotation;
        cashBatch.Reset();
        cashBatch.gameObject.SetActive(true);
    }
    public void CollectMoney()
    {
        if (cashCount > 0)
        {
            cashBatch.Collect();
            FindObjectOfType<GameManager>().EarnTimes(cashCount);
            cashCount = 0;
            // Dropping the reference makes the next AddCash spawn a new pile.
            cashBatch = null;
        }

    }

}
