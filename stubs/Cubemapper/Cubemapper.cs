// Stand-in for the Cubemapper asset's Cubemapper component: nothing is rendered here, so the
// texture it hands out is a blank one.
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
