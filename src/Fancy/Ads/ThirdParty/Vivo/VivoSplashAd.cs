/*
 * Builds a Vivo full-screen splash area. Load adds a full-screen RelativeLayout over the activity
 * content with a full-size FrameLayout inside, and Hide sets it to GONE on the UI thread.
 * ShowNative is empty. The nested FullScreenListener maps the SDK's full-screen callbacks to
 * results: failure to error code -1 and dismissal to AdResult.Finished.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public class VivoSplashAd : VivoBaseAd
    {
        /// <summary>
        /// Declared as a long so that, passed to a Java constructor, JNI would match a long
        /// parameter and not an int.
        /// </summary>
        public const long SplashDuration = 5000L;
        /// <summary>
        /// Load builds the layouts only while this is null.
        /// </summary>
        AndroidJavaObject SQFullScreen;
        AndroidJavaObject _relativeLayout;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="androidNative"></param>
        /// <param name="adId"></param>
        public VivoSplashAd(VivoAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void Load()
        {
            AndroidJavaRunnable runnable = () =>
            {
                if (SQFullScreen == null)
                {
                    AndroidJavaObject resources = _androidNative.activity.Call<AndroidJavaObject>("getResources");
                    // Finds android.R.id.content by name so the overlay covers Unity's view.
                    int contentResId = resources.Call<int>("getIdentifier", "content", "id", "android");

                    AndroidJavaObject content = _androidNative.activity.Call<AndroidJavaObject>("findViewById", contentResId);

                    _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", _androidNative.activity);
                    AndroidJavaObject layoutParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", AndroidConstants.MATCH_PARENT, AndroidConstants.MATCH_PARENT);
                    content.Call("addView", _relativeLayout, layoutParams);

                    AndroidJavaObject frameLayout = new AndroidJavaObject("android.widget.FrameLayout", _androidNative.activity);
                    // The frame fills the RelativeLayout, so anything placed in it spans the whole
                    // content area.
                    AndroidJavaObject frameLayoutParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", AndroidConstants.MATCH_PARENT, AndroidConstants.MATCH_PARENT);

                    _relativeLayout.Call("addView", frameLayout, frameLayoutParams);
                }
            };

            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNative()
        {

        }

        public override void Hide()
        {
            AndroidJavaRunnable runnable = () =>
            {
                // Checked on the UI thread, where Load assigns it, so a Hide before Load's
                // runnable has run does nothing.
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", AndroidConstants.VIEW_GONE);
                }
            };

            _androidNative.RunOnUIThread(runnable);
        }

        private class FullScreenListener : AndroidJavaProxy
        {
            VivoSplashAd _splashAd;


            ///<summary>
            ///public interface FullScreenListener {
            ///     //全屏广告显示回调
            ///     void onFullScreenAdShow();
            ///     //全屏广告失败回调
            ///    void onFullScreenAdFailed(String code);
            ///    //全屏广告关闭回调
            ///    void onFullScreenAdDismiss();
            ///}
            ///</summary>

            public FullScreenListener(VivoSplashAd splashAd) : base("com.shenqi.sdk.listener.FullScreenListener")
            {
                _splashAd = splashAd;
            }

            private void onFullScreenAdShow()
            {

            }

            private void onFullScreenAdFailed(string message)
            {
                // The SDK gives only a message here, and -1 is stored as the error code.
                HandleNativeError(_splashAd, -1, message);
            }

            private void onFullScreenAdDismiss()
            {
                // Dismissal ends the splash with AdResult.Finished through HandleNativeResult.
                HandleNativeResult(_splashAd, AdResult.Finished);
            }
        }
    }
}
