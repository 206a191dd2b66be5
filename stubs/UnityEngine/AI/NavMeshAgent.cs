// Stand-in for UnityEngine.AI.NavMeshAgent (Unity engine, not available here): a straight-line
// path to the destination on the x/z plane, walked at `speed` every frame while not stopped;
// arrival clears the path and the velocity.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public bool isStopped;
        Vector3 m_Destination;

        public bool pathPending
        {
            // This is always false here; Unity's agent can compute a path over several frames and
            // reports true while it does.
            get { return false; }
        }

        public bool hasPath { get; private set; }
        public float remainingDistance { get; private set; }
        public Vector3 velocity { get; private set; }

        public Vector3 destination
        {
            get { return m_Destination; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            // This is the straight x/z gap, which ignores obstacles, and the call always returns
            // true. Unity measures along the navmesh path and can fail to set a destination.
            remainingDistance = Flat(target - transform.position).magnitude;
            return true;
        }

        static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0, v.z);
        }

        void Update()
        {
            if (!hasPath)
                return;
            Vector3 offset = Flat(m_Destination - transform.position);
            remainingDistance = offset.magnitude;
            if (!isStopped && remainingDistance > Mathf.Max(stoppingDistance, 0.01f))
            {
                Vector3 dir = offset / remainingDistance;
                float step = Mathf.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance);
                transform.position += dir * step;
                velocity = dir * speed;
                if (updateRotation)
                    transform.rotation = Quaternion.LookRotation(dir);
                remainingDistance -= step;
            }
            else if (isStopped)
            {
                velocity = Vector3.zero;
            }
            if (remainingDistance <= Mathf.Max(stoppingDistance, 0.01f))
            {
                hasPath = false;
                velocity = Vector3.zero;
            }
        }
    }
}
