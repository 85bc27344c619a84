// Stand-in for Unity's physics (UnityEngine): Collider/BoxCollider with world bounds, 2D colliders, Rigidbody, raycasts against BoxCollider bounds, LayerMask
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material, sharedMaterial;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this, normal = -ray.direction };
            return true;
        }
        public Vector3 ClosestPointOnBounds(Vector3 p) { var b = bounds; return Vector3.Min(Vector3.Max(p, b.min), b.max); }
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
    public class CapsuleCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f, height = 2f; public int direction = 1;
        public override Bounds bounds { get { var s = transform.lossyScale; var sz = new Vector3(radius * 2, radius * 2, radius * 2); sz[direction] = height; return new Bounds(transform.TransformPoint(center), Vector3.Scale(sz, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)))); } }
    }
    public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex; }
    public class CharacterController : Collider { public float radius = 0.5f, height = 2f; public Vector3 center, velocity; public bool isGrounded = true; public void Move(Vector3 motion) { transform.position += motion; } public bool SimpleMove(Vector3 speed) { transform.position += speed * Time.deltaTime; return true; } }
    public class PhysicMaterial : Object { public float bounciness, dynamicFriction, staticFriction; }

    public class Collider2D : Behaviour
    {
        public bool isTrigger, usedByEffector;
        public Vector2 offset;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool OverlapPoint(Vector2 p) { var b = bounds; return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds { get { var s = Vector3.Scale(transform.lossyScale, (Vector3)size); return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f)); } }
    }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class PolygonCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic, detectCollisions = true, freezeRotation;
        public RigidbodyConstraints constraints;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { if (mode == ForceMode.VelocityChange) velocity += f; else if (mode == ForceMode.Impulse) velocity += f / Mathf.Max(mass, 1e-4f); }
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { }
        public void Sleep() { velocity = Vector3.zero; }
        public void WakeUp() { }
        public bool IsSleeping() => velocity == Vector3.zero;
    }
    public class Rigidbody2D : Component { public Vector2 velocity; public float gravityScale = 1f, mass = 1f; public bool isKinematic; }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }
    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => (object)h.collider != null;
    }

    public struct LayerMask
    {
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public static int NameToLayer(string name)
        {
            if (name == null) return -1;
            int i = Array.IndexOf(builtin, name);
            if (i >= 0 && name.Length > 0) return i;
            return layers.TryGetValue(name, out var l) ? l : -1;
        }
        public static string LayerToName(int layer) { if (layer >= 0 && layer < builtin.Length) return builtin[layer]; foreach (var kv in layers) if (kv.Value == layer) return kv.Key; return ""; }
        public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1, IgnoreRaycastLayer = 4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers = true;

        static IEnumerable<Collider> Colliders() =>
            EngineLoop.roots.ToArray().Where(Object.Alive).SelectMany(r => r.GetComponentsInChildren<Collider>(false)).Where(c => c.enabled);

        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out var h, maxDistance)) hits.Add(h);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        public static bool Raycast(Ray ray) => RaycastAll(ray).Length > 0;
        public static bool Raycast(Ray ray, float maxDistance, int layerMask = DefaultRaycastLayers) => RaycastAll(ray, maxDistance, layerMask).Length > 0;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius).ToArray();
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -5) => default;
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -5) =>
            EngineLoop.roots.ToArray().Where(Object.Alive).SelectMany(r => r.GetComponentsInChildren<Collider2D>(false)).FirstOrDefault(c => c.enabled && c.OverlapPoint(point));
    }
}
