/*
 * Reward video ad. Load builds a slot once with reward settings and the device identifier as the
 * user id, then loads it on the Android UI thread. The loaded ad is shown right away with a
 * listener that turns the SDK's reward, skip, error and close callbacks into a single result. A
 * fresh listener is made for each show, so its _reported flag applies only to that show.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public class KXRewardVideoAd : KXBaseAd
    {
        public KXRewardVideoAd(KXAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void Load()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                if (_ttAdSlot == null)
                {
                    AndroidJavaObject adSlotBuilderClass =
                        new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");

                    adSlotBuilderClass.Call<AndroidJavaObject>("setCodeId", _adId);
                    adSlotBuilderClass.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    adSlotBuilderClass.Call<AndroidJavaObject>("setImageAcceptedSize", 1080, 1920);
                    // The reward name is a fixed string and the amount is 1; both are passed to
                    // the SDK unchanged.
                    adSlotBuilderClass.Call<AndroidJavaObject>("setRewardName", "复活机会");
                    adSlotBuilderClass.Call<AndroidJavaObject>("setRewardAmount", 1);
                    // SystemInfo.deviceUniqueIdentifier is the user id, so every load on the same
                    // device sends the same value.
                    adSlotBuilderClass.Call<AndroidJavaObject>("setUserID", SystemInfo.deviceUniqueIdentifier);
                    adSlotBuilderClass.Call<AndroidJavaObject>("setMediaExtra", "media_extra");
                    adSlotBuilderClass.Call<AndroidJavaObject>("setOrientation", 1);

                    _ttAdSlot = adSlotBuilderClass.Call<AndroidJavaObject>("build");
                }

                // Each load gets its own listener bound to this ad.
                _androidNative.ttAdNative.Call("loadRewardVideoAd", _ttAdSlot, new AdLoadListener(this));
            });

            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNative()
        {
            // Creating a new listener here resets _reported for this show.
            _ttAdObject.Call("setRewardAdInteractionListener", new UserInteractionListener(this));
            _ttAdObject.Call("showRewardVideoAd", _androidNative.activity);
        }

        private class AdLoadListener : AndroidJavaProxy
        {
            private KXRewardVideoAd _rewardVideoAd;

            public AdLoadListener(KXRewardVideoAd rewardVideoAd) : base(
                "com.bytedance.sdk.openadsdk.TTAdNative$RewardVideoAdListener")
            {
                _rewardVideoAd = rewardVideoAd;
            }

            // void onError(int code, String message);
            void onError(int code, string message)
            {
                // The error is stored on the ad, and the ad then ends as Failed through
                // UnityThreadRunner.
                HandleNativeError(_rewardVideoAd, code, message);
            }

            // void onRewardVideoAdLoad(TTRewardVideoAd ad);
            void onRewardVideoAdLoad(AndroidJavaObject ttRewardVideoAd)
            {
                // The loaded ad is shown straight away from within this callback.
                HandleNativeAdOnLoad(_rewardVideoAd, ttRewardVideoAd);
            }

            // void onRewardVideoCached();
            void onRewardVideoCached()
            {
                // Caching is only logged; showing already began in the load callback.
                Debug.Log("onRewardVideoCached... ");
            }
        }

        /// <summary>
        /// Finished comes only from a verified reward; a refused reward or a video error reports
        /// Failed, and a close with nothing reported yet reports Skipped, so each show reports once.
        /// </summary>
        private class UserInteractionListener : AndroidJavaProxy
        {
            private KXRewardVideoAd _rewardVideoAd;
            /// <summary>
            /// Set by each callback that reports, so onAdClose can tell whether this show has
            /// already ended.
            /// </summary>
            private bool _reported;

            public UserInteractionListener(KXRewardVideoAd rewardVideoAd) : base(
                "com.bytedance.sdk.openadsdk.TTRewardVideoAd$RewardAdInteractionListener")
            {
                _rewardVideoAd = rewardVideoAd;
            }

            // void onAdShow();
            private void onAdShow()
            {
            }

            // void onAdVideoBarClick();
            private void onAdVideoBarClick()
            {
            }

            // void onAdClose();
            private void onAdClose()
            {
                // Example: after onSkippedVideo has reported Skipped, the close adds nothing. A
                // close with no earlier report sends Skipped here.
                if (!_reported)
                    HandleNativeResult(_rewardVideoAd, AdResult.Skipped);
            }

            // void onVideoComplete();
            private void onVideoComplete()
            {
            }

            // void onVideoError();
            private void onVideoError()
            {
                // Marked before reporting, so a later close does not add a second result.
                _reported = true;
                HandleNativeResult(_rewardVideoAd, AdResult.Failed);
            }

            // void onRewardVerify(boolean rewardVerify, int rewardAmount, String rewardName);
            private void onRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
            {
                // Only a verified reward counts as Finished; the amount and name are ignored.
                _reported = true;
                HandleNativeResult(_rewardVideoAd, rewardVerify ? AdResult.Finished : AdResult.Failed);
            }

            // void onSkippedVideo();
            private void onSkippedVideo()
            {
                _reported = true;
                HandleNativeResult(_rewardVideoAd, AdResult.Skipped);
            }
        }
    }
}
