/*
 * Back-key handler that hands quitting to an SDK. On Escape it posts a runnable to the activity's
 * UI thread, which calls the SDK's static exit with the activity and a Java proxy callback; the
 * app quits only when the confirm callback fires.
 */
using UnityEngine;

namespace Fancy.Android.ThirdParty
{
    public class AndroidExitVivo : IAndroidExit
    {
        AndroidJavaObject _activity;

        public AndroidExitVivo(MonoBehaviour monoBehaviour)
        {
            _activity = AndroidUtil.GetCurrentActivity();
        }

        public void HandleUpdate()
        {
            // 监听手机返回键
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                TryToExit();
            }
        }

        void TryToExit()
        {
            AndroidJavaRunnable runnable = () =>
            {
                AndroidJavaClass clazz = new AndroidJavaClass("com.vivo.unionsdk.open.VivoUnionSDK");
                clazz.CallStatic("exit", _activity, new VivoExitCallback());
            };
            _activity.Call("runOnUiThread", runnable);
        }

        /// <summary>
        /// Java calls these methods by name, so their names must match the Java interface; cancel
        /// leaves the app running.
        /// </summary>
        class VivoExitCallback : AndroidJavaProxy
        {
            public VivoExitCallback() : base("com.vivo.unionsdk.open.VivoExitCallback") { }

            // 退出取消
            public void onExitCancel()
            {
            }

            // 退出确认
            public void onExitConfirm()
            {
                Application.Quit();
            }
        }
    }
}
