/*
 * Full-screen video ad. Load builds a 1080 by 1920 slot once and asks the SDK to load it on the
 * Android UI thread. The load listener either fails the ad or passes the loaded object to
 * ShowNative, which attaches an interaction listener and shows the ad on the activity. Only video
 * completion (Finished) and a skip (Skipped) report a result; close, show and bar-click callbacks
 * report nothing.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public class KXFullScreenVideoAd : KXBaseAd
    {
        public KXFullScreenVideoAd(KXAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }
        
        protected override void Load()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // The slot is built once and cached in _ttAdSlot, so later Shows reuse the same
                // settings.
                if (_ttAdSlot == null)
                {
                    AndroidJavaObject adSlotBuilderClass =
                        new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");

                    // The values these setters return are not used; build is called afterwards on
                    // the same builder object.
                    adSlotBuilderClass.Call<AndroidJavaObject>("setCodeId", _adId);
                    adSlotBuilderClass.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    adSlotBuilderClass.Call<AndroidJavaObject>("setImageAcceptedSize", 1080, 1920);
                    adSlotBuilderClass.Call<AndroidJavaObject>("setOrientation", 1);
                    
                    _ttAdSlot = adSlotBuilderClass.Call<AndroidJavaObject>("build");
                }

                // A new load listener is made for each load and holds this ad, so its callbacks
                // reach the right instance.
                _androidNative.ttAdNative.Call("loadFullScreenVideoAd", _ttAdSlot, new AdLoadListener(this));
            });
            
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNative()
        {
            // A new listener is attached for each show, before the show call, so it receives that
            // show's callbacks.
            _ttAdObject.Call("setFullScreenVideoAdInteractionListener", new UserInteractionListener(this));
            _ttAdObject.Call("showFullScreenVideoAd", _androidNative.activity);
        }
        
        /// <summary>
        /// Its methods are matched to the Java interface by name, so they can stay private.
        /// </summary>
        private class AdLoadListener : AndroidJavaProxy
        {
            private KXFullScreenVideoAd _fullScreenVideoAd;

            public AdLoadListener(KXFullScreenVideoAd fullScreenVideoAd) : base(
                "com.bytedance.sdk.openadsdk.TTAdNative$FullScreenVideoAdListener")
            {
                _fullScreenVideoAd = fullScreenVideoAd;
            }
            
            // void onError(int code, String message);
            void onError(int code, string message)
            {
                HandleNativeError(_fullScreenVideoAd, code, message);
            }

            // void onFullScreenVideoAdLoad(TTFullScreenVideoAd ad);
            void onFullScreenVideoAdLoad(AndroidJavaObject ttFullScreenVideoAd)
            {
                HandleNativeAdOnLoad(_fullScreenVideoAd, ttFullScreenVideoAd);
            }
            
            // void onFullScreenVideoCached();
            void onFullScreenVideoCached()
            {
                // Caching is only logged; showing already began in the load callback without
                // waiting for this.
                Debug.Log("onFullScreenVideoCached");
            }
        }
        
        private class UserInteractionListener : AndroidJavaProxy
        {
            private KXFullScreenVideoAd _fullScreenVideoAd;

            public UserInteractionListener(KXFullScreenVideoAd fullScreenVideoAd) : base(
                "com.bytedance.sdk.openadsdk.TTFullScreenVideoAd$FullScreenVideoAdInteractionListener")
            {
                _fullScreenVideoAd = fullScreenVideoAd;
            }

            // void onAdShow();
            public void onAdShow()
            {
            }
            
            // void onAdVideoBarClick();
            public void onAdVideoBarClick()
            {
            }
            
            // void onAdClose();
            public void onAdClose()
            {
            }
            
            // void onVideoComplete();
            public void onVideoComplete()
            {
                // Completion is one of only two callbacks here that end the ad.
                HandleNativeResult(_fullScreenVideoAd, AdResult.Finished);
            }
            
            // void onSkippedVideo();
            public void onSkippedVideo()
            {
                HandleNativeResult(_fullScreenVideoAd, AdResult.Skipped);
            }
        }
    }
}
