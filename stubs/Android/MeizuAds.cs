// Stands in for the Meizu ad SDK (com.shenqi.sqsdk: SQInit, SQBanner, SQInterstitial, SQVideo,
// SQFullScreen). Ads are a service not rebuilt here: each ad "loads" at once and "plays" to its end
// at once, calling the listener methods in the order the SDK does.
using UnityEngine;

namespace AndroidStandIns
{
    static class SQInit
    {
        public static void setDebugModel(bool debug)
        {
        }

        public static void Init(Activity activity, string appId, AndroidJavaProxy listener) =>
            listener.Invoke("onInit", string.IsNullOrEmpty(appId) ? -1 : 0, string.IsNullOrEmpty(appId) ? "no app id" : "init success");
    }

    class SQBanner : View
    {
        public SQBanner(Activity activity, string adId, ViewGroup container, AndroidJavaProxy listener)
        {
            container.addView(this, null);
            if (IsShown())
                Debug.Log("[Ads] show Banner");
            listener.Invoke("onAdShow");
        }
    }

    class SQInterstitial
    {
        readonly AndroidJavaProxy _listener;
        bool _ready;

        public SQInterstitial(Activity activity, string adId, string posId, AndroidJavaProxy listener)
        {
            _listener = listener;
        }

        public bool isInterstitialAdReady() => _ready;

        public void loadInterstitialAd()
        {
            _ready = true;
            _listener.Invoke("onInterstitialAdReady");
        }

        public void showInterstitialAd(Activity activity)
        {
            _ready = false;
            Debug.Log("[Ads] show Interaction");
            _listener.Invoke("onInterstitialAdShow");
            _listener.Invoke("onInterstitialAdClose");
        }
    }

    class SQVideo
    {
        readonly AndroidJavaProxy _listener;
        bool _ready;

        public SQVideo(Activity activity, string adId, AndroidJavaProxy listener)
        {
            _listener = listener;
        }

        public bool isVideoReady() => _ready;

        public void fetcgedVideo()
        {
            _ready = true;
            _listener.Invoke("onVideoAdReady");
        }

        public void playVideoAd(Activity activity)
        {
            _ready = false;
            Debug.Log("[Ads] show RewardVideo");
            _listener.Invoke("onVideoAdPlayComplete");
            _listener.Invoke("onVideoAdClose");
        }
    }

    // Creating it requests the splash and shows it in the container.
    class SQFullScreen
    {
        public SQFullScreen(Activity activity, ViewGroup container, string adId, AndroidJavaProxy listener, long durationMs)
        {
            Debug.Log("[Ads] show Splash");
            listener.Invoke("onFullScreenAdShow");
            listener.Invoke("onFullScreenAdDismiss");
        }
    }
}
