/*
 * Holds the current activity and starts a native SDK. Init stores the activity, then posts a
 * runnable to the Android UI thread that calls the SDK's static initSdk with the activity and the
 * app id. Ads post their UI work through RunOnUIThread, which only logs if Init has not stored an
 * activity.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public class VivoAndroidNative
    {
        public AndroidJavaObject activity { get; private set; }

        public AndroidJavaObject ttAdManager { get; private set; }
        public AndroidJavaObject ttAdNative { get; private set; }

        public void Init(string appId, string productName)
        {
            var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaRunnable runnable = () =>
            {
                var sdkClass = new AndroidJavaClass("com.vivo.unionsdk.open.VivoUnionSDK");
                sdkClass.CallStatic("initSdk", activity, appId, false);
            };

            RunOnUIThread(runnable);
        }

        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            if (activity == null)
            {
                Debug.LogError("Activity is NULL! Failed to run runnable.");
            }
            else
            {
                activity.Call("runOnUiThread", runnable);
            }
        }
    }
}
