// Stand-in for Unity's UnityEngine.Camera: renders nothing; maps screen to world (perspective or orthographic).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] private float m_FieldOfView = 60f;
		[SerializeField] private bool m_Orthographic;
		[SerializeField] private float m_OrthographicSize = 5f;
		[SerializeField] private DepthTextureMode m_DepthTextureMode = DepthTextureMode.None;
		[SerializeField] private float[] m_LayerCullDistances = new float[32];
		[SerializeField] private bool m_LayerCullSpherical;
		[SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public DepthTextureMode depthTextureMode { get { return m_DepthTextureMode; } set { m_DepthTextureMode = value; } }
		public bool layerCullSpherical { get { return m_LayerCullSpherical; } set { m_LayerCullSpherical = value; } }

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
				foreach (Camera cam in Object.FindObjectsOfType<Camera>())   // live ones on active objects
				{
					if (!cam.enabled)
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
				// With no camera tagged MainCamera this stub gives the first enabled camera found,
				// unlike Unity, whose Camera.main then gives null.
				return any;
			}
		}

		// Screen point (pixels, z = distance in front of the camera) to world.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect px = pixelRect;
			float vx = (position.x - px.x) / px.width;
			float vy = (position.y - px.y) / px.height;
			return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeightAt(position.z);
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		private float HalfHeightAt(float distance)
		{
			if (m_Orthographic)
			{
				return m_OrthographicSize;
			}
			return distance * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
		}
	}
}
