// Stand-in for Unity 5's navigation (UnityEngine): NavMeshAgent walks straight to its destination at its speed each frame; NavMesh answers the point itself
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal interface ITickable { void Tick(float dt); }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
    public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] c = new Vector3[0];
        public Vector3[] corners => c;
        public NavMeshPathStatus status { get; internal set; }
        public int GetCornersNonAlloc(Vector3[] results) { int n = Math.Min(results.Length, c.Length); Array.Copy(c, results, n); return n; }
        public void ClearCorners() { c = new Vector3[0]; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static float avoidancePredictionTime = 2f;
        public static int pathfindingIterationsPerFrame = 100;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = areaMask, hit = true };
            return true;
        }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            if (path != null) { path.c = new[] { sourcePosition, targetPosition }; path.status = NavMeshPathStatus.PathComplete; }
            return true;
        }
        public static bool Raycast(Vector3 source, Vector3 target, out NavMeshHit hit, int areaMask) { hit = new NavMeshHit { position = target, distance = Vector3.Distance(source, target) }; return false; }
        public static bool FindClosestEdge(Vector3 source, out NavMeshHit hit, int areaMask) { hit = new NavMeshHit { position = source, hit = true }; return true; }
        public static int GetAreaFromName(string areaName) => areaName == "Walkable" ? 0 : areaName == "Not Walkable" ? 1 : areaName == "Jump" ? 2 : -1;
        public static float GetAreaCost(int areaIndex) => 1f;
        public static void SetAreaCost(int areaIndex, float cost) { }
    }

    public class NavMeshAgent : Behaviour, ITickable
    {
        public NavMeshAgent() { EngineLoop.AddTicker(this); }
        Vector3 dest;
        bool hasDest;
        public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f, height = 2f, baseOffset;
        public bool autoBraking = true, autoRepath = true, autoTraverseOffMeshLink = true, updatePosition = true, updateRotation = true, updateUpAxis = true;
        public int areaMask = NavMesh.AllAreas, avoidancePriority = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public bool isStopped;
        public Vector3 velocity { get; set; }
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public bool isOnNavMesh => enabled && go != null && go.activeInHierarchy;
        public bool isOnOffMeshLink => false;
        public bool isPathStale => false;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public Vector3 destination { get => hasDest ? dest : transform.position; set => SetDestination(value); }
        public Vector3 nextPosition { get => transform.position; set { if (updatePosition) transform.position = value; } }
        public Vector3 steeringTarget => destination;
        public Vector3 desiredVelocity => hasPath && !isStopped ? (destination - transform.position).normalized * speed : Vector3.zero;
        public float remainingDistance => hasDest ? Vector3.Distance(transform.position, dest) : 0f;
        public NavMeshPath path { get { var p = new NavMeshPath(); NavMesh.CalculatePath(transform.position, destination, areaMask, p); return p; } set { if (value != null && value.c.Length > 0) SetDestination(value.c[value.c.Length - 1]); } }

        public bool SetDestination(Vector3 target)
        {
            dest = target; hasDest = true; hasPath = true;
            return true;
        }
        public bool SetPath(NavMeshPath p) { path = p; return true; }
        public bool CalculatePath(Vector3 target, NavMeshPath p) => NavMesh.CalculatePath(transform.position, target, areaMask, p);
        public void Stop() { isStopped = true; velocity = Vector3.zero; }
        public void Stop(bool stopUpdates) => Stop();
        public void Resume() { isStopped = false; }
        public void ResetPath() { hasPath = false; hasDest = false; velocity = Vector3.zero; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasPath = false; hasDest = false; velocity = Vector3.zero; return true; }
        public void Move(Vector3 offset) { transform.position += offset; }
        public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit) { hit = new NavMeshHit { position = transform.position }; return false; }
        public void CompleteOffMeshLink() { }

        void ITickable.Tick(float dt)
        {
            if (!hasPath || isStopped || dt <= 0f) { if (!hasPath || isStopped) velocity = Vector3.zero; return; }
            var pos = transform.position; var to = dest - pos; float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 1e-4f)) { hasPath = false; velocity = Vector3.zero; return; }
            float step = speed * dt;
            var dir = to / dist;
            var next = step >= dist - stoppingDistance ? (stoppingDistance > 0f ? dest - dir * stoppingDistance : dest) : pos + dir * step;
            velocity = (next - pos) / dt;
            if (updatePosition) transform.position = next;
            var flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
            if (Vector3.Distance(next, dest) <= Mathf.Max(stoppingDistance, 1e-4f)) { hasPath = false; velocity = Vector3.zero; }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving, carveOnlyStationary = true;
        public Vector3 center, size = Vector3.one, velocity;
        public float radius = 0.5f, height = 2f;
    }
    public class OffMeshLink : Behaviour { public Transform startTransform, endTransform; public bool activated = true, biDirectional = true; }
}
