/*
 * Plays a Vivo reward video with the same com.shenqi SQVideo and listener interface as the MeiZu
 * reward video. On the UI thread, Load creates the SQVideo once and plays it if ready, or else
 * calls fetcgedVideo. onVideoAdReady passes null to HandleNativeAdOnLoad, and ShowNative plays on
 * the UI thread. Completion reports Finished, a load failure -1 and a playback failure -2.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public class VivoRewardVideoAd : VivoBaseAd
    {

        /// <summary>
        /// Created on the first Load and reused for later calls.
        /// </summary>
        private AndroidJavaObject _sqVideo;


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="androidNative"></param>
        /// <param name="adId"></param>
        public VivoRewardVideoAd(VivoAndroidNative androidNative, string adId) : base(androidNative, adId)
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
                // A video that is already ready plays now; otherwise playback waits for
                // onVideoAdReady.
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
        /// As for the interstitial, the play call is posted to the UI thread.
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
            VivoRewardVideoAd _rewardVideoAd;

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
            public VideoListener(VivoRewardVideoAd rewardVideoAd) : base("com.shenqi.sdk.listener.VideoListener")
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

                // -1 marks a load failure in the error code.
                HandleNativeError(_rewardVideoAd, -1, message);
            }

            private void onVideoAdPlayFailed(string message)
            {
                Debug.Log("onVideoAdPlayFailed...");
                // -2 keeps a playback failure apart from a load failure (-1); both go through
                // HandleNativeError.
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
