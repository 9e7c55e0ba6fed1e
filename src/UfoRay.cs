/*
 * A UFO's ray that can switch off both its own collider and the collider of the UFO it belongs to.
 */
using UnityEngine;

public class UfoRay : MonoBehaviour
{
	[SerializeField]
	private UfoMain _mainUfo;
	
	public UfoMain MainUFO
	{
		get
		{
			return _mainUfo;
		}
	}
	
	public void DisableCollisions()
	{
		GetComponent<Collider>().enabled = false;
		MainUFO.GetComponent<Collider>().enabled = false;
	}
}
