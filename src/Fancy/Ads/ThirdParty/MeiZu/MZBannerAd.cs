/*
 * Shows a MeiZu banner at the bottom of the screen. Prepare calls Load, which runs once on the UI
 * thread. It adds a full-screen RelativeLayout over the activity content with a bottom FrameLayout
 * that wraps its content, then builds an SQBanner given that FrameLayout and a BannerListener.
 * Show and Hide toggle the RelativeLayout's visibility. Only the listener's error callback feeds a
 * result back, through HandleNativeError with code -1.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public class MZBannerAd : MZBaseAd
    {
        public const int BannerWidth = 1080;
        public const int BannerHeight = 169;
        public const int BannerSlideTime = 30000;

        /// <summary>
        /// _frameLayout is the once-only guard for Load; both layouts are assigned inside the same
        /// UI-thread runnable.
        /// </summary>
        AndroidJavaObject _frameLayout;
        AndroidJavaObject _relativeLayout;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="androidNative"></param>
        /// <param name="adId"></param>
        public MZBannerAd(MZAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        /// <summary>
        /// Overrides the empty base Prepare, so the banner starts loading without waiting for Show.
        /// </summary>
        public override void Prepare()
        {
            Load();
        }

        protected override void Load()
        {
            AndroidJavaRunnable runnable = () =>
            {

                if (_frameLayout == null)
                {
                    AndroidJavaObject activity = _androidNative.activity;
                    AndroidJavaObject resources = activity.Call<AndroidJavaObject>("getResources");
                    // Finds android.R.id.content by name so the layouts sit over Unity's view.
                    int contentResId = resources.Call<int>("getIdentifier", "content", "id", "android");
                    AndroidJavaObject content = activity.Call<AndroidJavaObject>("findViewById", contentResId);

                    _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
                    AndroidJavaObject layoutParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", AndroidConstants.MATCH_PARENT, AndroidConstants.MATCH_PARENT);
                    content.Call("addView", _relativeLayout, layoutParams);

                    _frameLayout = new AndroidJavaObject("android.widget.FrameLayout", activity);
                    // Full width, height wrapping its content and pinned to the bottom, so the
                    // frame's height follows whatever the SDK places in it.
                    AndroidJavaObject frameLayoutParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", AndroidConstants.MATCH_PARENT, AndroidConstants.WRAP_CONTENT);
                    frameLayoutParams.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);
                    _relativeLayout.Call("addView", _frameLayout, frameLayoutParams);

                    // The SQBanner fills _frameLayout; the Java object is not kept here, and only
                    // the listener ties its callbacks back to this ad.
                    new AndroidJavaObject("com.shenqi.sqsdk.SQBanner", _androidNative.activity, _adId, _frameLayout, new BannerListener(this));

                }
            };

            _androidNative.RunOnUIThread(runnable);
        }


        public override void Show(AdCompleteHandler onComplete)
        {
            // Overrides the base Show, which would call Load; here Show keeps the handler and only
            // makes the existing layout visible.
            _onComplete = onComplete;

            // Null until Load's runnable has run on the UI thread, so a Show straight after
            // Prepare may log instead of showing.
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
                Debug.Log(string.Format("Banner is not prepared."));
            }

        }

        public override void Hide()
        {
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable runnable = () =>
                {
                    _relativeLayout.Call("setVisibility", AndroidConstants.VIEW_GONE);
                };
                _androidNative.RunOnUIThread(runnable);
            }
        }

        protected override void ShowNative()
        {

        }

        private class BannerListener : AndroidJavaProxy
        {
            MZBannerAd _bannerAd;

            public BannerListener(MZBannerAd bannerAd) : base("com.shenqi.sdk.listener.BannerListener")
            {
                this._bannerAd = bannerAd;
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
                // The SDK gives only a message here, and -1 is stored as the error code.
                HandleNativeError(_bannerAd, -1, error);
            }
            public void onAdClose()
            {
                Debug.Log("BannerListener onAdClose");
            }

        }
    }
}
