/*
 * Sends analytics to Umeng. Init loads the analytics settings asset and starts the Umeng session
 * with its app key and the deployment channel. Level and custom events then go straight to the
 * matching Umeng calls.
 */
using UnityEngine;

namespace Fancy.ThirdParty
{
    /// <summary>
    /// 统计分析平台-友盟
    /// </summary>
    public sealed class FancyAnalyticsUmeng : IFancyAnalytics
    {
        public void Init()
        {
            AnalyticsServiceInfo serviceInfo = ServiceInfoProvider.LoadAnalyticsServiceInfo();
            // When the asset is missing, Init only logs an error and leaves the session unstarted;
            // later calls still go to Umeng.
            if (serviceInfo == null)
            {
                Debug.LogError("Failed to load analytics settings.");
                return;
            }

            // CurrentAppKey is the Android key on every platform.
            Umeng.Analytics.StartWithAppKeyAndChannelId(serviceInfo.CurrentAppKey, ServiceInfoProvider.AnalyticsChannel);
        }

        public void CustomEvent(string eventId, string info)
        {
            Umeng.Analytics.Event(eventId, info);
        }

        /// <summary>
        /// 开始关卡
        /// </summary>
        /// <param name="level">关卡Id</param>
        public void StartLevel(string level)
        {
            Umeng.GA.StartLevel(level);
        }

        /// <summary>
        /// 关卡失败
        /// </summary>
        /// <param name="level">关卡Id</param>
        public void FailLevel(string level)
        {
            Umeng.GA.FailLevel(level);
        }

        /// <summary>
        /// 关卡成功
        /// </summary>
        /// <param name="level">关卡Id</param>
        public void FinishLevel(string level)
        {
            Umeng.GA.FinishLevel(level);
        }
    }
}
