/*
 * Animates the main menu: the logo, the top-left buttons and the bottom buttons slide between
 * their layout positions and offscreen end positions. Awake records the layout positions and parks
 * everything at the end positions. OnDisable parks it again, so each In starts from offscreen.
 * During In, the mask panel is active until the last tween finishes. If the player has attempted
 * the current level and can afford an upgrade, the matching upgrade is shown. Out hides the gem
 * bar, sends the upgrade panel out and reverses the slides, calling OnOutFinish when the logo has
 * left.
 */
using UnityEngine;

namespace DorraVex
{
    public class MainMenuAnimationController : BaseAnimationController
    {
        [SerializeField] private RectTransform _topLeftBtnPanel;
        [SerializeField] private Vector2 _topLeftBtnPanelEndPosition;
        [SerializeField] private RectTransform _logo;
        [SerializeField] private Vector2 _logoEndPosition;
        [SerializeField] private RectTransform _bottomButtonPanel;
        [SerializeField] private Vector2 _bottomButtonEndPosition;
        [SerializeField] private UpgradeAnimationController _upgradeAnimationController;
        [SerializeField] private UpgradeGuideController _upgradeGuideController;
        [SerializeField] private UpgradeController _upgradeController;
        /// <summary>
        /// Switched on at the start of each In and Out and off when the final tween of that
        /// transition completes.
        /// </summary>
        [SerializeField] private GameObject _maskPanel;

        /// <summary>
        /// The layout positions captured in Awake; In slides toward these and Out slides away from
        /// them.
        /// </summary>
        private Vector2 _topLeftBtnPanelBeginPosition;
        private Vector2 _logoBeginPosition;
        private Vector2 _bottomButtonBeginPosition;

        protected override void Awake()
        {
           
            _topLeftBtnPanelBeginPosition = _topLeftBtnPanel.anchoredPosition;
            _logoBeginPosition = _logo.anchoredPosition;
            _bottomButtonBeginPosition = _bottomButtonPanel.anchoredPosition;

            ResetToEndPositions();
        }

        private void OnDisable()
        {
            ResetToEndPositions();
        }

        private void ResetToEndPositions()
        {
            _topLeftBtnPanel.anchoredPosition = _topLeftBtnPanelEndPosition;
            _logo.anchoredPosition = _logoEndPosition;
            _bottomButtonPanel.anchoredPosition = _bottomButtonEndPosition;
        }

        protected override void OnInStart()
        {
            _maskPanel.SetActive(true);

            int havingEnoughMoneyIndex = CheckGemEnoughForUpgrade();
            // The suggestion appears only after at least one attempt at the current level, and
            // only when CheckGemEnoughForUpgrade returns 0, 1 or 2.
            if (PlayData.instance.currentLevelAttempts > 0 && havingEnoughMoneyIndex >= 0)
            {
                _upgradeController.Show(havingEnoughMoneyIndex);
                _upgradeGuideController.Hide(havingEnoughMoneyIndex);
            }

            // The logo starts at once; the gem bar and both button panels wait _delay. OnInFinish
            // hangs on the top-left panel, so In lasts _delay + _duration.
            Go.to(_logo, _duration, new GoTweenConfig().anchoredPosition(_logoBeginPosition, false).setEaseType(_easeType));
            GemBar.instance.In(_delay);
            Go.to(_bottomButtonPanel, _duration, new GoTweenConfig().anchoredPosition(_bottomButtonBeginPosition, false).setEaseType(_easeType).setDelay(_delay));
            Go.to(_topLeftBtnPanel, _duration, new GoTweenConfig().anchoredPosition(_topLeftBtnPanelBeginPosition, false).setEaseType(_easeType).setDelay(_delay).onComplete((onComplete) =>
            {
                _maskPanel.SetActive(false);
                OnInFinish();
            }));
        }

        /// <summary>
        /// if player has no enough money return -1
        /// </summary>
        private int CheckGemEnoughForUpgrade()
        {
            long gemBalance = PlayData.instance.gemBalance;
            long fireRatePrice = PriceUtil.CalculateFireRatePrice();
            long firePowerPrice = PriceUtil.CalculateFirePowerPrice();
            long gemPrice = PriceUtil.CalculateGemPrice();
            long pigPrice = PriceUtil.CalculateOfflineIncomePrice();
            long petPrice1 = PriceUtil.CalculatePetPrice1(PetProfile.instance.activePetId);
            long petPrice2 = PriceUtil.CalculatePetPrice2(PetProfile.instance.activePetId);
            bool fireRate = (gemBalance >= fireRatePrice && WeaponProfile.instance.fireRateLevel < Gameplay.current.maxFireRateLevel) || !(gemBalance < firePowerPrice);
            bool pet = (gemBalance >= petPrice1) || !(gemBalance < petPrice2);
            bool gem = (gemBalance >= gemPrice) || !(gemBalance < pigPrice);

            if (fireRate) return 0;
            if (pet) return 1;
            if (gem) return 2;
            return -1;
        }

        protected override void OnOutStart(GameObject nextPanel)
        {
            _maskPanel.SetActive(true);
            GemBar.instance.Out(0f);
            // Passes no next panel; the upgrade controller ignores this call unless its own in
            // animation has finished.
            _upgradeAnimationController.Out(null);

            Go.to(_bottomButtonPanel, _duration, new GoTweenConfig().anchoredPosition(_bottomButtonEndPosition, false).setEaseType(_easeType));
            Go.to(_topLeftBtnPanel, _duration, new GoTweenConfig().anchoredPosition(_topLeftBtnPanelEndPosition, false).setEaseType(_easeType));
            // The logo leaves last, after _delay, and its completion ends the transition.
            Go.to(_logo, _duration, new GoTweenConfig().anchoredPosition(_logoEndPosition, false).setEaseType(_easeType).setDelay(_delay).onComplete((onCompleted) =>
            {
                _maskPanel.SetActive(false);
                OnOutFinish(nextPanel);
            }));
        }
    }
}
