/*
 * Handles the back key with a native SDK's exit dialog instead of a toast. On Escape it posts a
 * runnable to the Android UI thread, and that runnable calls the SDK's static exit with the
 * activity captured in the constructor and a JNI proxy callback. Only the confirm callback quits;
 * cancel does nothing.
 */
using UnityEngine;

namespace Fancy.Android.ThirdParty
{
    public class QuitAppVivo : IQuitApp
    {
        private class VivoExitCallback : AndroidJavaProxy
        {
            public VivoExitCallback() : base("com.vivo.unionsdk.open.VivoExitCallback") { }
            public void onExitCancel() { }
            public void onExitConfirm() { Application.Quit(); }
        }

        private AndroidJavaObject _activity = null;

        public QuitAppVivo()
        {
            _activity = AndroidUtil.GetCurrentActivity();
        }

        public void HandleMonoUpdate()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                TryToExit();
            }
        }

        private void TryToExit()
        {
            AndroidJavaRunnable runnable = () =>
            {
                var sdkClass = new AndroidJavaClass("com.vivo.unionsdk.open.VivoUnionSDK");
                sdkClass.CallStatic("exit", _activity, new VivoExitCallback());
            };

            _activity.Call("runOnUiThread", runnable);
        }
    }
}
