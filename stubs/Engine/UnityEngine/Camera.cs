// Stand-in for Unity's Camera (UnityEngine): Camera.main by the "MainCamera" tag, plain orthographic-like screen/world/viewport conversions, ScreenPointToRay
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> cams = new List<Camera>();
        public Camera() { cams.Add(this); }
        internal static void ResetCameras() { cams.RemoveAll(c => !Alive(c)); }
        static IEnumerable<Camera> Live() { cams.RemoveAll(c => c.destroyed); return cams.Where(c => c.go != null && c.go.live && c.enabledFlag && c.go.activeInHierarchy); }

        /// <summary>
        /// This falls back to any live camera when none is tagged MainCamera, whereas Unity returns
        /// null in that case.
        /// </summary>
        public static Camera main => Live().FirstOrDefault(c => c.go.tag == "MainCamera") ?? Live().FirstOrDefault();

        public bool orthographic = true;
        public float orthographicSize = 5f, fieldOfView = 60f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);
        /// <summary>
        /// The setter is ignored here, whereas in Unity it overrides the aspect ratio.
        /// </summary>
        public float aspect { get => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; set { } }

        /// <summary>
        /// Perspective cameras use a fixed depth of 10, and the conversions ignore rotation, unlike
        /// Unity's projection.
        /// </summary>
        float HalfH => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * 10f;
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position; float hh = HalfH, hw = hh * aspect;
            return new Vector3((p.x - c.x) / hw * (pixelWidth / 2f) + pixelWidth / 2f + rect.x * Screen.width, (p.y - c.y) / hh * (pixelHeight / 2f) + pixelHeight / 2f + rect.y * Screen.height, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var c = transform.position; float hh = HalfH, hw = hh * aspect;
            float sx = s.x - rect.x * Screen.width, sy = s.y - rect.y * Screen.height;
            return new Vector3(c.x + (sx - pixelWidth / 2f) / (pixelWidth / 2f) * hw, c.y + (sy - pixelHeight / 2f) / (pixelHeight / 2f) * hh, c.z + s.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(ViewportToScreenPoint(v));
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
        public Ray ScreenPointToRay(Vector3 s) { var o = ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)); return new Ray(o, transform.rotation * Vector3.forward); }
    }
}
