/*
 * Banner that owns its native views. Prepare builds, on the UI thread, a full-screen
 * RelativeLayout added to the activity's content view, with a FrameLayout pinned to its bottom.
 * Show and Hide switch that layout between visible and gone. The layout is built only once, and
 * Show only logs if it does not exist yet.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public class VivoBannerAd : VivoBaseAd
    {
        /// <summary>
        /// JNI proxy for the SDK banner listener; errors go to HandleNativeError with code -1, so
        /// the banner reports Failed on the main thread, while show, click and close only log.
        /// </summary>
        private class BannerListener : AndroidJavaProxy
        {
            private VivoBannerAd _bannerAd;

            public BannerListener(VivoBannerAd bannerAd) : base("com.shenqi.sdk.listener.BannerListener")
            {
                _bannerAd = bannerAd;
            }

            public void onAdShow()
            {
                Debug.Log("BannerListener onAdShow");
            }

            public void onAdClick()
            {
                Debug.Log("BannerListener onAdClick");
            }

            public void onAdError(string error)
            {
                HandleNativeError(_bannerAd, -1, error);
            }

            public void onAdClose()
            {
                Debug.Log("BannerListener onAdClose");
            }
        }

        public const int BannerWidth = 1080;
        public const int BannerHeight = 169;
        public const int BannerSlideTime = 30000;

        private AndroidJavaObject _frameLayout;
        private AndroidJavaObject _relativeLayout;

        public VivoBannerAd(VivoAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        public override void Prepare()
        {
            Load();
        }

        protected override void Load()
        {
            AndroidJavaRunnable runnable = () =>
            {
                // Stops a second layout from being built when Load runs again.
                if (_frameLayout == null)
                {
                    AndroidJavaObject activity = _androidNative.activity;

                    // Looks up the id of android.R.id.content by name, the activity's root content
                    // frame, which the overlay fills completely.
                    var resid = activity.Call<AndroidJavaObject>("getResources").Call<int>("getIdentifier", "content", "id", "android");
                    AndroidJavaObject content = activity.Call<AndroidJavaObject>("findViewById", resid);
                    _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
                    AndroidJavaObject layoutParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams",
                        AndroidConstants.MATCH_PARENT, AndroidConstants.MATCH_PARENT);
                    content.Call("addView", _relativeLayout, layoutParams);

                    _frameLayout = new AndroidJavaObject("android.widget.FrameLayout", activity);
                    AndroidJavaObject relativeLayoutParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams",
                        AndroidConstants.MATCH_PARENT, AndroidConstants.WRAP_CONTENT);
                    // ALIGN_PARENT_BOTTOM keeps the full-width, content-height frame at the bottom
                    // of the screen.
                    relativeLayoutParams.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);
                    _relativeLayout.Call("addView", _frameLayout, relativeLayoutParams);
                }
            };

            _androidNative.RunOnUIThread(runnable);
        }

        public override void Show(AdCompleteHandler onComplete)
        {
            _onComplete = onComplete;

            // _relativeLayout is set inside the UI-thread runnable, so a Show right after Prepare
            // can still find it null and only log.
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable runnable = () =>
                {
                    _relativeLayout.Call("setVisibility", AndroidConstants.VIEW_VISIBLE);
                };

                _androidNative.RunOnUIThread(runnable);
            }
            else
            {
                Debug.Log("Banner is not prepared.");
            }
        }

        public override void Hide()
        {
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable runnable = () =>
                {
                    // GONE takes the overlay out of layout entirely, unlike INVISIBLE, which keeps
                    // its space.
                    _relativeLayout.Call("setVisibility", AndroidConstants.VIEW_GONE);
                };

                _androidNative.RunOnUIThread(runnable);
            }
        }

        protected override void ShowNative()
        {
        }
    }
}
