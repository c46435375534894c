// Stand-in for the Unity engine (UnityEngine): 2D trigger colliders and rays, the 3D box ray,
// rigidbodies, layers and the camera's rays. No rotation of shapes, no simulated 3D bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>Each name gets a fixed index the first time it is asked for.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public abstract class Collider2D : Behaviour
    {
        static int count;
        internal readonly int id = ++count;
        /// <summary>Distance along the ray to the shape, 0 from inside; below 0 when missed.</summary>
        internal abstract float Cast(Vector2 origin, Vector2 direction);
        internal abstract Vector2 Extent { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Extent => new Vector2(radius, radius);

        internal override float Cast(Vector2 origin, Vector2 d)
        {
            Vector2 c = transform.position;
            float ox = origin.x - c.x, oy = origin.y - c.y;
            float b = ox * d.x + oy * d.y, e = ox * ox + oy * oy - radius * radius;
            if (e <= 0) return 0;
            float disc = b * b - e;
            return disc < 0 || b > 0 ? -1 : -b - (float)Math.Sqrt(disc);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Extent => new Vector2(size.x / 2, size.y / 2);

        internal override float Cast(Vector2 origin, Vector2 d)
        {
            Vector2 c = transform.position;
            return Physics.Slab(new[] { origin.x, origin.y }, new[] { d.x, d.y }, new[] { c.x - Extent.x, c.y - Extent.y }, new[] { c.x + Extent.x, c.y + Extent.y });
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        static Collider2D[] Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 pa = a.transform.position, pb = b.transform.position;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return Vector2.Distance(pa, pb) < ca.radius + cb.radius;
            if (a is BoxCollider2D) (a, b, pa, pb) = (b, a, pb, pa);
            if (a is CircleCollider2D circle)
            {
                Vector2 e = b.Extent;
                Vector2 nearest = new Vector2(Mathf.Clamp(pa.x, pb.x - e.x, pb.x + e.x), Mathf.Clamp(pa.y, pb.y - e.y, pb.y + e.y));
                return Vector2.Distance(pa, nearest) < circle.radius;
            }
            return Math.Abs(pa.x - pb.x) < a.Extent.x + b.Extent.x && Math.Abs(pa.y - pb.y) < a.Extent.y + b.Extent.y;
        }

        /// <summary>Moves bodies by their velocity, then sends OnTriggerEnter2D to both sides of each
        /// pair that begins to overlap (pairs are swept along x).</summary>
        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position = body.transform.position + (Vector3)body.velocity * Time.deltaTime;
            Collider2D[] all = Colliders().OrderBy(c => c.transform.position.x - c.Extent.x).ToArray();
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
            {
                float right = all[i].transform.position.x + all[i].Extent.x;
                for (int j = i + 1; j < all.Length && all[j].transform.position.x - all[j].Extent.x < right; j++)
                {
                    if (all[i].gameObject == all[j].gameObject || !Overlap(all[i], all[j])) continue;
                    var key = (Math.Min(all[i].id, all[j].id), Math.Max(all[i].id, all[j].id));
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((all[i], all[j]));
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            }
        }

        /// <summary>Hits of the colliders on the mask's layers, nearest first.</summary>
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            RaycastHit2D[] hits = Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)
                .Select(c => new RaycastHit2D { collider = c, distance = c.Cast(origin, direction) })
                .Where(h => h.distance >= 0 && h.distance <= distance).OrderBy(h => h.distance).Take(results.Length).ToArray();
            hits.CopyTo(results, 0);
            return hits.Length;
        }
    }

    public class BoxCollider : Behaviour
    {
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>Ray against an axis-aligned box: the entry distance, 0 from inside, -1 when missed.</summary>
        internal static float Slab(float[] origin, float[] dir, float[] min, float[] max)
        {
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < origin.Length; i++)
            {
                if (dir[i] == 0)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return -1;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
            {
                Vector3 c = box.transform.position, h = box.size * 0.5f, o = ray.origin, d = ray.direction;
                float t = Slab(new[] { o.x, o.y, o.z }, new[] { d.x, d.y, d.z }, new[] { c.x - h.x, c.y - h.y, c.z - h.z }, new[] { c.x + h.x, c.y + h.y, c.z + h.z });
                if (t >= 0 && t < best)
                {
                    best = t;
                    hit = new RaycastHit { point = o + d * t };
                }
            }
            return best < float.MaxValue;
        }
    }

    public class Camera : Behaviour
    {
        public const int pixelWidth = 800, pixelHeight = 600;
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 pos) => ViewportPointToRay(new Vector3(pos.x / pixelWidth, pos.y / pixelHeight, 0));

        /// <summary>An orthographic ray: straight ahead from the point on the view's plane.</summary>
        public Ray ViewportPointToRay(Vector3 pos)
        {
            float height = orthographicSize * 2, width = height * pixelWidth / pixelHeight;
            return new Ray(transform.position + transform.right * ((pos.x - 0.5f) * width) + transform.up * ((pos.y - 0.5f) * height), transform.forward);
        }
    }
}
