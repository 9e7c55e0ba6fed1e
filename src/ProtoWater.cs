/*
 * A water surface that, on each enable, picks one of its builds at random, shows that build's
 * fruit object and tints the material with the build's color. Awake loads the colors from the game
 * params.
 */
using UnityEngine;

public class ProtoWater : MonoBehaviour,ILoadable
{
	[SerializeField]
	private Color[] _colors;
	[SerializeField]
	private WaterParams[] _waterBuilds;
	
	public Color WaterColor
	{
		get
		{
			return _build._waterColor;
		}
	}
	
	void Awake()
	{
		LoadParams();
	}
	
	void OnEnable()
	{
		PickRandomColor();
	}
	
	private int _pickedBuild;
	private WaterParams _build;
	
	private void PickRandomColor()
	{
		_pickedBuild = Random.Range(0,_waterBuilds.Length);
		_build = _waterBuilds[_pickedBuild];
		
		SetFruitState(true);
		
		GetComponent<Renderer>().material.SetColor("_Color",_build._waterColor);
	}
	
	void OnDisable()
	{
		// Hides the fruit of the last picked build, since the next enable may pick another.
		SetFruitState(false);
	}
	
	private void SetFruitState(bool state)
	{
		if (_build._fruits != null) {
			_build._fruits.SetActive(state);
		}
	}
	
	public void LoadParams ()
	{
		ProtoGameParams pr = ProtoGameParamsLoader.instance.game;
		
		// Copies colors by index, so _waterBuilds must be at least as long as WaterColors.
		for (int i = 0; i < pr.WaterColors.Length; i++) {
			_waterBuilds[i]._waterColor = pr.WaterColors[i];
		}
	}
	
	[System.Serializable]
	struct WaterParams
	{
		public Color _waterColor;
		public GameObject _fruits;
	}
}
