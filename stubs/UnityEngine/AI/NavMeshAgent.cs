// Stand-in for the Unity engine's navigation: the agent walks straight to its destination, with no
// path finding.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool autoTraverseOffMeshLink = true;
        public bool isStopped;
        public bool updateRotation = true;
        public float speed = 3.5f;
        public Vector3 destination;
        bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        // Each frame, while enabled and not stopped, it moves toward the destination at speed.
        internal void Step()
        {
            if (enabled && !isStopped && hasDestination)
                transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}
