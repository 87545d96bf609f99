/*
 * Applies a press-back-twice-to-quit rule: the first Escape press (the Android back key) shows a
 * short native toast and opens a two-second window, and a second press inside that window quits. A
 * coroutine on the host MonoBehaviour closes the window, so the host must stay active for the flag
 * to reset. With needsConfirmToast set to false, a single press quits at once.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Fancy.Android.ThirdParty
{
    public class QuitAppDefault : IQuitApp
    {
        private MonoBehaviour _monoScript;

        public bool needsConfirmToast = true;
        /// <summary>
        /// True from the first press until the coroutine clears it two seconds later; while it is
        /// true, the next press quits.
        /// </summary>
        bool confirmToastVisible = false;

        public QuitAppDefault(MonoBehaviour monoBehaviour)
        {
            _monoScript = monoBehaviour;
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
            if (needsConfirmToast)
            {
                if (confirmToastVisible)
                {
                    ExitApplication();
                }
                else
                {
                    confirmToastVisible = true;
                    ShowAndroidConfirmToast();
                    // Without this coroutine the flag would stay true, and any later press,
                    // however late, would quit at once.
                    _monoScript.StartCoroutine(WaitForAndroidToastDisappear());
                }
            }
            else
            {
                ExitApplication();
            }
        }

        private void ExitApplication()
        {
            Application.Quit();
        }

        private void ShowAndroidConfirmToast()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");//获取上下文
            AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
            String text = "再按一次退出" + Application.productName;
            // The Unity thread has no looper, so the toast is made and shown on the UI thread.
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject toastObject = toast.CallStatic<AndroidJavaObject>("makeText", context, text, toast.GetStatic<int>("LENGTH_SHORT"));
                toastObject.Call("show");
            }));
        }

        IEnumerator WaitForAndroidToastDisappear()
        {
            yield return new WaitForSeconds(2.0f);
            confirmToastVisible = false;
        }
    }
}
