// Stands in for the Nice Vibrations haptics plugin (MoreMountains.NiceVibrations): every call is
// printed to the game log instead of reaching a vibrator.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact }

    public static class MMVibrationManager
    {
        public static void iOSInitializeHaptics() => Debug.Log("[Vibration] iOSInitializeHaptics");
        public static void iOSReleaseHaptics() => Debug.Log("[Vibration] iOSReleaseHaptics");

        public static bool HapticsSupported()
        {
            Debug.Log("[Vibration] HapticsSupported");
            return true;
        }

        public static void Haptic(HapticTypes type) => Debug.Log("[Vibration] " + type);
    }
}
