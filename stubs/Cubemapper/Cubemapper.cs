// Stand-in for the Cubemapper asset's Cubemapper component: hands out a blank texture.
using UnityEngine;

public class Cubemapper : MonoBehaviour
{
	private Texture2D _renderTexture;

	public Texture GetRenderTexture()
	{
		if (_renderTexture == null)
		{
			_renderTexture = new Texture2D(1, 1);
		}
		return _renderTexture;
	}
}
