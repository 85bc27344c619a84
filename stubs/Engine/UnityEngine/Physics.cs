// Stand-in for Unity's physics (UnityEngine): Box/Sphere colliders with world bounds, BoxCollider2D, Rigidbody, raycasts against BoxCollider bounds, LayerMask
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        /// <summary>
        /// Tests the ray against the axis-aligned bounds, so a SphereCollider is hit like a box;
        /// Unity tests the collider's real shape.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            hitInfo = new RaycastHit { distance = d, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f;
        public override Bounds bounds { get { var s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * r)); } }
    }

    public class Collider2D : Behaviour
    {
    }
    public class BoxCollider2D : Collider2D
    {
    }

    /// <summary>
    /// Only stores settings; nothing here applies gravity or moves bodies as Unity's physics does.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
    }

    public struct RaycastHit
    {
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public struct LayerMask
    {
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public static int NameToLayer(string name)
        {
            if (name == null) return -1;
            int i = Array.IndexOf(builtin, name);
            if (i >= 0 && name.Length > 0) return i;
            return layers.TryGetValue(name, out var l) ? l : -1;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        static IEnumerable<Collider> Colliders() =>
            EngineLoop.roots.ToArray().Where(Object.Alive).SelectMany(r => r.GetComponentsInChildren<Collider>(false)).Where(c => c.enabled);

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders())
            {
                if ((DefaultRaycastLayers & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out var h, Mathf.Infinity)) hits.Add(h);
            }
            // Sorted nearest first; Unity does not guarantee any order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
