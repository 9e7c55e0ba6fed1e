/*
 * On Awake it collects child renderers whose names match a fixed list of mountain names. For each
 * one it asks MaterialDataManager for a material using the current level and the renderer name,
 * and keeps the existing material when none is configured.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TerrainScripts 
{
    public class TerrainMountainVisualChanger : MonoBehaviour
    {
        private readonly List<string> _mountainNames = new List<string>()
        {
            "mountains00",
            "mountains01",
            "mountains02",
            "mountains03",
            "mountains04",
            "mountains05",
            "mountains06",
            "mountains07",
        };

        /// <summary>
        /// 15 is only the starting capacity, and the list grows as needed.
        /// </summary>
        private List<Renderer> _cachedMountains = new List<Renderer>(15);

        private void Awake()
        {
            var renderers = GetComponentsInChildren<Renderer>();
            foreach (var childRenderer in renderers)
            {
                // Names must match exactly and case-sensitively, so "Mountains00" or "mountains08"
                // is skipped.
                if (_mountainNames.Contains(childRenderer.name))
                {
                    _cachedMountains.Add(childRenderer);
                }
            }
            SetMaterial();
        }

        private void SetMaterial()
        {
            foreach (var mountRender in _cachedMountains)
            {
                var mat = MaterialDataManager.Instance.GetMaterial(MainProto.GetLevel(), mountRender.name);
                // A null result means no material is configured, so the renderer keeps its current
                // one.
                if (mat != null)
                {
                    mountRender.material = mat;
                }                
            }
        }
    }
}
