/*
 * Runs a waiter's pick-up and delivery cycle. Restaurant sets targetFood or targetTable and
 * switches the state, and SetState starts or stops the NavMeshAgent. Trigger contacts do the
 * actual work. Touching an unowned dish adds it to collectedFood if capacity and the alternation
 * rule allow it. Standing in the target table's trigger hands over the top matching dish and ends
 * in Idle. collectedFood also mirrors the visual stack managed through Food's cursor.
 */
using System.Collections;
using System.Collections.Generic;
using Pool;
using UnityEngine;
using UnityEngine.AI;


public class Waiter : People
{
    /// <summary>
    /// Selects which per-restaurant upgrade values apply to this waiter's speed and capacity.
    /// </summary>
    [HideInInspector] public int restaurantID = 1;
    private UnityEngine.AI.NavMeshAgent agent;

    /// <summary>
    /// Collecting and Delivering only stop the agent. CollectIdle means the waiter holds dishes and
    /// still has room for more.
    /// </summary>
    public enum State
    {
        None,

        Idle,
        CollectIdle,
        OnCollectWay,
        Collecting,
        OnDeliveryWay,
        Delivering




    }
    public List<Food> collectedFood;
    public Animator animator;

    [HideInInspector] public State state;
    [HideInInspector] public Table targetTable;
    [HideInInspector] public Transform targetFood;

    /// <summary>
    /// Returns the dish index that keeps carried counts balanced, choosing 0 on a tie. Carrying two
    /// of dish 0 and one of dish 1 gives 1; one of each gives 0. Only indices 0 and 1 are counted.
    /// </summary>
    public int NextFoodIndex
    {
        get
        {
            Dictionary<int, int> dic = new Dictionary<int, int>() { { 0, 0 }, { 1, 0 } };

            foreach (var item in collectedFood)
            {
                dic[item.foodIndex]++;
            }

            if (dic[0] <= dic[1])
            {
                return 0;
            }
            else return 1;
        }
    }

    /// <summary>
    /// Number of distinct dish indices carried; Restaurant treats 2 as ready to deliver.
    /// </summary>
    public int FoodTypes
    {
        get
        {
            Dictionary<int, bool> dic = new Dictionary<int, bool>();
            foreach (var item in collectedFood)
            {
                dic[item.foodIndex] = true;
            }
            return dic.Count;
        }
    }



    // Start is called before the first frame update
    void Start()
    {
        type = Type.Waiter;
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = true;
        RefreshSpeed();
        SetState(State.Idle);
    }

    private void RefreshSpeed(object[] args = null)
    {
        // Speed comes from the upgrade service for this restaurant and is reloaded on
        // "RefreshSpeed".
        agent.speed = Singleton<UpgradeService>.Instance.GetWaiterSpeed(restaurantID);
    }

    protected override void RegisterEvents()
    {
        base.RegisterEvents();
        Singleton<CustomEvent>.Instance.On("RefreshSpeed", RefreshSpeed);
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
        Singleton<CustomEvent>.Instance?.Off("RefreshSpeed", RefreshSpeed);
    }

    void OnTriggerEnter(Collider other)
    {
        //check if food
        if (other.gameObject.CompareTag("Food"))
        {
            TriggerFood(other.gameObject.GetComponent<Food>());
        }
    }
    /// <summary>
    /// Uses Stay rather than Enter, so a waiter already inside a table's trigger when that table is
    /// assigned still delivers.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        // check if slot
        if (other.gameObject.CompareTag("Table"))
        {
            TriggerTable(other.GetComponent<Table>());
        }
    }

    void TriggerTable(Table table)
    {
        // Tables other than the assigned one are ignored, even while walking through them.
        if (table == targetTable)
        {
            // A dish is handed over only when the customer is seated and has none yet. In every
            // case, reaching the target table ends the trip in Idle.
            if (table.state == Table.State.Occupied && table.food == null)
            {
                // Searches from the top of the stack downward, so the most recently collected
                // matching dish is served.
                for (int f = collectedFood.Count - 1; f >= 0; f--)
                {
                    var food = collectedFood[f];
                    if (food.foodIndex == table.customer.foodIndex)
                    {
                        food.PayCash(table.tableTopTramsform);
                        SoundManager.Instance.Play(AudioID.FoodServe);
                        collectedFood.Remove(food);

                        table.DeliverFood(food);
                        // The first dish handed over ends the serving guide.
                        if (!GuideManager.Instance.CheckStep(GuideID.Delivery, 0))
                        {
                            GuideManager.Instance.RunGuideStep(new GuideModel() { id = GuideID.Delivery, isEnd = true });
                        }

                        // Dishes after the removed index sat above it, so each drops one slot.
                        // With four dishes and the second one served, the former third and fourth
                        // move down.
                        for (int f2 = f; f2 < collectedFood.Count; f2++)
                        {
                            collectedFood[f2].DownYPose();
                        }

                        break;
                    }
                }
            }
            SetState(State.Idle);
        }

    }

    void TriggerFood(Food food)
    {
        // A dish already on someone's stack cannot be taken again.
        if (food.owner == null)
        {
            int cap = Singleton<UpgradeService>.Instance.GetWaiterCapacity(restaurantID);
            if (collectedFood.Count >= cap)
            {
                return;
            }
            // After the first dish, only the index NextFoodIndex asks for is accepted, so carried
            // dishes alternate between the two kinds.
            if (collectedFood.Count > 0 && NextFoodIndex != food.foodIndex)
            {
                return;
            }
            collectedFood.Add(food);
            food.BeCollected(this);
            if (!GuideManager.Instance.CheckStep(GuideID.Collect, 0))
            {
                GuideManager.Instance.RunGuideStep(new GuideModel() { id = GuideID.Collect });
            }

            // At capacity the waiter becomes Idle, and Restaurant decides between collecting and
            // delivering. Otherwise CollectIdle sends it back to the counter on the next check.
            SetState(collectedFood.Count >= cap ? State.Idle : State.CollectIdle);
        }
    }
    /// <summary>
    /// Waits frame by frame until the agent arrives, using the same arrival test as Customer, then
    /// runs the callback.
    /// </summary>
    IEnumerator CallWhileReachedDestination(System.Action callback = null)
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            if (!agent.pathPending)
            {
                if (agent.remainingDistance <= agent.stoppingDistance)
                {
                    if (!agent.hasPath)
                    {
                        break;
                    }
                    else if (agent.velocity.sqrMagnitude == 0f)
                    {
                        break;
                    }
                }
            }
        }
        callback?.Invoke();
    }
    /// <summary>
    /// The stopping states also clear both targets, so Restaurant must set targetTable or
    /// targetFood before requesting a walking state. The new state is stored after the switch runs.
    /// </summary>
    public void SetState(Waiter.State st)
    {
        if (state != st)
        {
            switch (st)
            {
                case State.Idle:
                case State.Collecting:
                case State.Delivering:
                    agent.isStopped = true;
                    animator.SetBool("isWalking", false);
                    targetTable = null;
                    targetFood = null;
                    break;
                case State.OnDeliveryWay:
                    agent.isStopped = false;
                    animator.SetBool("isWalking", true);
                    agent.SetDestination(targetTable.transform.position);
                    break;
                case State.OnCollectWay:
                    agent.isStopped = false;
                    animator.SetBool("isWalking", true);
                    agent.SetDestination(targetFood.transform.position);
                    break;
                default:
                    break;
            }
            state = st;
        }

    }
}
