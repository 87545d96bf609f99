/*
 * Base class for native ads. The constructor rejects a null wrapper or an empty placement id, and
 * Show stores the handler and calls Load. A subclass's native load callback passes the loaded
 * object to HandleNativeAdOnLoad, which stores it and calls ShowNative on the main thread. The
 * static handlers send results and errors through UnityThreadRunner, so HandleResult and the
 * completion handler always run on Unity's thread.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public abstract class VivoBaseAd : AbstractAd
    {
        protected VivoAndroidNative _androidNative;
        protected AndroidJavaObject _adObject;
        protected abstract void ShowNative();

        public VivoBaseAd(VivoAndroidNative androidNative, string adId)
        {
            if (androidNative == null)
                throw new ArgumentNullException("androidNative");

            if (string.IsNullOrEmpty(adId))
                throw new ArgumentNullException("adId");

            _androidNative = androidNative;
            _adId = adId;
        }

        public void Clear()
        {
            // Clear must be the last call on the ad: any later call that uses the wrapper finds it
            // null.
            _androidNative = null;
        }

        public override void Prepare()
        {
            // Do nothing.
        }

        public override void Show(AdCompleteHandler onComplete)
        {
            _onComplete = onComplete;
            Load();
        }

        public override void Hide()
        {
            // Do nothing.
        }

        protected void OnAdLoaded(AndroidJavaObject adObject)
        {
            _adObject = adObject;
            ShowNative();
        }

        protected static void HandleNativeResult(VivoBaseAd baseAd, AdResult result)
        {
            if (baseAd == null)
            {
                Debug.LogError("VivoBaseAd is null.");
            }
            else
            {
                UnityThreadRunner.RunOnUnityThread(() =>
                {
                    baseAd.HandleResult(result);
                });
            }
        }

        protected static void HandleNativeError(VivoBaseAd baseAd, int errorCode, string message)
        {
            // Logged before the null check, so even a null ad produces a log line.
            Debug.LogFormat("{0} error: {1}, {2}", baseAd, errorCode, message);
            if (baseAd == null)
            {
                Debug.LogError("VivoBaseAd is null.");
            }
            else
            {
                // The error fields are written on the calling native thread before the result is
                // queued, so they are already set when the handler reads them.
                baseAd._errorCode = errorCode;
                baseAd._error = message;

                UnityThreadRunner.RunOnUnityThread(() =>
                {
                    baseAd.HandleResult(AdResult.Failed);
                });
            }
        }

        protected static void HandleNativeAdOnLoad(VivoBaseAd baseAd, AndroidJavaObject adObject)
        {
            if (baseAd == null)
            {
                Debug.LogError("VivoBaseAd is null.");
            }
            else
            {
                UnityThreadRunner.RunOnUnityThread(() =>
                {
                    baseAd.OnAdLoaded(adObject);
                });
            }
        }
    }
}
