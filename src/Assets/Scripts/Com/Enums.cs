/*
 * Nests the GalraliaType enum, which lists five sizes from Mini to Mega.
 */
using UnityEngine;

namespace Assets.Scripts.Com
{
    public class Enums
    {
        public enum GalraliaType
        {
            Mini,
            Classic,
            Double,
            XXL,
            Mega,
        }
    }
}
