// Stand-in for Unity's navigation (UnityEngine.AI), not a navmesh: each frame an enabled agent on
// an active object walks its object straight toward its destination at its speed and stops within
// stoppingDistance of it. There is no path finding and no avoidance; avoidancePriority is only kept.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [NonSerialized] Vector3? m_Destination;
        [NonSerialized] float m_Remaining;

        public int avoidancePriority = 50;
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;

        public Vector3 destination
        {
            get => m_Destination ?? transform.position;
            set
            {
                m_Destination = value;
                m_Remaining = Vector3.Distance(transform.position, value);
            }
        }

        /// <summary>The straight distance left to the destination, as of the last step or the last new destination.</summary>
        public float remainingDistance => m_Remaining;

        internal void Step(float dt)
        {
            if (m_Destination == null) return;
            Vector3 to = m_Destination.Value - transform.position;
            float left = to.magnitude - stoppingDistance;
            m_Remaining = to.magnitude;
            if (isStopped || left <= 0f) return;
            float step = Math.Min(speed * dt, left);
            transform.position += to.normalized * step;
            m_Remaining = step < left ? m_Remaining - step : stoppingDistance;
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
