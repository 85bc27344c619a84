// Stand-in for Unity's renderers (UnityEngine): Renderer/MeshRenderer/SpriteRenderer keep their state; nothing is drawn
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Vector3 boundsSize = Vector3.one;
        /// <summary>
        /// Unity derives renderer bounds from the mesh or sprite, not colliders.
        /// </summary>
        public virtual Bounds bounds
        {
            get
            {
                var bc = GetComponent<BoxCollider>();
                if ((object)bc != null) return bc.bounds;
                var s = Vector3.Scale(transform.lossyScale, boundsSize);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }
}
