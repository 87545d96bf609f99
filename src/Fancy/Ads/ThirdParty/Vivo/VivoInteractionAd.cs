/*
 * Shows a Vivo interstitial with the same com.shenqi SQInterstitial and listener interface as the
 * MeiZu interstitial, through a VivoAndroidNative. On the UI thread, Load creates the
 * SQInterstitial once and shows it if ready, or else starts a load. onInterstitialAdReady passes
 * null to HandleNativeAdOnLoad, and ShowNative shows the interstitial on the UI thread. Failure
 * reports error code -1 through HandleNativeError, and the other callbacks do nothing.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public class VivoInteractionAd : VivoBaseAd
    {

        /// <summary>
        /// Created on the first Load and reused, so its ready state carries across calls.
        /// </summary>
        AndroidJavaObject sqInterstitial;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="androidNative"></param>
        /// <param name="adId"></param>
        public VivoInteractionAd(VivoAndroidNative androidNative, string adId) : base(androidNative, adId)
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

                // A ready ad is shown right away; otherwise loadInterstitialAd starts a load and
                // showing waits for the ready callback.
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
                // Posted through RunOnUIThread so the show call runs on the Android UI thread.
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

            VivoInteractionAd _interactionAd;

            public InterstitialListener(VivoInteractionAd interactionAd) : base("com.shenqi.sdk.listener.InterstitialListener")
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
                // Only failure yields a result from this listener, always with code -1.
                HandleNativeError(_interactionAd, -1, message);
            }

            private void onInterstitialAdClose()
            {

            }

            private void onInterstitialAdReady()
            {
                // null is passed because ShowNative shows sqInterstitial itself.
                HandleNativeAdOnLoad(_interactionAd, null);
            }
        }


    }
}
