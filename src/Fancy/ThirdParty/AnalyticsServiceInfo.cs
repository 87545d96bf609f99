/*
 * Settings asset holding the analytics vendor name and an app key per platform; CurrentAppKey
 * returns the Android key on every platform.
 */
using UnityEngine;

namespace Fancy.ThirdParty
{
    public class AnalyticsServiceInfo : ScriptableObject
    {
        public string vendor;

        [Header("Android")]
        public string androidAppKey;

        [Header("iOS")]
        public string iosAppKey;

        public string CurrentAppKey
        {
            get
            {
                return androidAppKey;
            }
        }
    }
}
