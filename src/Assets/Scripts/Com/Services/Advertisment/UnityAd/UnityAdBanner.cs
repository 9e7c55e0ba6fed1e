/*
 * Unity Ads banner that shows its zone's ad only when Unity Ads is initialized and the zone is
 * ready. It reports the end of the ad through AdvertismentController's closed event.
 */
using UnityEngine;
using UnityEngine.Advertisements;


namespace Assets.Scripts.Com.Services.Advertisment.UnityAd
{
    public class UnityAdBanner : AbstractBanner {

        private string _name;
        private string _zoneName;

        public UnityAdBanner(string name, string zoneName)
        {
            Debug.Log("UnityAd Banner Initialization");
            _name = name;
            _zoneName = zoneName;
        }

        bool _isActive
        {
            get
            {
                if( _isAdActive && Advertisement.isInitialized && Advertisement.isReady(_zoneName))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        protected override bool ShowBanner()
        {
            if( _isActive )
            {
                // pause = true pauses the game while the ad plays. OnAdEnd ignores the result, so
                // finished, skipped and failed ads all raise the same closed event.
                ShowOptions showOptions = new ShowOptions { pause = true, resultCallback = OnAdEnd };
                Advertisement.Show(_zoneName, showOptions);
                return true;
            }
            return false;
        }

        private void OnAdEnd(ShowResult result)
        {
            AdvertismentController.FullScreenAdClosed();
        }
    }
}
