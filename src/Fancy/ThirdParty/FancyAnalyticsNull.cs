/*
 * Analytics implementation that reports nothing: each call only logs its arguments to the Unity
 * console with the same messages as FancyAnalyticsFackbook, so assigning it to
 * FancyAnalytics.Implementation turns reporting off without changing callers.
 */
using UnityEngine;

namespace Fancy.ThirdParty {

    /// <summary>
    /// 统计分析平台-{假装}
    /// </summary>
    public sealed class FancyAnalyticsNull : IFancyAnalytics
    {
        public void Init()
        {
            Debug.Log("统计分析-{假装}初始化");
        }

        public void CustomEvent(string eventId, string info)
        {
            // eventId and info fill the two format slots; a null info prints as nothing inside the
            // parentheses.
            Debug.LogFormat("统计分析-自定义事件：{0}; ({1})", eventId, info);
        }

        /// <summary>
        /// 开始关卡
        /// </summary>
        /// <param name="level">关卡Id</param>
        public void StartLevel(string level)
        {
            Debug.Log("统计分析-开始关卡：" + level);
        }

        /// <summary>
        /// 关卡失败
        /// </summary>
        /// <param name="level">关卡Id</param>
        public void FailLevel(string level)
        {
            Debug.Log("统计分析-关卡失败：" + level);
        }

        /// <summary>
        /// 关卡成功
        /// </summary>
        /// <param name="level">关卡Id</param>
        public void FinishLevel(string level)
        {
            Debug.Log("统计分析-关卡胜利：" + level);
        }
    }
}
