/*
 * Swaps an object between its normal model and a coin model. While the player's chocolate mode is
 * on, enabled objects show the coin.
 */
using UnityEngine;

public class ProtoDynamicObject : MonoBehaviour
{
	
	[SerializeField]
	protected GameObject _coinObj;
	[SerializeField]
	protected GameObject _defaultObj;
	
	[SerializeField]
	private bool _needToCoinize = true;
	
	void OnEnable()
	{
		if (ProtoPlayer.instance != null) {
			ProtoPlayer.instance.OnChokolateTime += CheckChocolateState; 
			// Checked right after subscribing, so an object enabled mid-chocolate shows as a coin
			// at once.
			CheckChocolateState(ProtoPlayer.instance.IsChokolate);
		}
	}
	
	void OnDisable()
	{
		if (ProtoPlayer.instance != null) {
			ProtoPlayer.instance.OnChokolateTime -= CheckChocolateState; 
		}
	}
	
	private void CheckChocolateState(bool state)
	{
		// A false state does nothing; reverting is done only through ChangeBack.
		if (state) {
			ChangeToCoin();
		}
	}
	
	public void ChangeToCoin()
	{
		if (_needToCoinize) {
			_coinObj.SetActive(true);
			
			if (_defaultObj != null)_defaultObj.SetActive(false);
			
		}
	}
	
	public void ChangeBack()
	{
		if (_needToCoinize) {
			_coinObj.SetActive(false);
			if (_defaultObj != null)_defaultObj.SetActive(true);
		}
	}
}
