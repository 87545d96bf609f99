/*
 * Drives the first-run upgrade guide over the main menu. Init has to run before the click
 * handlers, since both use the controllers it stores. On enable it shows the current fire-rate
 * price; the entry button hides the main menu and plays the upgrade screen's intro when that
 * screen has an UpgradeAnimationController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class GuideController : MonoBehaviour
    {
        [SerializeField]
        private Text fireRatePriceText;

        private MainMenuController _mainMenuController;
        private UpgradeController _upgradeController;

        public void Init(MainMenuController mainMenuController, UpgradeController upgradeController)
        {
            _mainMenuController = mainMenuController;
            _upgradeController = upgradeController;
        }

        void OnEnable()
        {
            fireRatePriceText.text = PriceUtil.CalculateFireRatePrice().ToBriefNumber();
        }

        public void OnClickUpgradeEntryButton()
        {
            _mainMenuController.gameObject.SetActive(false);
            UpgradeAnimationController _animController = _upgradeController.gameObject.GetComponent<UpgradeAnimationController>();
            if (_animController != null)
            {
                _animController.In();
            }
        }

        /// <summary>
        /// Presses the fire-rate button for the player, records the guide as done, saves, then
        /// destroys this guide object.
        /// </summary>
        public void OnGuideFinished()
        {
            _upgradeController.fireRateButton.onClick.Invoke();
            PlayData.instance.guide = 1;
            PlayData.instance.Save();
            Destroy(gameObject);
        }
    }
}
