/*
 * Shows a MeiZu interstitial through SQInterstitial. With the base Show, a call stores the handler
 * and runs Load. Load creates the SQInterstitial once on the UI thread, then shows it at once if
 * ready or asks it to load. When loading finishes, onInterstitialAdReady goes through
 * HandleNativeAdOnLoad to ShowNative, which shows it on the UI thread. A failure is reported with
 * code -1.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public class MZInteractionAd : MZBaseAd
    {

        /// <summary>
        /// Created on the first Load and reused, so its ready state carries across Show calls.
        /// </summary>
        AndroidJavaObject sqInterstitial;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="androidNative"></param>
        /// <param name="adId"></param>
        public MZInteractionAd(MZAndroidNative androidNative, string adId) : base(androidNative, adId)
        {

        }

        protected override void Load()
        {

            AndroidJavaRunnable runnable = () =>
            {
                if (sqInterstitial == null)
                {
                    sqInterstitial = new AndroidJavaObject("com.shenqi.sqsdk.SQInterstitial", _androidNative.activity, _adId, _adId, new InterstitialListener(this));
                }

                // A ready ad is shown right away without a callback; otherwise loadInterstitialAd
                // starts a load and the ready callback shows it later.
                if (sqInterstitial.Call<bool>("isInterstitialAdReady"))
                {
                    sqInterstitial.Call("showInterstitialAd", _androidNative.activity);
                }
                else
                {
                    sqInterstitial.Call("loadInterstitialAd");
                }
            };

            _androidNative.RunOnUIThread(runnable);

        }




        protected override void ShowNative()
        {
            AndroidJavaRunnable runnable = () =>
            {
                // Posted to the UI thread because ShowNative is reached from the SDK's ready
                // callback.
                sqInterstitial.Call("showInterstitialAd", _androidNative.activity);
            };

            _androidNative.RunOnUIThread(runnable);
        }

        private class InterstitialListener : AndroidJavaProxy
        {

            ///<summary>
            ///public interface InterstitialListener {
            ///         //显示回调
            ///        void onInterstitialAdShow();
            ///        //点击回调
            ///        void onInterstitialAdClick();
            ///        //失败回调
            ///        void onInterstitialAdFailed(String code);
            ///        //关闭回调：注意如果之前返回过失败回调，关闭回调不走；关闭回调有任何回调，SDK 释放资源
            ///        void onInterstitialAdClose();
            ///        //准备完成回调：当回调了此接口可以调用展示插屏
            ///        void onInterstitialAdReady();
            ///          }
            /// </summary>

            MZInteractionAd _interactionAd;

            public InterstitialListener(MZInteractionAd interactionAd) : base("com.shenqi.sdk.listener.InterstitialListener")
            {
                _interactionAd = interactionAd;
            }

            private void onInterstitialAdShow()
            {

            }

            private void onInterstitialAdClick()
            {

            }

            private void onInterstitialAdFailed(string message)
            {
                // Only failure yields a result from this listener; show, click and close callbacks
                // are ignored.
                HandleNativeError(_interactionAd, -1, message);
            }

            private void onInterstitialAdClose()
            {

            }

            private void onInterstitialAdReady()
            {
                // null is passed because ShowNative shows sqInterstitial itself and needs no ad
                // object.
                HandleNativeAdOnLoad(_interactionAd, null);
            }
        }


    }
}
