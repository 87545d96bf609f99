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
		None,
		Finished,
		Skipped,
		Failed
	}
	
	/// <summary>
	/// Ad lifecycle: Prepare, then Show(handler), which reports exactly one AdResult per path; Hide
	/// dismisses any view.
	/// </summary>
	public abstract partial class AbstractAd
	{
		public bool IsAvailable => !string.IsNullOrEmpty(_adId);
		
		/// <summary>
		/// Result is stored before the handler runs, so the handler can read it from the ad; the
		/// handler runs before the error is logged; an error stored on an earlier attempt is
		/// logged again here.
		/// </summary>
		protected void HandleResult(AdResult result)
		{
			_result = result;
			_onComplete?.Invoke(this);
			
			if (_errorCode != 0 || !string.IsNullOrEmpty(_error))
			{
				Debug.LogErrorFormat("Ad {0} error handled: {1} {2}", _adId, _errorCode, _error);
			}
		}
	}
}
