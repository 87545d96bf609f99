/*
 * Common base for Android ads that drive the Java ad SDK through Unity's JNI bridge. Show stores
 * the completion handler and calls the subclass's Load, which builds or reuses an ad slot and
 * starts a native load. The load listener then calls HandleNativeAdOnLoad, which stores the loaded
 * Java ad and calls the subclass's ShowNative. Interaction listeners end the ad through
 * HandleNativeResult or HandleNativeError, which pass the HandleResult call to UnityThreadRunner
 * instead of running it on the callback's thread. The wrapper, the slot and the loaded ad object
 * are shared across these steps in that order.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public abstract class KXBaseAd : AbstractAd
    {
        protected KXAndroidNative _androidNative;
        protected AndroidJavaObject _ttAdSlot;
        protected AndroidJavaObject _ttAdObject;

        /// <summary>
        /// Both arguments are required, and an empty id also throws ArgumentNullException, so
        /// IsAvailable is true once construction succeeds.
        /// </summary>
        public KXBaseAd(KXAndroidNative androidNative, string adId) : base()
        {
            if (androidNative == null)
            {
                throw new ArgumentNullException(nameof(androidNative));
            }

            if (string.IsNullOrEmpty(adId))
            {
                throw new ArgumentNullException(nameof(adId));
            }
            
            _androidNative = androidNative;
            _adId = adId;
        }

        /// <summary>
        /// Drops the references to the native wrapper and the cached slot.
        /// </summary>
        public void Clear()
        {
            _androidNative = null;
            _ttAdSlot = null;
        }

        /// <summary>
        /// Nothing is preloaded here; in this code loading starts only when Show is called.
        /// </summary>
        public override void Prepare()
        {
        }

        /// <summary>
        /// The handler is stored before loading because the native callbacks that end the ad reach
        /// it through HandleResult.
        /// </summary>
        public override void Show(AdCompleteHandler onComplete)
        {
            _onComplete = onComplete;
            Load();
        }

        public override void Hide()
        {
        }

        protected abstract void ShowNative();

        /// <summary>
        /// Called from the load listener; the stored object is the one each subclass's ShowNative
        /// calls into.
        /// </summary>
        protected void OnAdLoaded(AndroidJavaObject ttAdObject)
        {
            _ttAdObject = ttAdObject;
            ShowNative();
        }

        /// <summary>
        /// Called from Java listener callbacks; HandleResult is passed to
        /// UnityThreadRunner.RunOnUnityThread instead of being called on the callback's thread.
        /// </summary>
        protected static void HandleNativeResult(KXBaseAd baseAd, AdResult result)
        {
            if (baseAd == null)
            {
                Debug.LogError($"{typeof(KXBaseAd)} is null.");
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
        /// The code and message are stored on the ad before the deferred call, so HandleResult can
        /// log them after the handler has seen Failed.
        /// </summary>
        protected static void HandleNativeError(KXBaseAd baseAd, int errorCode, string message)
        {
            // Logged before the null check, so even a null ad leaves a record of the error.
            Debug.LogFormat("{0} error: {1}, {2}", baseAd, errorCode, message);
            
            if (baseAd == null)
            {
                Debug.LogError($"{typeof(KXBaseAd)} is null.");
                return;
            }

            // Written on the callback's thread; the deferred HandleResult reads them later.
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
        /// Unlike the result paths, this calls OnAdLoaded directly, so ShowNative runs on the
        /// thread that delivered the load callback.
        /// </summary>
        protected static void HandleNativeAdOnLoad(KXBaseAd baseAd, AndroidJavaObject ttAdObject)
        {
            if (baseAd == null)
            {
                Debug.LogError($"{typeof(KXBaseAd)} is null.");
                return;
            }

            baseAd.OnAdLoaded(ttAdObject);
        }
        
        /// <summary>
        /// Proxy for the SDK's download listener that only logs each download stage. Java calls
        /// reach its private methods by name, so their names and parameter lists must match the
        /// Java signatures in the comments.
        /// </summary>
        protected class TTAppDownloadListener : AndroidJavaProxy
        {
            public TTAppDownloadListener() : base("com.bytedance.sdk.openadsdk.TTAppDownloadListener")
            {
            }

            // void onIdle();
            private void onIdle()
            {
                Debug.Log("App download idle. Ready to start.");
            }

            // void onDownloadActive(long totalBytes, long currBytes, String fileName, String appName);
            private void onDownloadActive(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("App download active: " + fileName);
            }

            // void onDownloadPaused(long totalBytes, long currBytes, String fileName, String appName);
            private void onDownloadPaused(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("App download paused: " + fileName);
            }

            // void onDownloadFailed(long totalBytes, long currBytes, String fileName, String appName);
            private void onDownloadFailed(long totalBytes, long currBytes, string fileName, string appName)
            {
                Debug.Log("App download failed: " + fileName);
            }

            // void onDownloadFinished(long totalBytes, String fileName, String appName);
            private void onDownloadFinished(long totalBytes, string fileName, string appName)
            {
                Debug.Log("App download finished: " + fileName);
            }

            // void onInstalled(String fileName, String appName);
            private void onInstalled(string fileName, string appName)
            {
                Debug.Log("App installed: " + fileName + "; app name: " + appName);
            }
        }
    }
}
