using DorraVex;
using UnityEngine;
using UnityEngine.UI;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// The game scene's result and reward parts: the result panel's ×2 and prize controls, the
    /// prize wheel's pace and the upgrade panel's ad offer.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// The result panel fades its collect button in, then shows the part holding the ×2 and
        /// prize buttons only when gems were earned, then the prize progress. The prize reel
        /// scrolls a label in a fifth of a second; an upgrade going out of reach always offers its
        /// ad.
        /// </summary>
        private static void Results(UpgradeController upgrade, PrizeController prize, GameOverController gameOver, GameOverAnimationController gameOverAnimation)
        {
            ((Button)Get(gameOverAnimation, "_normalCollectBtn")).gameObject.AddComponent<CanvasGroup>();
            var buttons = ((GameObject)Get(gameOverAnimation, "_doubleCollectAndPrizeStartPanel")).transform;
            ((GameObject)Get(gameOver, "_doubleEarnBtn")).transform.SetParent(buttons, false);
            ((GameObject)Get(gameOver, "_prizeStartBtn")).transform.SetParent(buttons, false);
            ((Slider)Get(gameOver, "_prizeSlider")).transform.SetParent(((GameObject)Get(gameOverAnimation, "_prizeProgressPanel")).transform, false);
            Set(prize, "_moveSpeed", 800f);
            Set(upgrade, "_adsWeight", 1f);
        }
    }
}
