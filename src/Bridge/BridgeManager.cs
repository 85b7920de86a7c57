/*
 * Forwards banner, interstitial and rewarded-video ad calls to an AdsManager on the same
 * GameObject. Every method checks for that component first, so without it the bool queries return
 * false and the show, hide and initialize calls do nothing.
 */
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Bridge
{
    public class BridgeManager : Singleton<BridgeManager>
    {
        private AdsManager adsManager;

        protected override void Awake()
        {
            base.Awake();
            // Looked up once, after the base Awake, so the field stays null for the object's
            // lifetime if no AdsManager is attached.
            adsManager = GetComponent<AdsManager>();
        }

        public bool AdsDismissed()
        {
            if (adsManager != null) return adsManager.AdsDismissed();

            return false;
        }

        /// <summary>
        /// Reports the ads manager's rewarded state, not playback progress itself.
        /// </summary>
        public bool VideoFinished()
        {
            if (adsManager != null) return adsManager.PlayerRewarded();

            return false;
        }

        public void Initialize()
        {
            if (adsManager != null) adsManager.Initialize();
        }

        public void ShowBannerAd(AdsResponse response = null)
        {
            if (adsManager != null) adsManager.ShowBannerAd(response);
        }

        public void HideBannerAd(AdsResponse response = null)
        {
            if (adsManager != null) adsManager.HideBannerAd(response);
        }

        public bool ShowInterstitialAd(AdsResponse response)
        {
            if (adsManager != null) return adsManager.ShowInterstitialAd(response);

            return false;
        }

        public bool IsRewardedVideoAdReady(AdsResponse response)
        {
            if (adsManager != null) return adsManager.IsRewardedVideoAdReady(response);

            return false;
        }

        public bool ShowRewardedVideoAd(AdsResponse response)
        {
            if (adsManager != null) return adsManager.ShowRewardedVideoAd(response);

            return false;
        }
    }
}
