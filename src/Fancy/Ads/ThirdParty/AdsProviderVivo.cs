/*
 * Ad provider that, on Init, loads the ads service info and starts a native Android bridge with
 * its app id and the product name, then reports success. Each request returns a new RandomResultAd
 * without keeping it, so FindAd has nothing to return and ClearAd only logs.
 */
using UnityEngine;
using System;
using Fancy.Ads.ThirdParty.Vivo;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderVivo : IAdsProvider
    {
        AdsServiceInfo _adsServiceInfo;
        VivoAndroidNative _androidNative;

        public bool IsAvailable()
        {
            return false;
        }

        public bool IsAdProvided(AdType adType)
        {
            return true;
        }

        /// <summary>
        /// Throws when no service info loads, so onComplete is never called in that case; a null
        /// onComplete is allowed.
        /// </summary>
        public void Init(InitCompleteHandler onComplete)
        {
            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            if (_adsServiceInfo == null)
            {
                throw new NullReferenceException("_adsServiceInfo");
            }

            _androidNative = new VivoAndroidNative();
            _androidNative.Init(_adsServiceInfo.GetAppId(), Application.productName);
            if (onComplete != null)
                onComplete(true);
        }

        public AbstractAd ReqeustAd(AdType adType)
        {
            AbstractAd abstractAd = new RandomResultAd(adType);
            Debug.LogFormat("[Ads] 请求广告：{0}", adType.ToString());
            return abstractAd;
        }

        public AbstractAd FindAd(AdType adType)
        {
            return null;
        }

        public void ClearAd(AdType adType)
        {
            Debug.Log("[Ads] 清空广告：" + adType + "。");
        }
    }
}
