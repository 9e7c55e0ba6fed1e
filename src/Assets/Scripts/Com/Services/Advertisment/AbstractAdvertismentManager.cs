/*
 * Ad manager base: Initialization forwards the banner substrate list to the virtual Init, which
 * subclasses override and which does nothing here.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Com.Services.Advertisment
{
    public class AbstractAdvertismentManager
    {
        protected void Initialization(List<AdvertismentBannerSubstrates> substrates)
        {
            Init(substrates);
        }

        protected virtual void Init(List<AdvertismentBannerSubstrates> substrates)
        {
            
        }
    }
}
