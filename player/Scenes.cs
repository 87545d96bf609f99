/*
 * Builds the Entrance and Splash scenes. Each root is created inactive, given its components, then
 * switched on, so Awake sees the fields already set.
 */
using DorraVex;
using Fancy.Android;
using UnityEngine;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// The three scenes, built in code when SceneManager loads them: 0 Entrance, 2 Splash, 1 the
    /// game.
    /// </summary>
    public static partial class Scenes
    {
        public static void BuildEntrance()
        {
            var kept = Obj("AndroidLifeCycle", (Transform)null, false);
            Add<UmengAndroidLifeCycleCallBack>(kept);
            Add<AndroidQuitApp>(kept);
            var entrance = Obj("Entrance", (Transform)null, false);
            Add<EntranceController>(entrance);
            // The lifecycle object is switched on before the entrance.
            kept.SetActive(true);
            entrance.SetActive(true);
        }

        public static void BuildSplash()
        {
            var splash = Obj("Splash", (Transform)null, false);
            Add<SplashController>(splash);
            splash.SetActive(true);
        }
    }
}
