using UnityEngine;

namespace Fancy.Ads
{
	public enum AdType
	{
		RewardVideo,
		Banner,
		Splash,
		Interaction,
		FullScreenVideo
	}
	
	public enum AdResult
	{
		Finished,
		Skipped,
		Failed
	}
	
	/// <summary>
	/// Ad lifecycle: Prepare, then Show(handler), which reports exactly one AdResult per path; Hide
	/// dismisses any view.
	/// </summary>
	public abstract class AbstractAd
	{
		public delegate void AdCompleteHandler(AdResult result);

		public bool IsAvailable => !string.IsNullOrEmpty(_adId);
		
		protected string _adId;
		protected AdCompleteHandler _onComplete;

		protected int _errorCode;
		protected string _error;

		public abstract void Prepare();

		public abstract void Show(AdCompleteHandler onComplete);

		public abstract void Hide();
		
		protected abstract void Load();
		
		/// <summary>
		/// The handler runs before the error is logged; an error stored on an earlier attempt is
		/// logged again here.
		/// </summary>
		protected void HandleResult(AdResult result)
		{
			_onComplete?.Invoke(result);
			
			if (_errorCode != 0 || !string.IsNullOrEmpty(_error))
			{
				Debug.LogErrorFormat("Ad {0} error handled: {1} {2}", _adId, _errorCode, _error);
			}
		}
	}
}
