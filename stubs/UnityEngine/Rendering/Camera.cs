// Stand-in for Unity's Camera: field of view and clip planes, Camera.main, and a perspective projection of
// the Screen.width x Screen.height screen through the camera's transform (+z forward, screen origin bottom-left).
using StandIn;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        /// <summary>The normalized viewport rectangle (plain data: nothing is drawn).</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.destroyed || !go.CompareTag("MainCamera") || !go.activeInHierarchy) continue;
                    foreach (Component c in go.components)
                        if (c is Camera && !c.destroyed && ((Camera)c).enabled) return (Camera)c;
                }
                return null;
            }
        }

        float Aspect { get { return (float)Screen.width / Screen.height; } }
        float TanHalfFov { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>Screen pixels of a world point; z is its distance in front of the camera along the view axis.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x = v.x / (v.z * TanHalfFov * Aspect), y = v.y / (v.z * TanHalfFov);
            return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, v.z);
        }

        /// <summary>The ray from the near clip plane through a screen point (its z is ignored).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 d = new Vector3((2f * position.x / Screen.width - 1f) * TanHalfFov * Aspect, (2f * position.y / Screen.height - 1f) * TanHalfFov, 1f);
            Quaternion r = transform.rotation;
            return new Ray(transform.position + r * (d * nearClipPlane), r * d);
        }
    }
}
