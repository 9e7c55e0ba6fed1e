/*
 * Maps a level and an object name to a material. A singleton created when the class is first used
 * loads a JSON text asset from Resources into a dictionary from level to MaterialData. Each
 * MaterialData holds semicolon-separated material paths per object name, and one path is picked at
 * random on every request before the manager loads that material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace TerrainScripts
{
    [Serializable]
    public class MaterialData
    {
        /// <summary>
        /// JsonProperty lets Json.NET read and write these private members.
        /// </summary>
        [JsonProperty]
        private bool _applyToAllObjects;

        [JsonProperty]
        private Dictionary<string, string> MaterialPaths = new Dictionary<string, string>();

        [JsonIgnore]
        public bool ApplyToAllObjects
        {
            get { return _applyToAllObjects; }
        }

        private const char SEPARATOR = ';';

        public string GetMaterialPath(string objectName)
        {
            string paths = string.Empty;
            // On a miss TryGetValue sets paths to null, so the check below covers both missing and
            // empty entries.
            MaterialPaths.TryGetValue(objectName, out paths);
            if (string.IsNullOrEmpty(paths))
                return string.Empty;

            // "Mat/A;Mat/B" gives two entries with equal chances. A trailing separator adds an
            // empty entry, and if that entry is picked the caller gets no material.
            string[] splittedPaths = paths.Split(SEPARATOR);
            if(splittedPaths.Length > 0)
                paths = splittedPaths[UnityEngine.Random.Range(0, splittedPaths.Length)];
            return paths;
        }
    }

    public class MaterialDataManager
    {
        private const string RES_PATH = "MaterialData/MaterialData";

        private Dictionary<LevelsDictionary.Level, MaterialData> _cachedData;

        private MaterialData _managedData;

        private MaterialDataManager()
        {
            LoadResources();
        }

        /// <summary>
        /// The static initializer loads the data once, when the class is first used, not on each
        /// request.
        /// </summary>
        private static MaterialDataManager _instance = new MaterialDataManager();

        public static MaterialDataManager Instance
        {
             get { return _instance; }
        }

        private void LoadResources()
        {
            var loadData = Resources.Load<TextAsset>(RES_PATH);
            _cachedData = JsonConvert.DeserializeObject<Dictionary<LevelsDictionary.Level, MaterialData>>(loadData.text);
        }

        public Material GetMaterial(LevelsDictionary.Level level, string objectName)
        {
            if (_cachedData == null)
            {
                Debug.LogError("material data not loaded!");
                return null;
            }
            // The field is overwritten on every call and set to null for a level that is not in
            // the data.
            _cachedData.TryGetValue(level, out _managedData);
            if (_managedData == null)
            {
                Debug.LogError("Can't load data for level:" + level.ToString());
                return null;
            }
            {
                var material = _managedData.GetMaterialPath(objectName);
                if (string.IsNullOrEmpty(material))
                    return null;
                // Resources.Load returns null when nothing exists at the path, so callers must
                // handle null.
                return Resources.Load<Material>(material);
            }
        }        
    }
}
