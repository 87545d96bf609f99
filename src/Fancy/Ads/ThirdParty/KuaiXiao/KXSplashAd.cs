/*
 * Splash ad shown as an Android view. Load builds a slot once, sized by SplashWidth and
 * SplashHeight, and requests a splash with SplashDuration. ShowNative places the SDK's splash
 * view, centered, in a new RelativeLayout added to the activity's content view, and Hide later
 * removes that layout on the UI thread. Load errors and timeouts report Failed, a skip reports
 * Skipped and onAdTimeOver reports Finished; none of these callbacks call Hide.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public class KXSplashAd : KXBaseAd
    {
        /// <summary>
        /// Used as the accepted image size of the slot.
        /// </summary>
        public const int SplashWidth = 1080;
        public const int SplashHeight = 1920;
        /// <summary>
        /// Passed to loadSplashAd after the load listener.
        /// </summary>
        public const int SplashDuration = 2000;

        /// <summary>
        /// The layout added by ShowNative; Hide removes it and sets this back to null, and it is
        /// null before the first show.
        /// </summary>
        private AndroidJavaObject _relativeLayout;

        public KXSplashAd(KXAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }
        
        protected override void Load()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // Built once and cached, so later Shows reuse the same settings.
                if (_ttAdSlot == null)
                {
                    AndroidJavaObject adSlotBuilderClass =
                        new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");

                    adSlotBuilderClass.Call<AndroidJavaObject>("setCodeId", _adId);
                    adSlotBuilderClass.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    adSlotBuilderClass.Call<AndroidJavaObject>("setImageAcceptedSize", SplashWidth, SplashHeight);

                    _ttAdSlot = adSlotBuilderClass.Call<AndroidJavaObject>("build");
                }

                // Each load gets its own listener bound to this ad.
                _androidNative.ttAdNative.Call("loadSplashAd", _ttAdSlot, new AdLoadListener(this), SplashDuration);
            });
            
            _androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// Runs on the thread that delivered the load callback.
        /// </summary>
        protected override void ShowNative()
        {
            AndroidJavaObject activity = _androidNative.activity;
            AndroidJavaObject adView = _ttAdObject.Call<AndroidJavaObject>("getSplashView");
            // Looks up android.R.id.content by name through getIdentifier, giving the id of the
            // activity's root content view.
            int id = activity.Call<AndroidJavaObject>("getResources").Call<int>("getIdentifier", "content", "id", "android");
            AndroidJavaObject contentView = activity.Call<AndroidJavaObject>("findViewById", id);
            // A new layout is made on each show and fills the content view through MATCH_PARENT
            // FrameLayout params.
            _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
            var contentParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", AndroidConstants.MATCH_PARENT, AndroidConstants.MATCH_PARENT);
            
            contentView.Call("addView", _relativeLayout, contentParams);
            var splashParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", AndroidConstants.MATCH_PARENT, AndroidConstants.MATCH_PARENT);
            // Centers the splash view inside the full-size layout.
            splashParams.Call("addRule", AndroidConstants.CENTER_IN_PARENT);
            _relativeLayout.Call("addView", adView, splashParams);

            // Set after the view is in place; a new listener is made for each show.
            _ttAdObject.Call("setSplashInteractionListener", new UserInteractionListener(this));
        }

        /// <summary>
        /// Hides the overlay (8 is View.GONE) and takes it off the content view, so the layouts
        /// that each Show adds do not pile up.
        /// </summary>
        public override void Hide()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", AndroidConstants.VIEW_GONE);
                    // Removes the layout through getParent, so the call does not depend on which
                    // view holds it.
                    _relativeLayout.Call<AndroidJavaObject>("getParent").Call("removeView", _relativeLayout);
                    _relativeLayout = null;
                }
            });
            
            _androidNative.RunOnUIThread(runnable);
        }
        
        private class AdLoadListener : AndroidJavaProxy
        {
            private KXSplashAd _splashAd;

            public AdLoadListener(KXSplashAd splashAd) : base(
                "com.bytedance.sdk.openadsdk.TTAdNative$SplashAdListener")
            {
                _splashAd = splashAd;
            }
            
            // void onError(int code, String message);
            void onError(int code, string message)
            {
                HandleNativeError(_splashAd, code, message);
            }
            
            // void onTimeout();
            void onTimeout()
            {
                // A timeout is treated as an error with code -1, so it is logged and the ad ends
                // as Failed.
                HandleNativeError(_splashAd, -1, "Timeout.");
            }
            
            // void onSplashAdLoad(TTSplashAd ad);
            void onSplashAdLoad(AndroidJavaObject ttSplashAd)
            {
                HandleNativeAdOnLoad(_splashAd, ttSplashAd);
            }
        }
        
        private class UserInteractionListener : AndroidJavaProxy
        {
            private KXSplashAd _splashAd;
            
            public UserInteractionListener(KXSplashAd splashAd) : base(
                "com.bytedance.sdk.openadsdk.TTSplashAd$AdInteractionListener")
            {
                _splashAd = splashAd;
            }
            
            // void onAdClicked(View view, int type);
            public void onAdClicked(AndroidJavaObject view, int type)
            {
            }
            
            // void onAdShow(View view, int type);
            public void onAdShow(AndroidJavaObject view, int type)
            {
            }
            
            // void onAdSkip();
            public void onAdSkip()
            {
                HandleNativeResult(_splashAd, AdResult.Skipped);
            }
            
            // void onAdTimeOver();
            public void onAdTimeOver()
            {
                // Clicks and show events report nothing; only a skip or onAdTimeOver ends the
                // shown splash.
                HandleNativeResult(_splashAd, AdResult.Finished);
            }
        }
    }
}
