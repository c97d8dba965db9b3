// Part of the Unity engine stand-in: Camera (projections computed for real, nothing drawn), CanvasGroup, RectTransformUtility.
namespace UnityEngine
{
    /// <summary>Looks along its transform's forward, up along its up (the transform's scale plays no part). Screen points are
    /// pixels from the bottom left of the screen (of targetTexture when set); z of a screen point is the distance along
    /// forward. Orthographic: orthographicSize is half the view height in world units; otherwise fieldOfView is the
    /// vertical angle in degrees.</summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        float? m_Aspect;

        [field: SerializeField] public bool orthographic { get; set; }
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public float fieldOfView { get; set; } = 60f;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        [field: SerializeField] public float farClipPlane { get; set; } = 1000f;
        [field: SerializeField] public float depth { get; set; }
        [field: SerializeField] public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        [field: SerializeField] public RenderTexture targetTexture { get; set; }

        /// <summary>The first enabled camera, on an active object, tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in StandIn.s_Roots.ToArray())
                    foreach (GameObject go in StandIn.Subtree(root, false))
                        if (go.m_Tag == "MainCamera")
                            foreach (Component c in go.m_Components)
                            {
                                Camera cam = c as Camera;
                                if (cam != null && cam.enabled) return cam;
                            }
                return null;
            }
        }

        float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        /// <summary>The viewport part of the screen, 0..1.</summary>
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * TargetWidth, m_Rect.y * TargetHeight, m_Rect.width * TargetWidth, m_Rect.height * TargetHeight); }
            set { m_Rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight); }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        /// <summary>Width over height of the viewport unless set.</summary>
        public float aspect
        {
            get { Rect r = pixelRect; return m_Aspect ?? (r.height == 0f ? 1f : r.width / r.height); }
            set { m_Aspect = value; }
        }

        /// <summary>Half the view's height and width at distance 1 (perspective) or at any distance (orthographic).</summary>
        Vector2 HalfExtent()
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector2(h * aspect, h);
        }

        /// <summary>Viewport (0..1 across the view, z the distance along forward) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            Vector2 e = HalfExtent();
            float x = (position.x * 2f - 1f) * e.x, y = (position.y * 2f - 1f) * e.y;
            if (!orthographic) { x *= position.z; y *= position.z; }
            return t.position + t.rotation * new Vector3(x, y, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            Vector2 e = HalfExtent();
            float x = local.x / e.x, y = local.y / e.y;
            if (!orthographic) { x /= local.z; y /= local.z; }
            return new Vector3((x + 1f) / 2f, (y + 1f) / 2f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        /// <summary>From the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            // The direction in the camera's own space, so it keeps its precision far from the origin.
            Vector2 e = HalfExtent();
            Vector3 dir = transform.rotation * (orthographic ? Vector3.forward : new Vector3((position.x * 2f - 1f) * e.x, (position.y * 2f - 1f) * e.y, 1f));
            return new Ray(near, dir);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        /// <summary>Where the screen point's ray meets the rect's plane; without a camera (overlay UI) the ray runs
        /// along +z through (x, y).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float enter;
            if (!plane.Raycast(ray, out enter)) return false;
            worldPoint = ray.GetPoint(enter);
            return true;
        }
    }
}
