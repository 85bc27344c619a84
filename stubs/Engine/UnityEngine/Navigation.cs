// Stand-in for Unity 5's navigation (UnityEngine): NavMeshAgent walks straight to its destination at its speed each frame; NavMesh answers the point itself
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal interface ITickable { void Tick(float dt); }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] c = new Vector3[0];
        public Vector3[] corners => c;
        public NavMeshPathStatus status { get; internal set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        /// <summary>
        /// Always true with the point unchanged; Unity returns the nearest navmesh point within
        /// maxDistance, or false.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
        /// <summary>
        /// Always a straight, complete two-corner path; Unity routes over the navmesh and may fail.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            if (path != null) { path.c = new[] { sourcePosition, targetPosition }; path.status = NavMeshPathStatus.PathComplete; }
            return true;
        }
    }

    public class NavMeshAgent : Behaviour, ITickable
    {
        public NavMeshAgent() { EngineLoop.AddTicker(this); }
        Vector3 dest;
        bool hasDest;
        public float speed = 3.5f, stoppingDistance, radius = 0.5f;
        public bool updateRotation = true;
        public int areaMask = NavMesh.AllAreas;
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public float remainingDistance => hasDest ? Vector3.Distance(transform.position, dest) : 0f;

        public bool SetDestination(Vector3 target)
        {
            dest = target; hasDest = true; hasPath = true;
            return true;
        }
        public void ResetPath() { hasPath = false; hasDest = false; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasPath = false; hasDest = false; return true; }

        /// <summary>
        /// Straight-line motion at constant speed; Unity's agent accelerates, follows corners and
        /// avoids obstacles.
        /// </summary>
        void ITickable.Tick(float dt)
        {
            if (!hasPath || dt <= 0f) return;
            var pos = transform.position; var to = dest - pos; float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 1e-4f)) { hasPath = false; return; }
            float step = speed * dt;
            var dir = to / dist;
            var next = step >= dist - stoppingDistance ? (stoppingDistance > 0f ? dest - dir * stoppingDistance : dest) : pos + dir * step;
            transform.position = next;
            var flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
            if (Vector3.Distance(next, dest) <= Mathf.Max(stoppingDistance, 1e-4f)) hasPath = false;
        }
    }
}
