// Stand-in for Unity's physics, plain: rigidbodies fall with gravity, move each fixed step and stop at
// solid box colliders; a body resting on one is slowed sideways by contact friction (0.6, the
// engine's default); OnTriggerEnter and OnCollisionEnter are sent once when two boxes start to
// overlap or touch. No rotation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector3 HalfSize => Vector3.zero;
        internal Vector3 Center => transform.position;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => size / 2f;
    }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        internal Collision(Collider collider) => this.collider = collider;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        /// <summary>A force over the fixed step: velocity changes by force * fixedDeltaTime / mass.</summary>
        public void AddForce(Vector3 force) => velocity += force * (Time.fixedDeltaTime / mass);
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float friction = 0.6f;
        static HashSet<(Collider, Collider)> lastTriggers = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> lastContacts = new HashSet<(Collider, Collider)>();

        static bool Overlap(Vector3 centerA, Vector3 halfA, Vector3 centerB, Vector3 halfB)
        {
            Vector3 d = centerA - centerB, h = halfA + halfB;
            return System.MathF.Abs(d.x) < h.x && System.MathF.Abs(d.y) < h.y && System.MathF.Abs(d.z) < h.z;
        }

        internal static void Step(float dt)
        {
            List<Collider> live = Engine.colliders.Where(Engine.Live).ToList();
            var contacts = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in Engine.bodies.Where(Engine.Live).ToList())
            {
                Vector3 v = body.velocity + gravity * dt;
                Collider own = live.FirstOrDefault(c => c.gameObject == body.gameObject && !c.isTrigger);
                bool resting = false;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (v[axis] == 0) continue;
                    Vector3 before = body.transform.position, after = before;
                    after[axis] += v[axis] * dt;
                    body.transform.position = after;
                    if (own == null) continue;
                    foreach (Collider solid in live.Where(c => !c.isTrigger && c.gameObject != body.gameObject && Overlap(own.Center, own.HalfSize, c.Center, c.HalfSize)).ToList())
                    {
                        body.transform.position = before;
                        resting |= axis == 1 && v[axis] < 0;
                        v[axis] = 0;
                        contacts.Add((own, solid));
                    }
                }
                if (resting)
                {
                    // Friction takes mu * g * dt off the sideways speed, down to a stop.
                    var sideways = new Vector3(v.x, 0, v.z);
                    float speed = sideways.magnitude;
                    if (speed > 0) sideways *= Mathf.Max(0, speed - friction * -gravity.y * dt) / speed;
                    v = new Vector3(sideways.x, v.y, sideways.z);
                }
                body.velocity = v;
            }
            var triggers = new HashSet<(Collider, Collider)>();
            Vector3[] centers = live.Select(c => c.Center).ToArray(), halves = live.Select(c => c.HalfSize).ToArray();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Trigger pairs are reported whether or not either object has a Rigidbody,
                    // unlike Unity, which sends trigger messages only when one of the two has one.
                    if (!live[i].isTrigger && !live[j].isTrigger) continue;
                    if (Overlap(centers[i], halves[i], centers[j], halves[j]) && live[i].gameObject != live[j].gameObject)
                        triggers.Add((live[i], live[j]));
                }
            }
            foreach ((Collider a, Collider b) in triggers.Except(lastTriggers).ToList())
            {
                Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
            foreach ((Collider a, Collider b) in contacts.Except(lastContacts).ToList())
            {
                Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision(b));
                Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision(a));
            }
            lastTriggers = triggers;
            lastContacts = contacts;
        }

        internal static void Reset()
        {
            lastTriggers.Clear();
            lastContacts.Clear();
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination at its speed while enabled; no navigation mesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        /// <summary>
        /// Never read, and the agent never turns, whereas in Unity a true value rotates the agent
        /// toward its movement.
        /// </summary>
        public bool updateRotation = true;
        private Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // Always reports success, unlike Unity, which returns false when the destination
            // request fails.
            return true;
        }

        private void Update()
        {
            if (destination is Vector3 d) transform.position = Vector3.MoveTowards(transform.position, d, speed * Time.deltaTime);
        }
    }
}
