/*
 * Shows a MeiZu full-screen splash through SQFullScreen. Base Show stores the handler and runs
 * Load. The first time, Load adds a full-screen RelativeLayout over the activity content, puts a
 * full-size FrameLayout in it and creates SQFullScreen with that frame, the ad id, a
 * FullScreenListener and SplashDuration. ShowNative is empty because there is no ready callback
 * here. Dismissal reports Finished and failure reports -1, while Hide hides the overlay on the UI
 * thread.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public class MZSplashAd : MZBaseAd
    {
        /// <summary>
        /// Passed as a long so JNI matches a long parameter in the SQFullScreen constructor; an int
        /// would produce a different signature.
        /// </summary>
        public const long SplashDuration = 5000L;
        /// <summary>
        /// The Load guard: once set, later Load calls do nothing, so the splash is set up once per
        /// instance.
        /// </summary>
        AndroidJavaObject SQFullScreen;
        AndroidJavaObject _relativeLayout;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="androidNative"></param>
        /// <param name="adId"></param>
        public MZSplashAd(MZAndroidNative androidNative, string adId) : base(androidNative, adId)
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

                    //下面这个主要是用来挂在广告的
                    AndroidJavaObject frameLayout = new AndroidJavaObject("android.widget.FrameLayout", _androidNative.activity);
                    // The frame fills the RelativeLayout, so the SDK draws over the whole content
                    // area.
                    AndroidJavaObject frameLayoutParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", AndroidConstants.MATCH_PARENT, AndroidConstants.MATCH_PARENT);

                    _relativeLayout.Call("addView", frameLayout, frameLayoutParams);

                    // Argument order differs from SQBanner: the container comes before the ad id,
                    // and the duration comes last.
                    SQFullScreen = new AndroidJavaObject("com.shenqi.sqsdk.SQFullScreen", _androidNative.activity, frameLayout, _adId, new FullScreenListener(this), SplashDuration);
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
                // Checked inside the runnable, on the UI thread where Load assigns it, so a Hide
                // before Load's runnable has run does nothing.
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", AndroidConstants.VIEW_GONE);
                }
            };

            _androidNative.RunOnUIThread(runnable);
        }

        private class FullScreenListener : AndroidJavaProxy
        {
            MZSplashAd _splashAd;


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

            public FullScreenListener(MZSplashAd splashAd) : base("com.shenqi.sdk.listener.FullScreenListener")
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
                // Dismissal ends the splash with AdResult.Finished, delivered through the base
                // result handler.
                HandleNativeResult(_splashAd, AdResult.Finished);
            }
        }
    }
}
