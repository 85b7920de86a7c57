// Stand-in for the ad provider: no ad is served. The banner is an object shown or hidden, and a video plays for a moment
// of game time and is always watched to the end.
using UnityEngine;

namespace TeltaNix.Bridge
{
    public class AdsManager : MonoBehaviour
    {
        public GameObject banner;
        public float videoSeconds = 2.0f;

        private float videoEnd;

        public void Initialize()
        {
            Debug.Log("[Ads] initialized");
        }

        public void ShowBannerAd(AdsResponse response)
        {
            banner.SetActive(true);
        }

        public void HideBannerAd(AdsResponse response)
        {
            banner.SetActive(false);
        }

        public bool ShowInterstitialAd(AdsResponse response)
        {
            Debug.Log("[Ads] interstitial");
            return true;
        }

        public bool IsRewardedVideoAdReady(AdsResponse response)
        {
            return true;
        }

        public bool ShowRewardedVideoAd(AdsResponse response)
        {
            Debug.Log("[Ads] rewarded video playing");
            videoEnd = Time.time + videoSeconds;
            return true;
        }

        public bool AdsDismissed()
        {
            return Time.time >= videoEnd;
        }

        public bool PlayerRewarded()
        {
            return Time.time >= videoEnd;
        }
    }
}
