/*
 * Unity Ads manager that starts Unity Ads in its constructor through the base Initialization and
 * creates a banner for a fixed zone. ShowUnityAd shows that banner. It returns false when no
 * manager has been constructed or when the banner cannot show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Com.Services.Advertisment.UnityAd
{
    public class UnityAdManager : AbstractAdvertismentManager
    {

        const string ZoneName = "defaultVideoAndPictureZone";

        private bool AdFinishedShowing;
        private ShowResult _result;

        /// <summary>
        /// Static, so each new manager replaces the banner that ShowUnityAd uses.
        /// </summary>
        private static UnityAdBanner _banner;

        public UnityAdManager()
        {
            Initialization(null);
        }

        protected override void Init(List<AdvertismentBannerSubstrates> substrates)
        {
            Debug.Log("UnityAd Initialization");
            
            if (Advertisement.isSupported)
            {
                 Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
            }
            else
            {
                Debug.Log("Platform not supported");
            }
            
            _banner = new UnityAdBanner("UnityAdBanner", ZoneName);
        }

        public static bool ShowUnityAd()
        {
            if( _banner != null)
            {
               return _banner.Show();
            }
            return false;
        }
        
    }
}
