/*
 * Coordinates one restaurant with a check that runs once a second. Start passes the restaurant ID
 * to the three spawners. It then begins a loop after a random delay under a second, which spreads
 * the checks of several restaurants across different frames. Each check sends idle or partly
 * loaded waiters to the counters and seats one new customer at the first free table. It also pairs
 * waiters carrying both dish kinds with seated customers.
 */
using System.Collections;
using System.Collections.Generic;
using Pool;
using UnityEngine;

public class Restaurant : BaseView
{
    public int id;
    [SerializeField] private Transform left, right;
    [SerializeField] private WaiterSpawner waiterSpawner;
    [SerializeField] private FoodSpawner foodSpawner;
    [SerializeField] private CustomerSpawner customerSpawner;
    private void Start()
    {
        foodSpawner.RestaurantID = id;
        waiterSpawner.restaurantID = id;
        customerSpawner.restaurantID = id;
        StartCoroutine(CheckWaiters());
    }

    /// <summary>
    /// Bounds are strict: an x exactly on either edge counts as outside.
    /// </summary>
    public bool IsInRestaurant(float x)
    {
        return x > left.transform.position.x && x < right.transform.position.x;
    }

    public Transform GetCollectPlace(int fid)
    {
        return foodSpawner.foodTakingPoint[fid];
    }

    /// <summary>
    /// Returns the first seated, unserved customer who ordered dish fid, or null.
    /// </summary>
    public Transform GetCustomer(int fid)
    {
        foreach (var customer in customerSpawner.customers)
        {
            if (customer.state == Customer.State.Waiting && customer.foodIndex == fid)
            {
                return customer.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// True if any table is free or holds a customer who ordered fid.
    /// </summary>
    public bool HasTable(int fid)
    {
        var tables = GetComponentsInChildren<Table>();
        foreach (var table in tables)
        {
            if (table.state == Table.State.Waiting || table.customer.foodIndex == fid)
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator CheckWaiters()
    {
        yield return new WaitForSeconds(Random.Range(0f, 1f));
        while (true)
        {
            CheckWaiterOnce();
            yield return new WaitForSeconds(1);
        }

    }

    void CheckWaiterOnce()
    {
        // Waiters in CollectIdle go straight back to the counter for NextFoodIndex; Idle ones are
        // collected here and sorted in the next loop.
        var idles = new List<Waiter>();
        foreach (var waiter in waiterSpawner.waiters)
        {
            if (waiter.state == Waiter.State.Idle)
            {
                idles.Add(waiter);
            }
            else if (waiter.state == Waiter.State.CollectIdle)
            {
                waiter.targetFood = foodSpawner.foodTakingPoint[waiter.NextFoodIndex];
                waiter.SetState(Waiter.State.OnCollectWay);
            }
        }


        var deliverReadyWaiters = new List<Waiter>();

        foreach (var idle in idles)
        {
            // An idle waiter with fewer than two dish kinds, including an empty-handed one, goes
            // collecting. Only a waiter carrying both kinds is ready to deliver.
            if (idle.FoodTypes < 2)
            {
                idle.targetFood = foodSpawner.foodTakingPoint[idle.NextFoodIndex];
                idle.SetState(Waiter.State.OnCollectWay);
            }
            else
            {
                deliverReadyWaiters.Add(idle);
            }
        }

        var waitingCustomers = new List<Customer>();
        //Check Customers
        foreach (var customer in customerSpawner.customers)
        {
            if (customer.state == Customer.State.Waiting)
            {
                waitingCustomers.Add(customer);
            }
        }

        var tables = GetComponentsInChildren<Table>();

        // The break limits each check to one new customer, so free tables fill at most one per
        // second.
        foreach (var table in tables)
        {
            if (table.state == Table.State.Waiting)
            {
                var customer = customerSpawner.SpawnCustomer();
                customer.table = table;
                customer.SetState(Customer.State.OnEatingWay);
                // Reserving the table stops the next check from seating a second customer there
                // before the first arrives.
                table.customer = customer;
                table.SetState(Table.State.Reserved);
                break;
            }
        }

        // Pairs waiters and customers in list order, up to the shorter list; the rest wait for a
        // later check. Marking the customer Serving keeps it off the waiting list, so no second
        // waiter is sent.
        for (int f = 0; f < Mathf.Min(deliverReadyWaiters.Count, waitingCustomers.Count); f++)
        {
            deliverReadyWaiters[f].targetTable = waitingCustomers[f].table;
            deliverReadyWaiters[f].SetState(Waiter.State.OnDeliveryWay);
            waitingCustomers[f].SetState(Customer.State.Serving);
        }
    }

    protected override void RegisterEvents()
    {
        base.RegisterEvents();
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
    }
}
