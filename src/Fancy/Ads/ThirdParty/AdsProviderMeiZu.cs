/*
 * Ad provider backed by a native wrapper. Init loads the ads settings asset, starts the
 * main-thread runner and passes the app id and product name to MZAndroidNative. ReqeustAd then
 * builds one wrapper ad per type from the placement ids in the settings and stores it in an
 * AdsList, which FindAd reads and ClearAd empties. Full-screen video is not offered.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    /// <summary>
    /// 广告服务平台-魅族
    /// </summary>
    public class AdsProviderMeiZu : IAdsProvider
    {
        private AdsServiceInfo _adsServiceInfo;
        private MeiZu.MZAndroidNative _androidNative;
        private AdsList<MeiZu.MZBaseAd> _adsList;

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdProvided(AdType adType)
        {
            if (adType == AdType.FullScreenVideo)
                return false;

            return true;
        }

        public void Init(InitCompleteHandler onComplete)
        {
            // Created here because Init may create a GameObject, which Unity allows only on the
            // main thread.
            UnityThreadRunner.Init();
            _adsList = new AdsList<MeiZu.MZBaseAd>();

            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            // A missing settings asset ends Init with an exception before the native side starts,
            // and onComplete is never called.
            if (_adsServiceInfo == null)
                throw new NullReferenceException("_adsServiceInfo");

            _androidNative = new MeiZu.MZAndroidNative();
            _androidNative.Init(_adsServiceInfo.GetAppId(), Application.productName, onComplete);
        }

        public AbstractAd ReqeustAd(AdType adType)
        {
            MeiZu.MZBaseAd _ad = null;
            switch (adType)
            {
                case AdType.RewardVideo:
                    _ad = new MeiZu.MZRewardVideoAd(_androidNative, _adsServiceInfo.rewardVideoId);
                    break;

                case AdType.Interaction:
                    _ad = new MeiZu.MZInteractionAd(_androidNative, _adsServiceInfo.interactionAdsId);
                    break;

                case AdType.Banner:
                    _ad = new MeiZu.MZBannerAd(_androidNative, _adsServiceInfo.bannerId);
                    break;

                case AdType.Splash:
                    _ad = new MeiZu.MZSplashAd(_androidNative, _adsServiceInfo.splashAdsId);
                    break;

                // No ad is built for this type, so it reaches the error log and returns null,
                // which AdsCenter passes on as a null completion call.
                case AdType.FullScreenVideo:
                    break;
            }

            if (_ad != null)
            {
                _adsList.SetAd(_ad, adType);
            }
            else
            {
                Debug.LogError("Failed to request ad. " + adType);
            }

            return _ad;
        }

        public AbstractAd FindAd(AdType adType)
        {
            return _adsList.GetAd(adType);
        }

        public void ClearAd(AdType adType)
        {
            _adsList.SetAd(null, adType);
        }
    }
}
