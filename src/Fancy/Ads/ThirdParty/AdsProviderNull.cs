/*
 * Ad provider that needs no SDK. Init logs and reports success, every type counts as available,
 * and each request returns a new RandomResultAd. FindAd returns null and nothing is stored, so
 * AdsCenter shows a fresh ad every time and hide or clear calls have nothing to act on.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    /// <summary>
    /// 广告服务平台-<假装>
    /// </summary>
    public class AdsProviderNull : IAdsProvider
    {
        public void Init(InitCompleteHandler onComplete)
        {
            Debug.Log("[Ads] 初始化广告平台。");
            if(onComplete != null)
                onComplete(true);
        }

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdProvided(AdType adType)
        {
            return true;
        }

        public AbstractAd ReqeustAd(AdType adType)
        {
            RandomResultAd _ad = new RandomResultAd(adType);
            Debug.LogFormat("[Ads] 请求广告：{0}", adType.ToString());
            return _ad;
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
