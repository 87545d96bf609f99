/*
 * Triggers a light haptic impact when vibration is enabled in the game settings and the device
 * supports haptics. Each Awake overwrites the static instance, so the latest one wins, and it
 * initializes iOS haptics, which OnDestroy releases.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace DorraVex
{
    public class VibrationController : MonoBehaviour
    {
        public static VibrationController instance { get; private set; }
        
        private void Awake()
        {
            instance = this;
            MMVibrationManager.iOSInitializeHaptics();
        }

        private void OnDestroy()
        {
            MMVibrationManager.iOSReleaseHaptics();
        }

        public void Impact()
        {
            if (!GameSettings.instance.vibrationOn) return;
            if (!MMVibrationManager.HapticsSupported()) return;
            MMVibrationManager.Haptic(HapticTypes.LightImpact);
        }
    }
}
