/*
 * Settings asset, created from the Assets menu, holding the vendor name, an app id per platform
 * and one placement id per ad type; providers read these ids when they build each ad.
 */
using UnityEngine;

namespace Fancy.Ads
{
    /// <summary>
    /// 广告接入信息，用于配置AppID.
    /// </summary>
    [CreateAssetMenu]
    public class AdsServiceInfo : ScriptableObject
    {
        public string vendor;

        [Header("App")]
        public string androidAppId;
        public string iosAppId;

        [Header("Ads")]
        public string bannerId;
        public string rewardVideoId;
        public string splashAdsId;
        public string fullScreenVideoId;
        public string interactionAdsId;

        public static string ResourcesDirectory
        {
            get { return "AdsService"; }
        }

        /// <summary>
        /// 获取当前接入椭平台AppId
        /// </summary>
        /// <returns></returns>
        public string GetAppId()
        {
            // Returns the Android id on every platform.
            return androidAppId;
        }
    }
}
