/*
 * Builds Resources paths for the ads and analytics settings assets from a fixed folder plus the
 * asset name chosen at deployment, and exposes the analytics channel name.
 */
using Fancy.Ads;
using Fancy.ThirdParty;
using UnityEngine;

namespace Fancy
{
    /// <summary>
    /// 服务接入层配置信息
    /// </summary>
    public static class ServiceInfoProvider
    {
        public static string AdsDirectory
        {
            get { return "AdsService"; }
        }

        public static AdsServiceInfo LoadAdsServiceInfo()
        {
            // For an asset name X this loads the Resources path "AdsService/X"; Resources.Load
            // returns null when no asset of that type exists there, and callers must handle that.
            return Resources.Load<AdsServiceInfo>(string.Format("{0}/{1}", AdsDirectory, DeployResult.AdsServiceInfo));
        }

        public static string AnalyticsDirectory
        {
            get { return "AnalyticsService"; }
        }

        public static AnalyticsServiceInfo LoadAnalyticsServiceInfo()
        {
            return Resources.Load<AnalyticsServiceInfo>(string.Format("{0}/{1}", AnalyticsDirectory, DeployResult.AnalyticsServiceInfo));
        }

        public static string AnalyticsChannel
        {
            get { return DeployResult.ChannelName; }
        }
    }
}
