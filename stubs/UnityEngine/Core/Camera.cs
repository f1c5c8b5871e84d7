// Stand-in for UnityEngine.Camera (Unity engine, not available here): orthographic or perspective projection
// between screen pixels (Screen.width x Screen.height) and the world, from the camera's transform (looking along
// its forward). Camera.main is the enabled camera tagged "MainCamera", else the first enabled one.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> s_Enabled = new List<Camera>();

        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_Aspect = -1f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in s_Enabled)
                {
                    if (!camera)
                    {
                        continue;
                    }
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                    first ??= camera;
                }
                return first;
            }
        }

        public bool orthographic
        {
            get => m_Orthographic;
            set => m_Orthographic = value;
        }

        // The vertical view angle in degrees (perspective).
        public float fieldOfView
        {
            get => m_FieldOfView;
            set => m_FieldOfView = value;
        }

        // Width over height: the screen's unless set.
        public float aspect
        {
            get => m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height;
            set => m_Aspect = value;
        }

        // Half the view's height at the given distance along the view direction.
        private float HalfHeight(float distance) =>
            m_Orthographic ? m_OrthographicSize : distance * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

        // Viewport (0..1, 0..1, distance from the camera) to world.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeight(position.z);
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfHeight * aspect,
                (position.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeight(local.z);
            if (halfHeight == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3((local.x / (halfHeight * aspect) + 1f) * 0.5f, (local.y / halfHeight + 1f) * 0.5f,
                local.z);
        }

        // Screen pixels (x, y) at distance z from the camera to world.
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        private void OnEnable()
        {
            s_Enabled.Add(this);
        }

        private void OnDisable()
        {
            s_Enabled.Remove(this);
        }
    }
}
