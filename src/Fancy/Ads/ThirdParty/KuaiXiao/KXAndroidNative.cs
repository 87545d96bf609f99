/*
 * Starts the ad SDK under com.bytedance.sdk.openadsdk from Unity and keeps the Java objects that
 * ad classes need. Init reads the current activity from UnityPlayer. It then queues a runnable on
 * the Android UI thread that builds a TTAdConfig, initialises TTAdSdk and fills ttAdManager and
 * ttAdNative. RunOnUIThread is the shared way onto that thread and needs activity, so Init must
 * come before any other call that goes through it.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    /// <summary>
    /// 快消SDK
    /// </summary>
    public class KXAndroidNative
    {

        /// <summary>
        /// The current activity.
        /// </summary>
        public AndroidJavaObject activity { get; private set; }


        /// <summary>
        /// Set only inside the UI-thread runnable from Init, so it stays null until that runnable
        /// has run; ttAdNative follows the same rule and is what banner loading calls.
        /// </summary>
        public AndroidJavaObject ttAdManager { get; private set; }

        public AndroidJavaObject ttAdNative { get; private set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="productName"></param>
        public void Init(string appId, string productName)
        {
            //从Unity播放器获取当前Android活动
            AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // Read before the runnable is queued, because RunOnUIThread posts nothing while
            // activity is null.
            activity = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");


            AndroidJavaRunnable runnable = () =>
            {
                var ttAdSDKClass = new AndroidJavaClass("com.bytedance.sdk.openadsdk.TTAdSdk");

                var builder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.TTAdConfig$Builder");
                // The code relies on each setter changing the builder itself: the returned
                // references are dropped, and build reads every value set here.
                builder.Call<AndroidJavaObject>("appId", appId);
                builder.Call<AndroidJavaObject>("useTextureView", true);
                builder.Call<AndroidJavaObject>("appName", productName);
                builder.Call<AndroidJavaObject>("titleBarTheme", 1);
                builder.Call<AndroidJavaObject>("allowShowNotify", true);
                builder.Call<AndroidJavaObject>("allowShowPageWhenScreenLock", true);
                builder.Call<AndroidJavaObject>("debug", true);
                int[] networkType = { 4, 3 };
                builder.Call<AndroidJavaObject>("directDownloadNetworkType", networkType);
                builder.Call<AndroidJavaObject>("supportMultiProcess", false);
                AndroidJavaObject config = builder.Call<AndroidJavaObject>("build");


                // Order matters: getAdManager is read only after init, and the permission request
                // and createAdNative both run on that manager with the activity.
                ttAdSDKClass.CallStatic<AndroidJavaObject>("init", activity, config);
                ttAdManager = ttAdSDKClass.CallStatic<AndroidJavaObject>("getAdManager");
                ttAdManager.Call("requestPermissionIfNecessary", activity);
                ttAdNative = ttAdManager.Call<AndroidJavaObject>("createAdNative", activity);

            };
            // When called from the Unity thread this only queues the work, so ttAdManager and
            // ttAdNative are still null when Init returns.
            RunOnUIThread(runnable);
        }

        /// <summary>
        /// 在UI线程上执行方法
        /// </summary>
        /// <param name="runnable"></param>
        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            // Without an activity the runnable is dropped after logging and is not retried.
            if (activity == null)
            {
                Debug.LogError("Activity is NULL! Failed to run runnable.");
                return;
            }

            activity.Call("runOnUiThread", runnable);
        }

    }
}
