// Stand-in for Unity's UnityEngine.Collision and ControllerColliderHit: what a physics message carries.
namespace UnityEngine
{
	// Seen from the receiver: collider is the OTHER side's.
	public class Collision
	{
		internal Collider m_Collider;

		public Collider collider { get { return m_Collider; } }
	}

	public class ControllerColliderHit
	{
		internal Collider m_Collider;

		public Collider collider { get { return m_Collider; } }
	}
}
