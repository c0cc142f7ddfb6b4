// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. 2D triggers (circle and
// axis-aligned box colliders, scaled by their transform) and a minimal 3D Rigidbody that falls and takes forces.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] internal bool m_IsTrigger;
        [SerializeField] internal Vector2 m_Offset;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        // The Rigidbody2D on this object or the nearest parent that has one.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody2D body = t.m_GameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField] internal float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] internal Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }

    // Marks its colliders (and those of its children) as moving bodies; it is not moved by gravity here.
    public sealed class Rigidbody2D : Component
    {
        [SerializeField] internal bool m_IsKinematic;

        /// <summary>
        /// Only stored: neither the trigger pass nor the body step below reads it, whereas in Unity
        /// it decides whether forces and gravity move the body.
        /// </summary>
        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }
    }

    // Each fixed step (mass 1): velocity += (force + gravity if useGravity) * dt, then position += velocity * dt.
    public class Rigidbody : Component
    {
        [SerializeField] internal bool m_UseGravity = true;
        internal Vector3 m_Velocity;
        internal Vector3 m_Force;

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        // A continuous force, applied over the next fixed step.
        public void AddForce(Vector3 force)
        {
            m_Force += force;
        }
    }

    internal static partial class Engine
    {
        /// <summary>
        /// Fixed here, while Unity's Physics.gravity starts at this value but can be set.
        /// </summary>
        private static readonly Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
        private static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        private static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        private static readonly Dictionary<long, TriggerPair> s_Pairs = new Dictionary<long, TriggerPair>();
        private static readonly List<Shape> s_Shapes = new List<Shape>();
        private static int s_PhysicsStep;

        private sealed class TriggerPair
        {
            public Collider2D a;
            public Collider2D b;
            public int step;
        }

        private struct Shape
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public bool circle;
            public Vector2 center;
            public float radius;
            public float minX;
            public float maxX;
            public float minY;
            public float maxY;
        }

        private enum TriggerKind
        {
            Enter,
            Stay,
            Exit,
        }

        /// <summary>
        /// Bodies move with no collision response, so they fall through every collider, while a
        /// Unity Rigidbody is stopped by the colliders it hits.
        /// </summary>
        private static void StepBodies()
        {
            float dt = FixedDeltaTime;
            foreach (Rigidbody body in s_Bodies.ToArray())
            {
                if (body.m_Destroyed || !body.m_GameObject.activeInHierarchy)
                {
                    body.m_Force = Vector3.zero;
                    continue;
                }
                Vector3 acceleration = body.m_Force;
                if (body.m_UseGravity)
                {
                    acceleration += s_Gravity;
                }
                body.m_Force = Vector3.zero;
                body.m_Velocity += acceleration * dt;
                Transform t = body.transform;
                t.position = t.position + body.m_Velocity * dt;
            }
        }

        // Overlapping pairs of enabled colliders on active objects, one side with a Rigidbody2D (not both on
        // the same one). Enter the first step, Stay after, Exit when they part or one side is gone, sent to
        // every MonoBehaviour on each collider's GameObject with the other collider.
        private static void TriggerPass()
        {
            s_PhysicsStep++;
            s_Shapes.Clear();
            foreach (Collider2D collider in s_Colliders)
            {
                Shape shape;
                if (MakeShape(collider, out shape))
                {
                    s_Shapes.Add(shape);
                }
            }
            s_Shapes.Sort((p, q) => p.minX != q.minX ? p.minX.CompareTo(q.minX)
                : p.collider.GetInstanceID().CompareTo(q.collider.GetInstanceID()));

            List<KeyValuePair<TriggerPair, TriggerKind>> events = new List<KeyValuePair<TriggerPair, TriggerKind>>();
            List<long> gone = new List<long>();
            int n = s_Shapes.Count;
            for (int i = 0; i < n; i++)
            {
                Shape p = s_Shapes[i];
                for (int j = i + 1; j < n && s_Shapes[j].minX <= p.maxX; j++)
                {
                    Shape q = s_Shapes[j];
                    // isTrigger is never checked, so two overlapping solid colliders get trigger
                    // messages too; Unity sends OnTrigger messages only when at least one collider
                    // of the pair is a trigger.
                    if ((p.body == null && q.body == null) || ReferenceEquals(p.body, q.body))
                    {
                        continue;
                    }
                    if (q.minY > p.maxY || q.maxY < p.minY || !Overlap(p, q))
                    {
                        continue;
                    }
                    Collider2D a = p.collider;
                    Collider2D b = q.collider;
                    if (a.GetInstanceID() > b.GetInstanceID())
                    {
                        a = q.collider;
                        b = p.collider;
                    }
                    long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
                    TriggerPair pair;
                    if (s_Pairs.TryGetValue(key, out pair))
                    {
                        pair.step = s_PhysicsStep;
                        events.Add(new KeyValuePair<TriggerPair, TriggerKind>(pair, TriggerKind.Stay));
                    }
                    else
                    {
                        pair = new TriggerPair { a = a, b = b, step = s_PhysicsStep };
                        s_Pairs[key] = pair;
                        events.Add(new KeyValuePair<TriggerPair, TriggerKind>(pair, TriggerKind.Enter));
                    }
                }
            }
            List<TriggerPair> exits = new List<TriggerPair>();
            foreach (KeyValuePair<long, TriggerPair> entry in s_Pairs)
            {
                if (entry.Value.step != s_PhysicsStep)
                {
                    gone.Add(entry.Key);
                    exits.Add(entry.Value);
                }
            }
            foreach (long key in gone)
            {
                s_Pairs.Remove(key);
            }
            foreach (TriggerPair pair in exits)
            {
                SendTrigger(pair.a, pair.b, TriggerKind.Exit);
                SendTrigger(pair.b, pair.a, TriggerKind.Exit);
            }
            foreach (KeyValuePair<TriggerPair, TriggerKind> e in events)
            {
                SendTrigger(e.Key.a, e.Key.b, e.Value);
                SendTrigger(e.Key.b, e.Key.a, e.Value);
            }
        }

        private static bool MakeShape(Collider2D collider, out Shape shape)
        {
            shape = default(Shape);
            if (collider.m_Destroyed || !collider.m_Enabled || !collider.m_GameObject.activeInHierarchy)
            {
                return false;
            }
            Transform t = collider.transform;
            Vector3 scale = t.lossyScale;
            Vector3 center = t.TransformPoint(new Vector3(collider.m_Offset.x, collider.m_Offset.y, 0f));
            shape.collider = collider;
            shape.body = collider.attachedRigidbody;
            shape.center = new Vector2(center.x, center.y);
            float halfX;
            float halfY;
            if (collider is CircleCollider2D circle)
            {
                shape.circle = true;
                shape.radius = circle.m_Radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
                halfX = shape.radius;
                halfY = shape.radius;
            }
            else if (collider is BoxCollider2D box)
            {
                // The transform's rotation is ignored, so the box stays axis-aligned, while
                // Unity's BoxCollider2D turns with its transform.
                halfX = System.Math.Abs(box.m_Size.x * scale.x) / 2f;
                halfY = System.Math.Abs(box.m_Size.y * scale.y) / 2f;
            }
            else
            {
                return false;
            }
            shape.minX = center.x - halfX;
            shape.maxX = center.x + halfX;
            shape.minY = center.y - halfY;
            shape.maxY = center.y + halfY;
            return true;
        }

        private static bool Overlap(Shape p, Shape q)
        {
            if (p.circle && q.circle)
            {
                float r = p.radius + q.radius;
                return (p.center - q.center).sqrMagnitude < r * r;
            }
            if (p.circle)
            {
                return CircleTouchesBox(p, q);
            }
            if (q.circle)
            {
                return CircleTouchesBox(q, p);
            }
            return true;
        }

        private static bool CircleTouchesBox(Shape circle, Shape box)
        {
            float dx = Mathf.Clamp(circle.center.x, box.minX, box.maxX) - circle.center.x;
            float dy = Mathf.Clamp(circle.center.y, box.minY, box.maxY) - circle.center.y;
            return dx * dx + dy * dy < circle.radius * circle.radius;
        }

        private static void SendTrigger(Collider2D receiver, Collider2D other, TriggerKind kind)
        {
            GameObject go = receiver.m_GameObject;
            if (go == null || go.m_Destroyed)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed || !b.m_Awoken)
                {
                    continue;
                }
                MessageSet m = b.Messages;
                Send(kind == TriggerKind.Enter ? m.OnTriggerEnter2D : kind == TriggerKind.Stay ? m.OnTriggerStay2D : m.OnTriggerExit2D,
                    b, other);
            }
        }

        private static void ResetPhysics()
        {
            s_Colliders.Clear();
            s_Bodies.Clear();
            s_Pairs.Clear();
            s_Shapes.Clear();
        }
    }
}
