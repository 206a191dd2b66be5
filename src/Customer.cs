/*
 * Drives one diner from arrival to exit. SetState runs an entry action for each stage: walking to
 * the table's chair, sitting and showing the order, eating for a configured time, then walking to
 * the exit while paying the table and freeing it. Update moves the diner from walking to waiting
 * once the NavMeshAgent arrives. It also keeps the order icon facing the camera and turns the body
 * toward the seat angle. Table, food and exit references are set by other classes and cleared on
 * despawn, so a pooled instance starts empty.
 */
using Pool;
using UnityEngine;
using UnityEngine.AI;


public class Customer : People
{
    int yRotationPos;
    float rotationSpeed;
    [SerializeField] private NavMeshAgent agent;
    public Animator anim;
    public enum State
    {
        Idle,
        OnEatingWay,
        Waiting,
        Serving,
        Eating,
        OnExitWay

    }

    /// <summary>
    /// Seconds spent eating; reloaded from the upgrade service in Init and whenever
    /// "RefreshEatingTime" fires.
    /// </summary>
    public float eatingTime;
    [HideInInspector] public Transform exitTransform;
    [HideInInspector] public Food food;
    [HideInInspector] public Table table;
    [HideInInspector] public State state;
    [HideInInspector] public int foodIndex;
    [HideInInspector] public Sprite foodSprite;
    [HideInInspector] public int restaurantID;
    public SpriteRenderer orderedFoodSprite;

    public void Init()
    {
        this.type = Type.Customer;
        agent.updateRotation = true;
        RefreshEatingTime();
    }

    private void RefreshEatingTime(object[] args = null)
    {
        this.eatingTime = Singleton<UpgradeService>.Instance.GetEatingTime();
    }

    protected override void RegisterEvents()
    {
        base.RegisterEvents();
        Singleton<CustomEvent>.Instance.On("RefreshEatingTime", RefreshEatingTime);
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
        Singleton<CustomEvent>.Instance?.Off("RefreshEatingTime", RefreshEatingTime);
    }

    void OnTriggerEnter(Collider other)
    {

        //check if cust exit
        if (other.gameObject.CompareTag("ExitPoint"))
        {
            // The event carries this instance and is sent before the object returns to the pool.
            Singleton<CustomEvent>.Instance.Emit("DestroyCustomer", this);
            Despawn();
        }
    }


    private void Despawn()
    {
        exitTransform = null;
        food = null;
        table = null;
        foodSprite = null;
        ObjectPoolManager.Instance.Despawn(transform);
    }

    void Update()
    {
        if (state == State.OnEatingWay && ReachedDestinationOrGaveUp())
        {
            SetState(State.Waiting);
        }

        // Billboard the ordered food sprite.
        if (orderedFoodSprite)
        {
            // Gives the icon the camera's forward and up axes, so it stays flat to the screen
            // while the body turns.
            orderedFoodSprite.transform.LookAt(orderedFoodSprite.transform.position + Camera.main.transform.rotation * Vector3.forward,
                                Camera.main.transform.rotation * Vector3.up);
        }


        // rotationSpeed is 0 until the diner sits and is set back to 0 on exit. With 0 this call
        // leaves the rotation unchanged, and the agent steers instead.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0, yRotationPos, 0), rotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Arrival means no path is still being computed, the remaining distance is within the stopping
    /// distance, and either no path remains or the agent has stopped moving.
    /// </summary>
    bool ReachedDestinationOrGaveUp()
    {
        if (!agent.pathPending)
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Setting the current state again does nothing. Serving has no entry action; Restaurant sets
    /// it to mark that a waiter has been sent.
    /// </summary>
    public void SetState(Customer.State st)
    {
        if (state != st)
        {
            state = st;
            switch (state)
            {
                case State.Serving:
                    break;
                case State.OnEatingWay:
                    OnStateEatingWay();
                    break;

                case State.Waiting:
                    OnStateWaiting();
                    break;
                case State.Eating:
                    OnStateEating();
                    break;
                case State.OnExitWay:
                    OnStateExit();
                    break;
                default:
                    break;
            }
        }
    }

    void OnStateEatingWay()
    {
        anim.SetBool("isWalking", true);
        agent.SetDestination(table.chairTransform.position);
    }

    void OnStateWaiting()
    {
        // Announces which dish index the seated diner ordered.
        Singleton<CustomEvent>.Instance.Emit("CustomerSitdown", foodIndex);

        anim.SetBool("isWalking", false);
        agent.isStopped = true;
        // Snaps the diner onto the chair even if the agent stopped short of it.
        transform.position = table.chairTransform.position;
        table.SetState(Table.State.Occupied);
        // Maps the chair's yaw to a facing: 270 gives 90, 0 gives 180 and 90 gives -90. Any other
        // yaw keeps the previous target.
        if (table.chairTransform.eulerAngles.y == 270) yRotationPos = 90;
        else if (table.chairTransform.eulerAngles.y == 0) yRotationPos = 180;
        else if (table.chairTransform.eulerAngles.y == 90) yRotationPos = -90;
        // Degrees per second for the turn toward the seat angle.
        rotationSpeed = 150;
        orderedFoodSprite.sprite = foodSprite;


    }

    void OnStateEating()
    {
        orderedFoodSprite.sprite = null;
        // Marking the table Eating keeps waiters from serving it again, since they only serve
        // Occupied tables.
        table.SetState(Table.State.Eating);
        anim.SetBool("isEating", true);
        // After eatingTime seconds the diner leaves; with eatingTime 5, the exit starts 5 seconds
        // after the dish arrives.
        StartCoroutine(CallDelay(eatingTime, () =>
       {
           SetState(State.OnExitWay);
       }));

    }

    void OnStateExit()
    {
        // The dish returns to the pool and both table and diner drop it, so the table can accept
        // another dish.
        food.Despawn();
        table.food = food = null;
        anim.SetBool("isVictory", true);
        anim.SetBool("isWalking", true);
        // The two-second pause leaves time for the victory animation. Only after it does the diner
        // walk off, leave cash and set the table back to Waiting, where Restaurant can seat
        // someone new.
        StartCoroutine(CallDelay(2f, () =>
       {
           rotationSpeed = 0;
           agent.SetDestination(exitTransform.position);
           agent.isStopped = false;
           agent.updateRotation = true;
           table.AddCash();
           table.SetState(Table.State.Waiting);
           table.customer = null;
           table = null;
       }));
    }
}
