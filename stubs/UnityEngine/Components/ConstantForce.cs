// Stand-in for Unity's UnityEngine.ConstantForce: forces the Rigidbody on the same object takes every physics step.
namespace UnityEngine
{
	[RequireComponent(typeof(Rigidbody))]
	public class ConstantForce : Behaviour
	{
		[SerializeField] private Vector3 m_Force;
		[SerializeField] private Vector3 m_RelativeForce;
		[SerializeField] private Vector3 m_Torque;
		[SerializeField] private Vector3 m_RelativeTorque;

		public Vector3 force { get { return m_Force; } set { m_Force = value; } }
		public Vector3 relativeForce { get { return m_RelativeForce; } set { m_RelativeForce = value; } }
		public Vector3 torque { get { return m_Torque; } set { m_Torque = value; } }
		public Vector3 relativeTorque { get { return m_RelativeTorque; } set { m_RelativeTorque = value; } }
	}
}
