/*
 * Banner base whose public Show and Hide call the virtual ShowBanner and HideBanner. The base
 * versions report nothing shown and do nothing.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.Com.Services.Advertisment
{
    public class AbstractBanner
    {
        protected List<MeshRenderer> _bannerSubstrates;
        protected AdvertismentDictionary.BannerType _bannerType;

        public AbstractBanner()
        {
            
        }

        /// <summary>
        /// Fixed to true, so subclass checks that combine it with other conditions depend only on
        /// those conditions.
        /// </summary>
        protected bool _isAdActive
        {
            get
            {
                return true;
            }
        }



        public bool Show()
        {
            return ShowBanner();
        }

        public void Hide()
        {
            HideBanner();
        }

        protected virtual bool ShowBanner()
        {
            return false;
        }

        protected virtual void HideBanner()
        {
           
        }
    }
}
