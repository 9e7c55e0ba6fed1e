// Stand-in for Unity's UnityEngine.Projector: projects nothing; keeps its settings.
namespace UnityEngine
{
    public class Projector : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 10f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_FieldOfView = 30f;
        [SerializeField] private float m_AspectRatio = 1f;
        [SerializeField] private float m_NearClipPlane = 0.1f;
        [SerializeField] private float m_FarClipPlane = 100f;
        [SerializeField] private int m_IgnoreLayers;
        [SerializeField] private Material m_Material;

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public int ignoreLayers { get { return m_IgnoreLayers; } set { m_IgnoreLayers = value; } }
        public Material material { get { return m_Material; } set { m_Material = value; } }
    }
}
