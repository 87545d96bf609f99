/*
 * Loads an interaction ad through the same flow as the other ads. Load builds the slot once and
 * starts the SDK load on the Android UI thread, the load listener forwards either an error or the
 * loaded ad, and ShowNative attaches a listener and shows the ad on the activity. No path here
 * reports Skipped.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    /// <summary>
    /// Interaction ad with a 600x600 slot. After a successful load it is shown; its dismissal
    /// reports Finished, and a load failure reports Failed.
    /// </summary>
    public class KXInteractionAd : KXBaseAd
    {
        public KXInteractionAd(KXAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }
        
        protected override void Load()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // Built once and cached; unlike the video ads, no orientation is set on this slot.
                if (_ttAdSlot == null)
                {
                    AndroidJavaObject adSlotBuilderClass =
                        new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");

                    adSlotBuilderClass.Call<AndroidJavaObject>("setCodeId", _adId);
                    adSlotBuilderClass.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    adSlotBuilderClass.Call<AndroidJavaObject>("setImageAcceptedSize", 600, 600);
                    
                    _ttAdSlot = adSlotBuilderClass.Call<AndroidJavaObject>("build");
                }

                // Each load gets its own listener bound to this ad.
                _androidNative.ttAdNative.Call("loadInteractionAd", _ttAdSlot, new AdLoadListener(this));
            });
            
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNative()
        {
            // A new listener is attached for each show, before the show call.
            _ttAdObject.Call("setAdInteractionListener", new UserInteractionListener(this));
            _ttAdObject.Call("showInteractionAd", _androidNative.activity);
        }
        
        /// <summary>
        /// Its methods are matched to the Java interface by name, so they can stay private.
        /// </summary>
        private class AdLoadListener : AndroidJavaProxy
        {
            private KXInteractionAd _interactionAd;

            public AdLoadListener(KXInteractionAd interactionAd) : base(
                "com.bytedance.sdk.openadsdk.TTAdNative$InteractionAdListener")
            {
                _interactionAd = interactionAd;
            }
            
            // void onError(int code, String message);
            void onError(int code, string message)
            {
                // The error is stored on the ad, and the ad then ends as Failed through
                // UnityThreadRunner.
                HandleNativeError(_interactionAd, code, message);
            }

            // void onInteractionAdLoad(TTInteractionAd ad);
            void onInteractionAdLoad(AndroidJavaObject ttInteractionAd)
            {
                // The loaded ad is shown straight away from within this callback.
                HandleNativeAdOnLoad(_interactionAd, ttInteractionAd);
            }
        }
        
        /// <summary>
        /// Attached before the ad shows; the dismissal ends the ad.
        /// </summary>
        private class UserInteractionListener : AndroidJavaProxy
        {
            private KXInteractionAd _interactionAd;

            public UserInteractionListener(KXInteractionAd interactionAd) : base(
                "com.bytedance.sdk.openadsdk.TTInteractionAd$AdInteractionListener")
            {
                _interactionAd = interactionAd;
            }
            
            // void onAdClicked();
            void onAdClicked()
            {
            }
            
            // void onAdShow();
            void onAdShow()
            {
            }
            
            // void onAdDismiss();
            void onAdDismiss()
            {
                // Click and show callbacks report nothing, so this is the only way a shown
                // interaction ad reports a result.
                HandleNativeResult(_interactionAd, AdResult.Finished);
            }
        }
    }
}
