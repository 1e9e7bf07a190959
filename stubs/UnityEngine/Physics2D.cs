// This file stands in for Unity's 2D physics: box colliders, plain rigid bodies with gravity, trigger and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7
    }

    public partial class Rigidbody2D : Component
    {
        [SerializeField] private bool m_Simulated = true;
        [SerializeField] private bool m_IsKinematic;
        public float gravityScale = 1f;
        public float mass = 1f;
        public RigidbodyConstraints2D constraints;
        public Vector2 velocity;

        public bool simulated { get { return m_Simulated; } set { m_Simulated = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        internal bool Dynamic { get { return m_Simulated && !m_IsKinematic && gameObject.activeInHierarchy; } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Force mode changes velocity here at once by force/mass times the fixed step, while
            // Unity gathers the force and applies it during the next physics step.
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }
    }

    public partial class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        /// <summary>
        /// A collider other than a box gets zero-size bounds at its object's position in this stub,
        /// while Unity gives the extent of the real shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The transform's rotation is ignored here, while Unity's bounds enclose the rotated box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 center = transform.position + new Vector3(offset.x * s.x, offset.y * s.y);
                return new Bounds(center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)));
            }
        }
    }

    public partial class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public static partial class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float Touch = 0.001f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { contacts.Clear(); }

        static List<Collider2D> All() { return Object.FindObjectsOfType<Collider2D>().Where(c => c.Live).ToList(); }

        /// <summary>The top collider at the point: highest sorting order, then nearest z, then the newest.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return All().Where(c => c.bounds.Contains(point)).Select((c, i) => (c, i))
                .OrderByDescending(p => Order(p.c)).ThenBy(p => p.c.transform.position.z).ThenByDescending(p => p.i)
                .Select(p => p.c).FirstOrDefault();
        }

        static int Order(Collider2D c)
        {
            SpriteRenderer r = c.GetComponent<SpriteRenderer>();
            return r == null ? int.MinValue : r.sortingOrder;
        }

        /// <summary>
        /// Only the Enter messages are sent, while Unity also sends OnCollisionStay2D,
        /// OnCollisionExit2D, OnTriggerStay2D and OnTriggerExit2D. Bodies here get no rotation and
        /// no friction, both of which Unity's simulation gives.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = All();
            Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var solid = Enumerable.Range(0, colliders.Count).Where(i => !colliders[i].isTrigger).ToList();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.simulated))
            {
                if (body.isKinematic) { body.position += body.velocity * dt; continue; }
                body.velocity += gravity * body.gravityScale * dt;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) body.velocity = new Vector2(0, body.velocity.y);
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) body.velocity = new Vector2(body.velocity.x, 0);
                body.position += body.velocity * dt;
                foreach (int own in solid.Where(i => bodies[i] == body))
                    foreach (int wall in solid.Where(i => bodies[i] != body && !(bodies[i]?.Dynamic ?? false)))
                        PushOut(body, colliders[own].bounds, colliders[wall].bounds);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    bool simA = ra != null && ra.simulated, simB = rb != null && rb.simulated;
                    if ((!simA && !simB) || (ra != null && ra == rb) || !a.bounds.Intersects(b.bounds, Touch)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else if ((ra?.Dynamic ?? false) || (rb?.Dynamic ?? false))
                    {
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a });
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b });
                    }
                }
            contacts = now;
        }

        static void PushOut(Rigidbody2D body, Bounds a, Bounds b)
        {
            if (!a.Intersects(b)) return;
            float left = a.max.x - b.min.x, right = b.max.x - a.min.x, below = a.max.y - b.min.y, above = b.max.y - a.min.y;
            float x = Mathf.Min(left, right), y = Mathf.Min(below, above);
            if (x <= Touch || y <= Touch) return;
            if (y <= x)
            {
                body.position += new Vector2(0, above < below ? above : -below);
                body.velocity = new Vector2(body.velocity.x, 0);
            }
            else
            {
                body.position += new Vector2(right < left ? right : -left, 0);
                body.velocity = new Vector2(0, body.velocity.y);
            }
        }

        /// <summary>True when a solid collider other than the body's own lies just below the given bounds.</summary>
        internal static bool Standing(Rigidbody2D body, Bounds feet)
        {
            return All().Any(c => !c.isTrigger && c.attachedRigidbody != body && c.bounds.Intersects(new Bounds(feet.center - new Vector3(0, feet.extents.y), new Vector3(feet.size.x * 0.9f, 0.05f)), Touch));
        }
    }
}
