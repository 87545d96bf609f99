/*
 * Base class for every ad unit. Subclasses implement loading, showing and hiding, and report the
 * outcome through HandleResult, which stores it in result and calls the handler registered by Show
 * or SetAdCompleteHandler.
 */
namespace Fancy.Ads
{
    public abstract partial class AbstractAd
    {
        /// <summary>
        /// 广告结果
        /// </summary>
        protected AdResult _result = AdResult.None;
        public AdResult result { get { return _result; } }

        /// <summary>
        /// 错误信息
        /// </summary>
        protected string _error = null;
        public string error { get { return _error; } }

        protected int _errorCode = 0;
        public int errorCode { get { return _errorCode; } }

        protected string _adId = null;

        public delegate void AdCompleteHandler(AbstractAd ad);

        protected AdCompleteHandler _onComplete = null;
        public void SetAdCompleteHandler(AdCompleteHandler callback)
        {
            _onComplete = callback;
        }

        public abstract void Prepare();
        public abstract void Show(AdCompleteHandler onComplete);
        public abstract void Hide();

        /// <summary>
        /// 加载广告
        /// </summary>
        protected abstract void Load();
    }
}
