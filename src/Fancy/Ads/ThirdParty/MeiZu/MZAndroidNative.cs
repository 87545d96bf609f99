/*
 * Starts the com.shenqi SDK for the MeiZu ad classes and gives them the activity and a UI-thread
 * runner. Init stores the completion handler, reads the current activity and queues SQInit setup
 * on the Android UI thread with an IInitListener. That listener turns the SDK status into a bool
 * and delivers it through UnityThreadRunner. Ad classes post their Java work through
 * RunOnUIThread, which does nothing until Init has set activity.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    /// <summary>
    /// 魅族广告Android端
    /// </summary>
    public class MZAndroidNative
    {

        /// <summary>
        /// The current activity.
        /// </summary>
        public AndroidJavaObject activity { get; private set; }


        /// <summary>
        /// Read only when onInit fires, so a later Init replaces it and any onInit then calls
        /// whichever handler was set last.
        /// </summary>
        InitCompleteHandler _onInitComplete;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="productName"></param>
        /// <param name="onComplete"></param>
        public void Init(string appId, string productName, InitCompleteHandler onComplete)
        {
            _onInitComplete = onComplete;

            //从Unity播放器获取当前Android活动
            AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");


            AndroidJavaRunnable runnable = () =>
            {
                AndroidJavaClass sqInitClass = new AndroidJavaClass("com.shenqi.sqsdk.SQInit");
                sqInitClass.CallStatic("setDebugModel", true);
                // The listener holds this instance so its callback can reach _onInitComplete.
                sqInitClass.CallStatic("Init", activity, appId, new IInitListener(this));
            };

            RunOnUIThread(runnable);
        }

        /// <summary>
        /// 在UI线程上执行方法
        /// </summary>
        /// <param name="runnable"></param>
        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            // Logs and drops the runnable when Init has not yet set activity.
            if (activity == null)
            {
                Debug.LogError("Activity is NULL! Failed to run runnable.");
                return;
            }

            activity.Call("runOnUiThread", runnable);
        }

        private class IInitListener : AndroidJavaProxy
        {
            MZAndroidNative _mzAndroidNative;

            public IInitListener(MZAndroidNative androidNative) : base("com.shenqi.sdk.listener.IInitListener")
            {
                _mzAndroidNative = androidNative;
            }

            public void onInit(int initStatus, string msg)
            {
                bool success = true;

                // Only status 0 counts as success; any other value, positive or negative, is
                // reported as failure.
                if (initStatus == 0)
                {
                    Debug.Log("魅族广告SDK初始化成功");
                }
                else
                {
                    success = false;
                    Debug.Log("魅族广告SDK初始化失败");
                }

                //异常线程回掉主线程
                UnityThreadRunner.RunOnUnityThread(() =>
                {
                    // success is captured by the lambda; the handler is read from the owner when
                    // the queued action runs, and a null handler is skipped.
                    _mzAndroidNative._onInitComplete?.Invoke(success);
                });
            }
        }
    }
}
