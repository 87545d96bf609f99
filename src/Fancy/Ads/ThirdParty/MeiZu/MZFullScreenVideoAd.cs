using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    /// <summary>
    /// Meizu full-screen video. The SDK wrapper is created once and each Show loads a video;
    /// playback follows the ready callback.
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
                    // JNI resolves the class name exactly as written, so it carries its package.
                    _sqFeedVideo = new AndroidJavaObject("com.shenqi.sqsdk.SQFeedVideo", _androidNative.activity, _adId, new FeedVideoListener(this));
                }
                // Every Load asks for a new video, since a played one is used up.
                _sqFeedVideo.Call("loadAD");

            };

            _androidNative.RunOnUIThread(runnable);
        }





        /// <summary>
        /// Reached from the ready callback on an SDK thread, so the play call is posted to the UI
        /// thread.
        /// </summary>
        protected override void ShowNative()
        {
            AndroidJavaRunnable runnable = () =>
            {
                _sqFeedVideo.Call("playVideoAd");
            };

            _androidNative.RunOnUIThread(runnable);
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
            /// The Java signature passes the loaded ad, so the proxy method takes it too.
            /// </summary>
            private void adLoadIsReady(AndroidJavaObject ad)
            {
                HandleNativeAdOnLoad(_fullScreenVideoAd, ad);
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
