// Stand-in for Unity's UnityEngine.Projector: projects nothing; keeps its settings.
namespace UnityEngine
{
    public class Projector : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 10f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private Material m_Material;

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public Material material { get { return m_Material; } set { m_Material = value; } }
    }
}
