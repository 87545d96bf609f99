/*
 * Build-time constants that name the ads settings asset, the analytics settings asset and the
 * reporting channel.
 */
namespace Fancy
{
    public class DeployGeneratedAndroid
    {
        public const string AdsServiceInfo = "MeiZu";
        public const string AnalyticsServiceInfo = "Umeng";
        public const string ChannelName = "Meizu";
    }
}
