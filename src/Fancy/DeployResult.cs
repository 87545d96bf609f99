/*
 * The single place the deployment constants are read from; every property returns the Android
 * set's value, whatever the build target.
 */
namespace Fancy
{
    public static class DeployResult
    {
        public static string AdsServiceInfo { get { return DeployGeneratedAndroid.AdsServiceInfo; } }
        public static string AnalyticsServiceInfo { get { return DeployGeneratedAndroid.AnalyticsServiceInfo; } }
        public static string ChannelName { get { return DeployGeneratedAndroid.ChannelName; } }
    }
}
