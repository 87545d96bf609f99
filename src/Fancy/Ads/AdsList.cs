/*
 * Holds one ad slot per AdType in an array indexed by the enum value and sized by the number of
 * enum names, so AdType values must run from 0 to count-1.
 */
namespace Fancy.Ads
{
    // 已经接入的广告单元列表
    public class AdsList<T> where T : AbstractAd
    {
        private T[] _allAds;

        public AdsList()
        {
            _allAds = new T[System.Enum.GetNames(typeof(AdType)).Length];
        }

        public T GetAd(AdType adType)
        {
            return _allAds[(int)adType];
        }

        public void SetAd(T ad, AdType adType)
        {
            _allAds[(int)adType] = ad;
        }
    }
}
