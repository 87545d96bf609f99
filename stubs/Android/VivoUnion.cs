// Stands in for the Vivo union SDK (com.vivo.unionsdk.open.VivoUnionSDK): init, and the exit
// dialog, where the player always confirms.
using UnityEngine;

namespace AndroidStandIns
{
    static class VivoUnionSDK
    {
        public static void initSdk(Context context, string appId, bool isDebug) => Debug.Log("[Vivo] initSdk " + appId);

        public static void exit(Activity activity, AndroidJavaProxy callback) => callback.Invoke("onExitConfirm");
    }
}
