// Stand-in for Unity's UnityEngine.Camera: renders nothing; keeps its settings and maps screen <-> world
// with a plain pinhole (or orthographic) projection over Screen.width x Screen.height.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private float m_FarClipPlane = 1000f;
        [SerializeField] private float m_Depth;
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        [SerializeField] private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] private DepthTextureMode m_DepthTextureMode = DepthTextureMode.None;
        [SerializeField] private float[] m_LayerCullDistances = new float[32];
        [SerializeField] private bool m_LayerCullSpherical;
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public DepthTextureMode depthTextureMode { get { return m_DepthTextureMode; } set { m_DepthTextureMode = value; } }
        public bool layerCullSpherical { get { return m_LayerCullSpherical; } set { m_LayerCullSpherical = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        public float[] layerCullDistances
        {
            get { return m_LayerCullDistances == null ? new float[32] : (float[])m_LayerCullDistances.Clone(); }
            set
            {
                float[] copy = new float[32];
                if (value != null)
                {
                    Array.Copy(value, copy, Math.Min(32, value.Length));
                }
                m_LayerCullDistances = copy;
            }
        }

        public int pixelWidth { get { return Math.Max(1, (int)(Screen.width * m_Rect.width)); } }
        public int pixelHeight { get { return Math.Max(1, (int)(Screen.height * m_Rect.height)); } }
        public Rect pixelRect { get { return new Rect(Screen.width * m_Rect.x, Screen.height * m_Rect.y, pixelWidth, pixelHeight); } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        // The first enabled camera on an active object tagged "MainCamera"; else any enabled camera.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (!IsLive(cam))
                    {
                        continue;
                    }
                    if (cam.gameObject.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                    if (any == null)
                    {
                        any = cam;
                    }
                }
                return any;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (IsLive(cam))
                    {
                        list.Add(cam);
                    }
                }
                return list.ToArray();
            }
        }

        public static int allCamerasCount { get { return allCameras.Length; } }

        private static bool IsLive(Camera cam)
        {
            return cam != null && cam.enabled && cam.gameObject.activeInHierarchy;
        }

        // Screen point (pixels, z = distance in front of the camera) to world.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect px = pixelRect;
            float vx = (position.x - px.x) / px.width;
            float vy = (position.y - px.y) / px.height;
            return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect px = pixelRect;
            return new Vector3(px.x + v.x * px.width, px.y + v.y * px.height, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float halfWidth = halfHeight * aspect;
            if (Math.Abs(halfHeight) < 1e-12f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / halfWidth * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect px = pixelRect;
            return new Vector3((position.x - px.x) / px.width, (position.y - px.y) / px.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect px = pixelRect;
            return new Vector3(px.x + position.x * px.width, px.y + position.y * px.height, position.z);
        }

        // From the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Rect px = pixelRect;
            float vx = (position.x - px.x) / px.width;
            float vy = (position.y - px.y) / px.height;
            return ViewportPointToRay(new Vector3(vx, vy, 0f));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            if (m_Orthographic)
            {
                return new Ray(near, transform.rotation * Vector3.forward);
            }
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        private float HalfHeightAt(float distance)
        {
            if (m_Orthographic)
            {
                return m_OrthographicSize;
            }
            return distance * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public void Render()
        {
        }
    }
}
