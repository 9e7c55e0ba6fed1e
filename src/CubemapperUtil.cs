/*
 * On the first Update, sets the referenced Cubemapper's render texture on every material property
 * named in cubemapKeywords. After that the flag stops any further assignment.
 */
using UnityEngine;

public class CubemapperUtil : MonoBehaviour {

    public Cubemapper thisCubemapper;

    public string[] cubemapKeywords;

    bool isCubemapSet = false;

    void Update()
    {
        if (!isCubemapSet)
        {
            SetCubemap();
            isCubemapSet = true;
        }
    }

    void SetCubemap()
    {
        // Renderer.materials returns this renderer's own material instances, so materials shared
        // with other objects stay unchanged.
        Material[] materials = GetComponent<Renderer>().materials;

        foreach (Material m in materials)
        {
            foreach(string key in cubemapKeywords)
            {
                if (m.HasProperty(key))
                {
                    m.SetTexture(key, thisCubemapper.GetRenderTexture());
                }
            }
        }
    }
}
