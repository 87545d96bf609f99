/*
 * Back-key handler that needs two presses within two seconds to quit. The first press shows a
 * toast and starts a coroutine on the bound MonoBehaviour that clears the visible flag after the
 * delay. A second press while the flag is set calls Application.Quit. Setting needsConfirmToast to
 * false makes a single press quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fancy.Android.ThirdParty
{
    public class AndroidExitDefault : IAndroidExit
    {
        MonoBehaviour _boundScript;
        bool confirmToastVisible;

        public bool needsConfirmToast = true;

        public AndroidExitDefault(MonoBehaviour monoBehaviour)
        {
            _boundScript = monoBehaviour;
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
            if (needsConfirmToast)
            {
                if (confirmToastVisible)
                {
                    ExitApplication();
                }
                else
                {
                    // Set before the toast and coroutine so a press inside the window counts as
                    // confirmation; a press after the flag clears starts the cycle again.
                    confirmToastVisible = true;
                    ShowAndroidConfirmToast();
                    _boundScript.StartCoroutine(WaitForAndroidToastDisappear());
                }
            }
            else
            {
                ExitApplication();
            }
        }

        void ExitApplication()
        {
            Application.Quit();
        }

        void ShowAndroidConfirmToast()
        {
            // 获取UnityPlayer的实例
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            // 获取当前活动的Activity
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            // 然后调用getApplicationContext()获取应用上下文
            AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");

            // 准备Toast对象
            AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
            string message = "再按一次退出" + Application.productName;

            // 显示Toast: the Unity thread has no looper, so it is made and shown on the UI thread.
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                toast.CallStatic<AndroidJavaObject>("makeText", context, message, toast.GetStatic<int>("LENGTH_SHORT")).Call("show");
            }));
        }

        /// <summary>
        /// The flag clears after a fixed two-second wait, not when the short toast actually closes,
        /// and the coroutine ends early if the bound MonoBehaviour is destroyed.
        /// </summary>
        IEnumerator WaitForAndroidToastDisappear()
        {
            // 等待2s
            yield return new WaitForSeconds(2.0f);
            confirmToastVisible = false;
        }
    }
}
