/*
 * Stores textures as PNG files in the cache folder and builds paths to read them back, keyed by a
 * file name without extension. It can also wrap a texture as a sprite pivoted at its centre.
 */
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Com.Services
{
    public class ImageSerializator
    {
        public static bool IsImageExists(string fileName)
        {
            var path = GetImageFullPath(fileName);

            return File.Exists(path) ? true : false;
        }

        /// <summary>
        /// An existing file is replaced only when isReloaded is true; otherwise the call leaves it
        /// untouched. A missing file is always written.
        /// </summary>
        public static void SaveImage(string fileName, Texture2D image, bool isReloaded)
        {
            var path = GetImageFullPath(fileName);

            if (IsImageExists(fileName))
            {
                if (isReloaded)
                {
                    File.Delete(path);
                    var png = image.EncodeToPNG();
                    File.WriteAllBytes(path, png);
                }
            }
            else
            {
                var png = image.EncodeToPNG();
                File.WriteAllBytes(path, png);
            }
        }

        public static string GetImagePathForLoad(string filePath)
        {
            return "file://" + GetImageFullPath(filePath);
        }

        public static Sprite LoadSpriteFromTexture(Texture2D image, float pixelPerMeter)
        {
            return Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f), pixelPerMeter);
        }

        private static string GetImageFullPath(string fileName)
        {
            return CacheManager.CacheFolderPath + "/" + fileName + ".png";
        }
    }
}
