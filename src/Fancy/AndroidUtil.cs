/*
 * Gets the running Android activity from Unity's player class through JNI, for native calls that
 * need it.
 */
using UnityEngine;

namespace Fancy
{
    public class AndroidUtil
    {
        public static AndroidJavaObject GetCurrentActivity()
        {
            var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
