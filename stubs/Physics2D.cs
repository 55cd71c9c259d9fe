// Stand-in for the Unity engine, not the engine: plain 2D physics. Bodies fall and move by their
// velocity, stop against the solid colliders they meet (boxes, circles taken as their bounds), and
// trigger and collision messages reach the scripts of both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        [NonSerialized] internal Vector2? target;

        /// <summary>Moves the body there in the next physics step, stopping at what is in the way.</summary>
        public void MovePosition(Vector2 position) => target = position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Size => Vector2.zero;

        /// <summary>
        /// Bounds use the collider's size and offset as given and ignore the transform's scale and
        /// rotation, whereas Unity scales both by the object's scale and turns the shape with it.
        /// </summary>
        public Bounds bounds => new Bounds((Vector2)transform.position + offset, Size);

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>
        /// The circle counts as its square bounds, so casts, stops and contacts reach its corners,
        /// whereas Unity tests the true circle.
        /// </summary>
        internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    public class Collision2D
    {
        /// <summary>The other object's collider.</summary>
        public Collider2D collider;

        /// <summary>This object's own collider.</summary>
        public Collider2D otherCollider;

        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float Skin = 0.001f, Touch = 0.01f;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(int, int)> _ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> _triggers = new HashSet<(Collider2D, Collider2D)>(), _contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            _ignored.Clear();
            _triggers.Clear();
            _contacts.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) _ignored.Add(LayerPair(layer1, layer2));
            else _ignored.Remove(LayerPair(layer1, layer2));
        }

        static (int, int) LayerPair(int a, int b) => (Math.Min(a, b), Math.Max(a, b));

        static bool Ignored(Collider2D a, Collider2D b) => _ignored.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer));

        static int _version = -1;
        static List<Collider2D> _colliders;
        static Dictionary<Collider2D, Rigidbody2D> _bodyOf;

        static List<Collider2D> Colliders()
        {
            if (_version == Engine.version) return _colliders;
            _colliders = Engine.Active().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            _bodyOf = _colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            _version = Engine.version;
            return _colliders;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            CircleCast(origin, 0, direction, distance, layerMask);

        /// <summary>The nearest collider on the mask that the moving circle meets; triggers count, as in Unity.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            direction = direction.normalized;
            var nearest = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var collider in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = collider.bounds;
                float enter = 0, exit = distance;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                    float min = Min(b, axis) - radius, max = Max(b, axis) + radius;
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < min || o > max) exit = -1;
                        continue;
                    }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest.distance) nearest = new RaycastHit2D { collider = collider, distance = enter };
            }
            return nearest;
        }

        static float Min(Bounds b, int axis) => axis == 0 ? b.min.x : b.min.y;
        static float Max(Bounds b, int axis) => axis == 0 ? b.max.x : b.max.y;

        static bool Overlap(Bounds a, Bounds b, float margin) =>
            a.min.x < b.max.x + margin && a.max.x > b.min.x - margin && a.min.y < b.max.y + margin && a.max.y > b.min.y - margin;

        internal static void Simulate(float deltaTime)
        {
            var colliders = Colliders();
            var bodyOf = _bodyOf;
            var solids = colliders.Where(c => !c.isTrigger).ToList();
            foreach (var body in bodyOf.Values.Where(b => b != null).Distinct().ToList())
            {
                Vector2 move;
                if (body.target is Vector2 target)
                {
                    move = target - (Vector2)body.transform.position;
                    body.target = null;
                }
                else
                {
                    body.velocity += gravity * body.gravityScale * deltaTime;
                    move = body.velocity * deltaTime;
                }
                var own = solids.Where(c => bodyOf[c] == body).ToList();
                var reach = new Bounds(body.transform.position, new Vector3(Math.Abs(move.x) * 2 + 8, Math.Abs(move.y) * 2 + 8));
                var others = solids.Where(c => bodyOf[c] != body && Overlap(c.bounds, reach, 0)).ToList();
                for (int axis = 0; axis < 2; axis++)
                {
                    float step = axis == 0 ? move.x : move.y, allowed = Sweep(own, others, axis, step);
                    if (allowed != step)
                    {
                        if (axis == 0) body.velocity.x = 0;
                        else body.velocity.y = 0;
                    }
                    body.transform.position += axis == 0 ? new Vector3(allowed, 0) : new Vector3(0, allowed);
                }
            }

            var contacts = new HashSet<(Collider2D, Collider2D)>();
            var triggers = new HashSet<(Collider2D, Collider2D)>();
            var boxes = colliders.Select(c => c.bounds).ToArray();
            for (int i = 0; i < colliders.Count; i++)
            {
                var mine = colliders[i];
                if (bodyOf[mine] == null) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    var other = colliders[j];
                    if (!Overlap(boxes[i], boxes[j], Touch) || bodyOf[other] == bodyOf[mine] || Ignored(mine, other)) continue;
                    var pair = mine.id < other.id ? (mine, other) : (other, mine);
                    if (!mine.isTrigger && !other.isTrigger) contacts.Add(pair);
                    else if (Overlap(boxes[i], boxes[j], -Skin)) triggers.Add(pair);
                }
            }
            // Only OnCollisionEnter2D is sent here, whereas Unity also sends OnCollisionStay2D
            // while two solids keep touching and OnCollisionExit2D when they part.
            foreach (var (a, b) in contacts.Where(p => !_contacts.Contains(p)))
            {
                Message(a, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a });
                Message(b, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b });
            }
            _contacts = contacts;
            foreach (var (a, b) in _triggers.Where(p => !triggers.Contains(p))) TriggerMessage(a, b, "OnTriggerExit2D");
            foreach (var pair in triggers) TriggerMessage(pair.Item1, pair.Item2, _triggers.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            _triggers = triggers;
        }

        /// <summary>How far along one axis the body's solid colliders can go before they meet another solid collider.</summary>
        static float Sweep(List<Collider2D> own, List<Collider2D> others, int axis, float step)
        {
            int across = 1 - axis;
            foreach (var mine in own)
            {
                Bounds a = mine.bounds;
                foreach (var other in others)
                {
                    Bounds b = other.bounds;
                    if (Min(a, across) >= Max(b, across) - Skin || Max(a, across) <= Min(b, across) + Skin || Ignored(mine, other)) continue;
                    if (step > 0 && Max(a, axis) <= Min(b, axis) + Skin) step = Math.Min(step, Math.Max(0, Min(b, axis) - Max(a, axis)));
                    if (step < 0 && Min(a, axis) >= Max(b, axis) - Skin) step = Math.Max(step, -Math.Max(0, Min(a, axis) - Max(b, axis)));
                }
            }
            return step;
        }

        static void TriggerMessage(Collider2D a, Collider2D b, string message)
        {
            Message(a, message, b);
            Message(b, message, a);
        }

        static void Message(Collider2D to, string message, object argument)
        {
            if (to.Dead || !to.gameObject.activeInHierarchy) return;
            foreach (var behaviour in to.GetComponents<MonoBehaviour>().Where(b => b.awoken)) Engine.Call(behaviour, message, argument);
        }
    }
}
