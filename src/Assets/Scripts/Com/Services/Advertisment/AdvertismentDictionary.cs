/*
 * Maps some banner enum values to string names, and any value outside the map yields an empty
 * string. A serializable holder pairs one banner value with a list of MeshRenderer references, so
 * both can be set in the Unity inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Com.Services.Advertisment
{
    public class AdvertismentDictionary
    {
        /// <summary>
        /// Only bottom, top and richMedia have entries, so none, inApp and adColony all resolve to
        /// string.Empty.
        /// </summary>
        private static readonly Dictionary<BannerType, string> _bannersDictionary = new Dictionary<BannerType, string>
                                                                                    {
                                                                                        {BannerType.bottom, "bottom"},
                                                                                        {BannerType.top, "top"},
                                                                                        {BannerType.richMedia, "richMedia"},
                                                                                    };

        public static string GetBannerName(BannerType banner)
        {
            string bannerName;

            if(_bannersDictionary.TryGetValue(banner, out bannerName))
            {
                return bannerName;
            }

            return string.Empty;
        }

        /// <summary>
        /// The explicit values are not in declaration order (top is 5, richMedia is 2), so stored
        /// or compared integers must use these numbers.
        /// </summary>
        public enum BannerType
        {
            none = 0,
            bottom = 1,
            top = 5,
            richMedia = 2,
            inApp = 3,
            adColony = 4,
        }
    }

    [Serializable]
    public class AdvertismentBannerSubstrates
    {
        public AdvertismentDictionary.BannerType Banner;
        public List<MeshRenderer> Substrates;
    }
}
