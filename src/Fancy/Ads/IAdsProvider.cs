/*
 * Declares the init callback, which reports success as a bool, and the provider contract for
 * requesting, finding and clearing ads by type.
 */
namespace Fancy.Ads
{
	public delegate void InitCompleteHandler(bool success);
}

namespace Fancy.Ads.ThirdParty
{
	public interface IAdsProvider
	{
		void Init(InitCompleteHandler onComplete);

		bool IsAvailable();
		bool IsAdProvided(AdType adType);

		AbstractAd ReqeustAd(AdType adType);

		AbstractAd FindAd(AdType adType);
		void ClearAd(AdType adType);
	}
}
