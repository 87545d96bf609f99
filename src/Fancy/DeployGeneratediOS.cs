/*
 * The same three deployment constants as the Android set, for an iOS build.
 */
namespace Fancy
{
    public class DeployGeneratediOS
    {
        public const string AdsServiceInfo = "";
        public const string AnalyticsServiceInfo = "Umeng";
        public const string ChannelName = "Kuaixiao";
    }
}
