/*
 * Base for MeiZu ads that connects SDK callbacks to AbstractAd. By default Show stores the
 * completion handler and calls the subclass Load. A ready callback goes through
 * HandleNativeAdOnLoad to OnAdLoaded, which keeps the Java ad object and calls ShowNative on the
 * callback's own thread. Results and errors go instead through UnityThreadRunner to HandleResult,
 * and errors first record _errorCode and _error.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public abstract class MZBaseAd : AbstractAd
    {
        protected MZAndroidNative _androidNative;

        protected AndroidJavaObject _adObject;

        /// <summary>
        /// Rejects a null native wrapper and a null or empty ad id with ArgumentNullException.
        /// </summary>
        public MZBaseAd(MZAndroidNative androidNative, string adId)
        {
            if (androidNative == null)
                throw new ArgumentNullException("androidNative");
            if (string.IsNullOrEmpty(adId))
                throw new ArgumentNullException("adId");

            _androidNative = androidNative;

            _adId = adId;

        }

        /// <summary>
        /// After Clear, any Load or ShowNative that touches _androidNative throws
        /// NullReferenceException, so it must be the last call on the ad.
        /// </summary>
        public void Clear()
        {
            _androidNative = null;
        }

        /// <summary>
        /// Empty by default, so loading starts in Show unless a subclass overrides Prepare.
        /// </summary>
        public override void Prepare()
        {

        }

        public override void Show(AdCompleteHandler onComplete)
        {
            _onComplete = onComplete;
            Load();
        }


        public override void Hide()
        {
            //do nothing
        }

        /// <summary>
        /// adObject may be null: the interstitial and reward video listeners pass null and keep
        /// their SDK object in their own fields.
        /// </summary>
        protected void OnAdLoaded(AndroidJavaObject adObject)
        {
            _adObject = adObject;

            ShowNative();
        }

        protected abstract void ShowNative();





        /// <summary>
        /// 处理广告结果回调
        /// </summary>
        /// <param name="baseAd"></param>
        /// <param name="result"></param>
        protected static void HandleNativeResult(MZBaseAd baseAd, AdResult result)
        {

            if (baseAd == null)
            {
                Debug.LogError(typeof(MZBaseAd) + " is null.");
                return;
            }

            UnityThreadRunner.RunOnUnityThread(() =>
            {
                if (baseAd != null)
                {
                    baseAd.HandleResult(result);
                }
            });

        }


        /// <summary>
        /// 处理错误回调
        /// </summary>
        /// <param name="baseAd"></param>
        /// <param name="errorCode"></param>
        /// <param name="message"></param>
        protected static void HandleNativeError(MZBaseAd baseAd, int errorCode, string message)
        {

            Debug.LogFormat("{0} error: {1}, {2}", baseAd, errorCode, message);
            if (baseAd == null)
            {
                Debug.LogError(typeof(MZBaseAd) + " is null.");
                return;
            }

            // Written on the callback thread before HandleResult(AdResult.Failed) is queued, so
            // the handler can read them when it runs.
            baseAd._errorCode = errorCode;
            baseAd._error = message;

            UnityThreadRunner.RunOnUnityThread(() =>
            {
                if (baseAd != null)
                {
                    baseAd.HandleResult(AdResult.Failed);
                }
            });
        }


        /// <summary>
        /// Unlike results and errors, this is not moved to the Unity thread, so ShowNative runs on
        /// the SDK callback thread and subclasses post their Java calls to the UI thread
        /// themselves.
        /// </summary>
        protected static void HandleNativeAdOnLoad(MZBaseAd baseAd, AndroidJavaObject adObject)
        {

            if (baseAd == null)
            {
                Debug.LogError(typeof(MZBaseAd) + " is null.");
                return;
            }

            baseAd.OnAdLoaded(adObject);
        }

    }
}
