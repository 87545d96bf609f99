/*
 * Shows a bottom banner from the SDK that KXAndroidNative starts. Prepare calls Load, which on the
 * UI thread builds the AdSlot once and requests a banner from ttAdNative with an AdLoadListener.
 * The load callback hands the TTBannerAd to OnBannerLoaded. That method sets the slide interval
 * and a dislike callback, and on first use attaches the banner view in a full-screen
 * RelativeLayout over the activity content. Show and Hide only switch that layout's visibility,
 * and picking a dislike reason hides it.
 */
using Fancy.Ads.ThirdParty.KuaiXiao;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public class KXBannerAd : KXBaseAd
    {

        /// <summary>
        /// BannerWidth and BannerHeight are both the requested image size and the aspect ratio used
        /// to size the view in OnBannerLoaded.
        /// </summary>
        public const int BannerWidth = 1080;
        public const int BannerHeight = 169;
        public const int BannerSlideTime = 30000;

        /// <summary>
        /// Created in the first OnBannerLoaded; Show and Hide treat null as not prepared.
        /// </summary>
        AndroidJavaObject _relativeLayout;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="androidNative"></param>
        /// <param name="adId"></param>
        public KXBannerAd(KXAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        public override void Prepare()
        {
            Load();
        }

        protected override void Load()
        {
            AndroidJavaRunnable runnable = () =>
            {

                // The AdSlot is built once and cached in _ttAdSlot, so later loads reuse the same
                // code id and image size.
                if (_ttAdSlot == null)
                {
                    AndroidJavaObject adSlotBuilder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");
                    adSlotBuilder.Call<AndroidJavaObject>("setCodeId", _adId);//广告位ID
                    adSlotBuilder.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    adSlotBuilder.Call<AndroidJavaObject>("setImageAcceptedSize", BannerWidth, BannerHeight);//期望的广告图片尺寸
                    _ttAdSlot = adSlotBuilder.Call<AndroidJavaObject>("build");
                }

                // A new listener goes with each request; its callbacks lead either to
                // OnBannerLoaded or to HandleNativeError.
                _androidNative.ttAdNative.Call("loadBannerAd", _ttAdSlot, new AdLoadListener(this));

            };

            _androidNative.RunOnUIThread(runnable);
        }


        protected void OnBannerLoaded(AndroidJavaObject ttBannerAd)
        {


            _ttAdObject = ttBannerAd;

            // Runs on every load, before the layout check, so each new ad object gets the same
            // slide interval and dislike callback.
            _ttAdObject.Call("setSlideIntervalTime", BannerSlideTime);
            _ttAdObject.Call("setShowDislikeIcon", new UserInteractionListener(this));


            // The container and banner view are attached only while _relativeLayout is null, that
            // is on the first load.
            if (_relativeLayout == null)
            {
                AndroidJavaObject bannerView = _ttAdObject.Call<AndroidJavaObject>("getBannerView");

                //添加bannerView到视图中
                AndroidJavaObject activity = _androidNative.activity;
                AndroidJavaObject resources = activity.Call<AndroidJavaObject>("getResources");
                // Looks up android.R.id.content by name so the banner is laid over Unity's own
                // view in the activity's content frame.
                int contentResId = resources.Call<int>("getIdentifier", "content", "id", "android");
                AndroidJavaObject content = activity.Call<AndroidJavaObject>("findViewById", contentResId);
                //下面三行代码可以让广告适配你当前的UI 这样的话 接口返回什么广告size ，bannerView 都会自适配广告的宽高
                _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
                // The RelativeLayout fills the content frame; Android views start VISIBLE, so the
                // banner appears as soon as it is added, before any Show call.
                AndroidJavaObject layoutParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", AndroidConstants.MATCH_PARENT, AndroidConstants.MATCH_PARENT);
                content.Call("addView", _relativeLayout, layoutParams);
                // Full screen width, with height scaled by 169/1080 using integer division: at
                // Screen.width 720 this gives 169*720/1080 = 112 (112.67 truncated), and at 1080
                // it gives 169. Multiplying first keeps precision until the final step.
                AndroidJavaObject bannerLayoutParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", Screen.width, BannerHeight * Screen.width / BannerWidth);
                // ALIGN_PARENT_BOTTOM pins the banner to the bottom edge of the full-screen
                // container.
                bannerLayoutParams.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);
                _relativeLayout.Call("addView", bannerView, bannerLayoutParams);
            }

        }

        public override void Show(AdCompleteHandler onComplete)
        {
            // The handler is stored even when the banner is not ready yet.
            _onComplete = onComplete;

            // _relativeLayout is set on the UI thread after the load callback, so a Show right
            // after Prepare can still find it null and only log.
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable runnable = () =>
                {
                    _relativeLayout.Call("setVisibility", AndroidConstants.VIEW_VISIBLE);
                };

                _androidNative.RunOnUIThread(runnable);
            }
            else
            {
                Debug.Log(string.Format("Banner is not prepared."));
            }
        }

        public override void Hide()
        {
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable runnable = () =>
                {
                    _relativeLayout.Call("setVisibility", AndroidConstants.VIEW_GONE);
                };
                _androidNative.RunOnUIThread(runnable);
            }
        }

        protected override void ShowNative()
        {

        }

        /// <summary>
        /// Proxy for TTAdNative$BannerAdListener; Java calls onError and onBannerAdLoad by name, so
        /// names and parameter types must match the interface.
        /// </summary>
        private class AdLoadListener : AndroidJavaProxy
        {

            ///<summary>
            ///public interface BannerAdListener{
            /// @MainThread
            /// void onError(int code, String message);
            ///  @MainThread
            /// void onBannerAdLoad(TTBannerAd ad);
            ///}
            ///</summary>

            KXBannerAd _bannerAd;

            public AdLoadListener(KXBannerAd bannerAd) : base("com.bytedance.sdk.openadsdk.TTAdNative$BannerAdListener")
            {
                this._bannerAd = bannerAd;
            }

            public void onError(int code, string message)
            {
                HandleNativeError(_bannerAd, code, message);
            }

            public void onBannerAdLoad(AndroidJavaObject ttBannerAd)
            {
                // A listener built with a null owner drops the loaded ad after logging.
                if (_bannerAd == null)
                {
                    Debug.LogError("BannerAd is null!");
                    return;
                }
                _bannerAd.OnBannerLoaded(ttBannerAd);
            }

        }

        private class UserInteractionListener : AndroidJavaProxy
        {
            KXBannerAd _bannerAd;

            public UserInteractionListener(KXBannerAd bannerAd) : base("com.bytedance.sdk.openadsdk.TTAdDislike$DislikeInteractionCallback")
            {
                this._bannerAd = bannerAd;
            }


            /// <summary>
            /// Any dislike choice hides the banner through Hide, while cancelling leaves it on
            /// screen.
            /// </summary>
            void onSelected(int position, string value)
            {
                if (_bannerAd != null)
                {
                    _bannerAd.Hide();
                }
            }

            void onCancel()
            {

            }


        }

    }
}
