/*
 * Creates the cache folder under Unity's persistent data path when the component wakes, and gives
 * other classes that folder's path.
 */
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Com.Services
{
    public class CacheManager: MonoBehaviour
    {
        private const string CacheFolderName = "AppCache";

        public static string CacheFolderPath
        {
            get { return Application.persistentDataPath + "/" + CacheFolderName; }
        }

        void Awake()
        {
            if (!Directory.Exists(CacheFolderPath))
                Directory.CreateDirectory(CacheFolderPath);
        }

    }
}
