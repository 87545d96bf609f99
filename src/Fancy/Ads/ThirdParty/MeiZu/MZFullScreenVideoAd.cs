using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    /// <summary>
    /// Meizu full-screen video. Loading happens once at creation, and playback follows the ready
    /// callback.
    /// </summary>
    public class MZFullScreenVideoAd : MZBaseAd
    {
        AndroidJavaObject _sqFeedVideo;


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="androidNative"></param>
        /// <param name="adId"></param>
        public MZFullScreenVideoAd(MZAndroidNative androidNative, string adId) : base(androidNative, adId)
        {

        }

        protected override void Load()
        {
            AndroidJavaRunnable runnable = () =>
            {
                if (_sqFeedVideo == null)
                {
                    // The class name is given without a package, and JNI resolves it exactly as
                    // written.
                    _sqFeedVideo = new AndroidJavaObject("SQFeedVideo", _androidNative.activity, _adId, new FeedVideoListener(this));
                    // Loading is requested only when the wrapper is first created. Later Load
                    // calls do nothing, so a played ad is not refetched here.
                    _sqFeedVideo.Call("loadAD");
                }

            };

            _androidNative.RunOnUIThread(runnable);
        }





        /// <summary>
        /// Runs on the SDK callback thread, since the base class does not hop threads.
        /// </summary>
        protected override void ShowNative()
        {
            _sqFeedVideo.Call("playVideoAd");
        }

        private class FeedVideoListener : AndroidJavaProxy
        {
            MZFullScreenVideoAd _fullScreenVideoAd;


            ///<summary>
            ///
            ///     // 广告加载成功，可播出广告回调
            ///void adLoadIsReady(RewardVideoAd ad);
            ///// 广告加载失败回调
            ///void adError(String code);
            ///// 广告展示回调
            ///void adShow();
            ///// 广告点击回调
            ///void adClick();
            ///// 广告创意点击回调
            ///void adCreativeClick();
            ///</summary>

            public FeedVideoListener(MZFullScreenVideoAd fullScreenVideoAd) : base("com.shenqi.sdk.listener.FeedVideoListener")
            {
                _fullScreenVideoAd = fullScreenVideoAd;
            }

            /// <summary>
            /// The Java signature passes the loaded ad, but this proxy method takes no argument and
            /// ignores it.
            /// </summary>
            private void adLoadIsReady()
            {
                HandleNativeAdOnLoad(_fullScreenVideoAd, null);
            }

            private void adError(string message)
            {
                HandleNativeError(_fullScreenVideoAd, -1, message);
            }

            private void adShow()
            {

            }

            private void adClick()
            {

            }

            private void adCreativeClick()
            {

            }
        }
    }
}
