/*
 * Spawns pooled customers at spawnPos, gives each a random food order and the exit point, and
 * tracks them in a list. A "DestroyCustomer" event removes the customer passed with it. Each
 * object stays inactive while it is placed and set up, and Init runs before it is switched on.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomerSpawner : BaseView
{
    public Transform spawnPos;
    public Transform exitTransform;
    public Sprite[] orderedFoodSprites;
    [HideInInspector] public List<Customer> customers = new List<Customer>();

    [SerializeField] private string customerName;
    [HideInInspector] public int restaurantID;






    public Customer SpawnCustomer()
    {
        Transform customerTransform = Pool.ObjectPoolManager.Instance.Spawn(new Pool.SpawnParam()
        {
            id = Pool.GroupID.Customer,
            name = customerName,
            parent = transform.parent,
        });

        // Kept inactive until position, rotation and order are set. It is activated at the end of
        // the method.
        customerTransform.gameObject.SetActive(false);

        customerTransform.position = spawnPos.position;
        customerTransform.rotation = spawnPos.rotation;

        Customer customer = customerTransform.GetComponent<Customer>();

        customer.restaurantID = restaurantID;

        // The upper bound is exclusive: with 3 sprites the index is 0 to 2. An empty array makes
        // index 0 out of range on the next line.
        customer.foodIndex = UnityEngine.Random.Range(0, orderedFoodSprites.Length);
        customer.foodSprite = orderedFoodSprites[customer.foodIndex];

        customer.exitTransform = exitTransform;

        // Init runs after all the fields above are assigned, so it can read them.
        customer.Init();
        customers.Add(customer);

        customerTransform.gameObject.SetActive(true);

        return customer;
    }

    #region 事件处理

    protected override void RegisterEvents()
    {
        base.RegisterEvents();
        Singleton<CustomEvent>.Instance.On("DestroyCustomer", OnDestroyCustomer);
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
        // The "?." skips unsubscribing when the event singleton instance is null.
        Singleton<CustomEvent>.Instance?.Off("DestroyCustomer", OnDestroyCustomer);
    }

    void OnDestroyCustomer(object[] args = null)
    {
        // args[0] must be a Customer. Removing one that is not in the list does nothing.
        Customer customer = (Customer)args[0];
        customers.Remove(customer);
    }

    #endregion
}
