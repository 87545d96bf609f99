/*
 * Plays a MeiZu reward video through SQVideo. Base Show stores the handler and runs Load, which on
 * the UI thread creates the SQVideo once. If a video is ready it plays now; otherwise fetcgedVideo
 * is called. onVideoAdReady then leads through HandleNativeAdOnLoad to ShowNative, which plays on
 * the UI thread. Playback completion reports Finished, a load failure -1 and a playback failure
 * -2, each through the base handlers.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public class MZRewardVideoAd : MZBaseAd
    {

        /// <summary>
        /// Created on the first Load and reused for later Show calls.
        /// </summary>
        private AndroidJavaObject _sqVideo;


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="androidNative"></param>
        /// <param name="adId"></param>
        public MZRewardVideoAd(MZAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void Load()
        {

            AndroidJavaRunnable runnable = () =>
            {

                if (_sqVideo == null)
                {
                    _sqVideo = new AndroidJavaObject("com.shenqi.sqsdk.SQVideo", _androidNative.activity, _adId, new VideoListener(this));
                }
                // A video that is already ready plays now, without waiting for onVideoAdReady.
                if (_sqVideo.Call<bool>("isVideoReady"))
                {
                    _sqVideo.Call("playVideoAd", _androidNative.activity);
                }
                else
                {
                    _sqVideo.Call("fetcgedVideo");
                }

            };

            _androidNative.RunOnUIThread(runnable);
        }


        /// <summary>
        /// Reached from the ready callback on an SDK thread, so, as for the interstitial, the play
        /// call is posted to the UI thread.
        /// </summary>
        protected override void ShowNative()
        {
            AndroidJavaRunnable runnable = () =>
            {
                _sqVideo.Call("playVideoAd", _androidNative.activity);
            };

            _androidNative.RunOnUIThread(runnable);
        }


        private class VideoListener : AndroidJavaProxy
        {
            MZRewardVideoAd _rewardVideoAd;

            ///<summary>
            ///public interface VideoListener {
            /// 
            ///  //视频广告加载完成，根据业务回调再显示视频广告
            ///  void onVideoAdReady();
            ///  //广告加载失败回调
            ///   void onVideoAdFailed(String code);
            ///  //广告播出失败回调   注意注意注意！！！注意！！！！注意！！！
            ///  //注意：播出失败奖励监听回调方法需要发放奖励
            ///   void onVideoAdPlayFailed(String code);
            ///  //广告播放完成回调
            ///   void onVideoAdPlayComplete();
            ///   //视频广告关闭回调
            ///   void onVideoAdClose();
            ///}
            /// </summary>
            /// <param name="rewardVideoAd"></param>
            public VideoListener(MZRewardVideoAd rewardVideoAd) : base("com.shenqi.sdk.listener.VideoListener")
            {
                _rewardVideoAd = rewardVideoAd;
            }

            private void onVideoAdReady()
            {
                Debug.Log("onVideoAdReady...");
                // null is passed because ShowNative plays through _sqVideo.
                HandleNativeAdOnLoad(_rewardVideoAd, null);
            }

            private void onVideoAdFailed(string message)
            {
                Debug.Log("onVideoAdFailed...");

                // -1 marks a load failure in the stored _errorCode.
                HandleNativeError(_rewardVideoAd, -1, message);
            }

            private void onVideoAdPlayFailed(string message)
            {
                Debug.Log("onVideoAdPlayFailed...");
                // -2 keeps a playback failure apart from a load failure (-1) in _errorCode; both
                // still end as AdResult.Failed.
                HandleNativeError(_rewardVideoAd, -2, message);
            }

            private void onVideoAdPlayComplete()
            {
                Debug.Log("onVideoAdPlayComplete...");
                // This is the only path to AdResult.Finished for this ad.
                HandleNativeResult(_rewardVideoAd, AdResult.Finished);
            }

            private void onVideoAdClose()
            {

            }
        }


    }
}
