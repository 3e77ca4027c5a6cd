// Stand-in for UnityEngine's 3D and 2D physics: colliders as world bounding boxes, rigidbodies moved by
// their velocity, raycasts, trigger and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal struct Box
    {
        public Vector3 min;
        public Vector3 max;

        public static Box Around(Transform t, IEnumerable<Vector3> localPoints)
        {
            Box b = new Box { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
            foreach (Vector3 p in localPoints)
            {
                Vector3 w = t.TransformPoint(p);
                b.min = new Vector3(Mathf.Min(b.min.x, w.x), Mathf.Min(b.min.y, w.y), Mathf.Min(b.min.z, w.z));
                b.max = new Vector3(Mathf.Max(b.max.x, w.x), Mathf.Max(b.max.y, w.y), Mathf.Max(b.max.z, w.z));
            }
            return b;
        }

        public static IEnumerable<Vector3> Corners(Vector3 center, Vector3 size)
        {
            for (int i = 0; i < 8; i++)
            {
                yield return center + Vector3.Scale(size / 2f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
            }
        }

        public bool Overlaps2D(Box o, float skin = 0f)
        {
            return min.x < o.max.x + skin && o.min.x < max.x + skin && min.y < o.max.y + skin && o.min.y < max.y + skin;
        }

        public bool Overlaps3D(Box o)
        {
            return Overlaps2D(o) && min.z <= o.max.z && o.min.z <= max.z;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// Collider types without an override, such as MeshCollider, have no bounds here, so they
        /// are never Active and never take part in raycasts, triggers or collisions, unlike in
        /// Unity.
        /// </summary>
        internal virtual Box? Bounds
        {
            get { return null; }
        }

        internal bool Active
        {
            get { return enabled && !destroyed && owner.live && Bounds.HasValue; }
        }

        internal Rigidbody Body
        {
            get { return Physics.Up<Rigidbody>(transform); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Box? Bounds
        {
            // A rotated BoxCollider is tested as the larger axis-aligned box around its
            // transformed corners, unlike Unity, which tests the oriented box.
            get { return Box.Around(transform, Box.Corners(center, size)); }
        }
    }

    public class MeshCollider : Collider
    {
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        internal virtual Box? Bounds
        {
            get { return null; }
        }

        internal bool Active
        {
            get { return enabled && !destroyed && owner.live && Bounds.HasValue; }
        }

        internal Rigidbody2D Body
        {
            get { return Physics.Up<Rigidbody2D>(transform); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Box? Bounds
        {
            get { return Box.Around(transform, Box.Corners(offset, new Vector3(size.x, size.y, 0f))); }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Box? Bounds
        {
            // The circle is tested as its bounding square, so its corner regions count as overlap,
            // unlike Unity, which tests the circle itself.
            get
            {
                Vector3 c = transform.TransformPoint(offset);
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Box { min = c - new Vector3(r, r, 0f), max = c + new Vector3(r, r, 0f) };
            }
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override Box? Bounds
        {
            // Only the bounding box of the points is used, not the polygon shape as in Unity, and
            // an empty points array leaves the collider inactive.
            get { return points.Length == 0 ? (Box?)null : Box.Around(transform, points.Select(p => (Vector3)(p + offset))); }
        }
    }

    public class Rigidbody : Component
    {
        internal bool sleeping;
        private Vector3 v;

        public Vector3 velocity
        {
            get { return v; }
            set
            {
                v = value;
                if (value != Vector3.zero)
                {
                    sleeping = false;
                }
            }
        }

        public void Sleep()
        {
            sleeping = true;
        }

        public void WakeUp()
        {
            sleeping = false;
        }
    }

    public class Rigidbody2D : Component
    {
        internal bool sleeping;
        private Vector2 v;

        public Vector2 velocity
        {
            get { return v; }
            set
            {
                v = value;
                if (value != Vector2.zero)
                {
                    sleeping = false;
                }
            }
        }

        public void Sleep()
        {
            sleeping = true;
        }

        public void WakeUp()
        {
            sleeping = false;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public float distance;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        public static void IgnoreLayerCollision(int a, int b)
        {
            ignoredLayers.Add((a, b));
            ignoredLayers.Add((b, a));
        }

        internal static bool Ignores(Collider2D a, Collider2D b)
        {
            return ignored.Contains((a, b)) || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> triggers3D = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider2D, Collider2D)> triggers2D = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(Collider2D, Collider2D)> contacts2D = new HashSet<(Collider2D, Collider2D)>();

        internal static T Up<T>(Transform t) where T : Component
        {
            for (; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            return Cast(ray.origin, ray.direction, float.MaxValue, out hit);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
        {
            return Cast(start, (end - start).normalized, Vector3.Distance(start, end), out hit);
        }

        /// <summary>
        /// Only BoxColliders are tested, and because near starts at 0, a ray that starts inside a
        /// box hits it at distance 0, unlike Unity, which skips colliders containing the origin.
        /// </summary>
        private static bool Cast(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider c in All<Collider>().OfType<BoxCollider>())
            {
                Box b = c.Bounds.Value;
                float near = 0f;
                float far = maxDistance;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
                    float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
                    float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
                    if (Mathf.Abs(d) < 1e-8f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / d;
                    float t2 = (hi - o) / d;
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                    miss = near > far;
                }
                if (!miss && near < hit.distance)
                {
                    hit = new RaycastHit { point = origin + dir * near, collider = c, distance = near };
                }
            }
            return hit.collider != null;
        }

        private static List<T> All<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Host.objects)
            {
                if (go.live)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider c3 && c3.Active || c is Collider2D c2 && c2.Active)
                        {
                            if (c is T t)
                            {
                                list.Add(t);
                            }
                        }
                    }
                }
            }
            return list;
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (GameObject go in Host.objects.Where(o => o.live).ToArray())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null && !body.sleeping)
                {
                    // Velocity is applied without gravity or collision response, so 3D bodies pass
                    // through everything, unlike Unity, which applies gravity by default.
                    go.transform.position += body.velocity * dt;
                }
            }
            HashSet<(Collider2D, Collider2D)> blocked = new HashSet<(Collider2D, Collider2D)>();
            List<Collider2D> solids = All<Collider2D>().Where(c => !c.isTrigger).ToList();
            foreach (GameObject go in Host.objects.Where(o => o.live).ToArray())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body == null || body.sleeping || body.velocity == Vector2.zero)
                {
                    continue;
                }
                Vector3 before = go.transform.position;
                go.transform.position = before + (Vector3)(body.velocity * dt);
                foreach (Collider2D mine in solids.Where(c => c.Body == body))
                {
                    foreach (Collider2D other in solids.Where(c => c.Body != body && !Physics2D.Ignores(mine, c)))
                    {
                        if (mine.Bounds.Value.Overlaps2D(other.Bounds.Value))
                        {
                            blocked.Add((mine, other));
                        }
                    }
                }
                // Any overlap undoes the whole move and zeroes the velocity, instead of Unity's
                // contact resolution, and no gravity acts on Rigidbody2D here, unlike Unity's
                // default.
                if (blocked.Any(p => p.Item1.Body == body))
                {
                    go.transform.position = before;
                    body.velocity = Vector2.zero;
                }
            }
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(blocked);
            foreach ((Collider2D a, Collider2D b) in contacts2D)
            {
                if (a.Active && b.Active && !Physics2D.Ignores(a, b) && a.Bounds.Value.Overlaps2D(b.Bounds.Value, 0.02f))
                {
                    touching.Add((a, b));
                }
            }
            // Only enter and exit messages are sent, never the Stay messages that Unity sends
            // every step while a contact or trigger overlap lasts.
            Diff(contacts2D, touching, "OnCollisionEnter2D", "OnCollisionExit2D", c => new Collision2D { collider = c }, c => c.Body, c => c.Active);
            contacts2D = touching;

            List<Collider2D> all2D = All<Collider2D>();
            HashSet<(Collider2D, Collider2D)> now2D = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all2D.Count; i++)
            {
                for (int j = i + 1; j < all2D.Count; j++)
                {
                    Collider2D a = all2D[i];
                    Collider2D b = all2D[j];
                    if ((a.isTrigger || b.isTrigger) && (a.Body != null || b.Body != null) && a.Body != b.Body && !Physics2D.Ignores(a, b)
                        && a.Bounds.Value.Overlaps2D(b.Bounds.Value))
                    {
                        now2D.Add((a, b));
                    }
                }
            }
            Diff(triggers2D, now2D, "OnTriggerEnter2D", "OnTriggerExit2D", c => c, c => c.Body, c => c.Active);
            triggers2D = now2D;

            List<Collider> all3D = All<Collider>();
            HashSet<(Collider, Collider)> now3D = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all3D.Count; i++)
            {
                for (int j = i + 1; j < all3D.Count; j++)
                {
                    Collider a = all3D[i];
                    Collider b = all3D[j];
                    if ((a.isTrigger || b.isTrigger) && (a.Body != null || b.Body != null) && a.Body != b.Body && a.Bounds.Value.Overlaps3D(b.Bounds.Value))
                    {
                        now3D.Add((a, b));
                    }
                }
            }
            Diff(triggers3D, now3D, "OnTriggerEnter", "OnTriggerExit", c => c, c => c.Body, c => c.Active);
            triggers3D = now3D;
        }

        /// <summary>Enter for new pairs; exit for pairs that parted while both colliders still act.</summary>
        private static void Diff<C>(HashSet<(C, C)> before, HashSet<(C, C)> now, string enter, string exit, System.Func<C, object> arg,
            System.Func<C, Component> body, System.Func<C, bool> active) where C : Component
        {
            foreach ((C a, C b) in now)
            {
                if (!before.Contains((a, b)) && !before.Contains((b, a)))
                {
                    Notify(a, b, enter, arg, body);
                }
            }
            foreach ((C a, C b) in before)
            {
                if (!now.Contains((a, b)) && !now.Contains((b, a)) && active(a) && active(b))
                {
                    Notify(a, b, exit, arg, body);
                }
            }
        }

        private static void Notify<C>(C a, C b, string message, System.Func<C, object> arg, System.Func<C, Component> body) where C : Component
        {
            foreach ((C self, C other) in new[] { (a, b), (b, a) })
            {
                List<GameObject> targets = new List<GameObject> { self.gameObject };
                Component rb = body(self);
                if (rb != null && rb.gameObject != self.gameObject)
                {
                    targets.Add(rb.gameObject);
                }
                foreach (GameObject go in targets)
                {
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (mb.awoken && !go.destroyed)
                        {
                            Host.Call(mb, message, arg(other));
                        }
                    }
                }
            }
        }
    }
}
