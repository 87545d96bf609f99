/*
 * Static front end for ads that forwards to one provider chosen in a readonly field and keeps no
 * state of its own. Callers run Init first. PrepareAd requests a fresh ad and preloads it; ShowAd
 * reuses an ad the provider still holds or requests a new one; HideAd hides the held ad and can
 * let the provider drop it.
 */
using Fancy.Ads.ThirdParty;

namespace Fancy.Ads
{
    /// <summary>
    /// 广告接入工具类
    /// </summary>
    public static class AdsCenter
    {
        /// <summary>
        /// 广告接入实现类
        /// </summary>
        public static readonly IAdsProvider AdsProvider = new AdsProviderMeiZu();

        /// <summary>
        /// 初始化广告接入平台
        /// </summary>
        public static void Init()
        {
            AdsProvider.Init(null);
        }

        public static void Init(InitCompleteHandler onInitComplete)
        {
            AdsProvider.Init(onInitComplete);
        }

        /// <summary>
        /// 判断广告是否已装载。
        /// </summary>
        public static bool IsAvailable()
        {
            return AdsProvider.IsAvailable();
        }

        /// <summary>
        /// 判断所请求的广告类型是否已开通。
        /// </summary>
        /// <param name="adType">广告类型</param>
        public static bool IsAdProvided(AdType adType)
        {
            return AdsProvider.IsAdProvided(adType);
        }

        /// <summary>
        /// 准备广告，针对有些广告类型需要预先加载，在实际加载广告时会迅速弹出。
        /// </summary>
        /// <param name="adType">广告类型</param>
        public static void PrepareAd(AdType adType)
        {
            // Each call requests a new ad; a provider that stores one ad per type replaces the ad
            // it held before.
            var ad = AdsProvider.ReqeustAd(adType);
            if (ad != null)
                ad.Prepare();
        }

        /// <summary>
        /// 显示广告
        /// </summary>
        /// <param name="adType">广告类型</param>
        public static void ShowAd(AdType adType)
        {
            ShowAd(adType, null);
        }

        /// <summary>
        /// 显示广告
        /// </summary>
        /// <param name="adType">广告类型</param>
        /// <param name="onComplete">广告结束回调函数</param>
        public static void ShowAd(AdType adType, AbstractAd.AdCompleteHandler onComplete)
        {
            // Looks for a held ad first, so a prepared ad is shown instead of a new one; a
            // provider whose FindAd returns null gets a new ad every time.
            AbstractAd ad = AdsProvider.FindAd(adType);
            if(ad == null)
                ad = AdsProvider.ReqeustAd(adType);
            // When no ad can be produced, the handler is still called with null, so the caller
            // learns the request ended and must check for null before reading result.
            if (ad != null)
                ad.Show(onComplete);
            else if (onComplete != null)
                onComplete(ad);
        }

        /// <summary>
        /// 隐藏广告
        /// </summary>
        /// <param name="adType">广告类型</param>
        public static void HideAd(AdType adType)
        {
            HideAd(adType, false);
        }

        /// <summary>
        /// 隐藏广告
        /// </summary>
        /// <param name="adType">广告类型</param>
        /// <param name="cleanUp">是否清除广告缓存，开发者应当merge每个Scene使用的广告类型，在场景结束后进行缓存，以减少运行时内存。</param>
        public static void HideAd(AdType adType, bool cleanUp)
        {
            // Only a held ad is hidden; with no held ad, cleanUp does nothing.
            AbstractAd ad = AdsProvider.FindAd(adType);
            if (ad != null)
            {
                ad.Hide();
                if (cleanUp)
                    AdsProvider.ClearAd(adType);
            }
        }
    }
}
