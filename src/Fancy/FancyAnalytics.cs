/*
 * Sends level start, finish and failure reports and custom events to one analytics implementation,
 * chosen once in a static readonly field. Each public method only forwards its arguments. Call
 * Init before reporting, because the chosen implementation starts its service there.
 */
using Fancy.ThirdParty;

namespace Fancy
{
    /// <summary>
    /// 统计分析工具类
    /// </summary>
    public static class FancyAnalytics
    {
        /// <summary>
        /// 统计分析实现类
        /// </summary>
        public static readonly IFancyAnalytics Implementation = new FancyAnalyticsUmeng();

        /// <summary>
        /// 统计分析初始化
        /// </summary>
        public static void Init()
        {
            Implementation.Init();
        }

        /// <summary>
        /// 开始关卡，使用标准 API 统计每个关卡的进入，成功，战败等情况。关卡结束时，会显示一个关卡耗时的统计页面。
        /// </summary>
        /// <param name="level">关卡名称</param>
        public static void StartLevel(string level)
        {
            Implementation.StartLevel(level);
        }

        /// <summary>
        /// Reports as won the same level name that was passed to StartLevel.
        /// </summary>
        public static void FinishLevel(string level)
        {
            Implementation.FinishLevel(level);
        }

        public static void FailLevel(string level)
        {
            Implementation.FailLevel(level);
        }

        public static void CustomEvent(string eventId, string info)
        {
            Implementation.CustomEvent(eventId, info);
        }
    }
}
