/*
 * Drives the upgrade screen for weapon, income and pet upgrades, which are bought with gems or
 * granted by reward videos. Each Update method recomputes a cached price and its labels.
 * CheckButtonStates compares those cached prices with the gem balance, so prices must be refreshed
 * before buttons are checked. A purchase spends the cached price, raises a level in the matching
 * profile, saves it, and refreshes texts and buttons. It may then swap a button that is now
 * unaffordable for its ads button. A new pet choice is held in memory and saved only when the
 * screen is disabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class UpgradeController : MonoBehaviour
    {
        /// <summary>
        /// Raised from OnDisable, and only when the active pet differs from the one recorded on
        /// enable.
        /// </summary>
        [SerializeField] private UnityEngine.Events.UnityEvent _reloadPetEvent;
        public Button fireRateButton;
        public Button fireRateAdsButton;
        [SerializeField] private GameObject[] _upgradePanels;
        [SerializeField] private UpgradeAnimationController _upgradeAnimationController;
        [SerializeField] private UpgradeGuideController _upgradeGuideController;
        [SerializeField] private Text fireRateText;
        [SerializeField] private Text fireRatePriceText;
        [SerializeField] private Button firePowerButton;
        [SerializeField] private Button firePowerAdsButton;
        [SerializeField] private Text firePowerText;
        [SerializeField] private Text firePowerPriceText;
        [SerializeField] private Button gemButton;
        [SerializeField] private Button gemAdsButton;
        [SerializeField] private Text gemText;
        [SerializeField] private Text gemPriceText;
        [SerializeField] private Button offlineIncomeButton;
        [SerializeField] private Button offlineIncomeAdsButton;
        [SerializeField] private Text offlineIncomeText;
        [SerializeField] private Text offlineIncomePriceText;
        [SerializeField] private UnlockSuccessController _unlockSuccessController;
        [SerializeField] private Button _petUpgrade1Button;
        [SerializeField] private Button _petUpgrade1AdsButton;
        [SerializeField] private Button _petUpgrade2Button;
        [SerializeField] private Button _petUpgrade2AdsButton;
        [SerializeField] private Image _petLabel1;
        [SerializeField] private Image _petLabel2;
        [SerializeField] private Text petPriceText1;
        [SerializeField] private Text petPriceText2;
        [SerializeField] private Text petText1;
        [SerializeField] private Text petText2;
        [SerializeField] private Image[] _petIcons;
        [SerializeField] private Button[] _petSelectBtns;
        [SerializeField] private Image[] _petShadows;
        [SerializeField] private Sprite _petUnlockBgSprite;
        [SerializeField] private Sprite _petLockBgSprite;
        [SerializeField] private Sprite _petSelectedBgSprite;
        /// <summary>
        /// Raised after a pet has been selected successfully in OnPetChange.
        /// </summary>
        [SerializeField] private UnityEngine.Events.UnityEvent onPetChanged;
        /// <summary>
        /// An ads swap happens when (int)(_adsRandomMax * _adsWeight) exceeds a random draw between
        /// 0 and _adsRandomMax. With 1000 and 0.1 the threshold is 100, so roughly one in ten
        /// eligible purchases shows the ads button.
        /// </summary>
        [SerializeField] private float _adsWeight = 0.1f;
        [SerializeField] private float _adsRandomMax = 1000;

        // costs
        private long _fireRatePrice, _firePowerPrice, _gemPrice, _offlineIncomePrice, _petPrice1, _petPrice2;
        /// <summary>
        /// Active pet id captured in OnEnable and compared in OnDisable to decide whether to save.
        /// </summary>
        private string _activePetIdOnEnable;

        // Use this for initialization
        private void Start()
        {
            // Start runs once per component, so re-enabling the screen does not add these
            // listeners again.
            fireRateButton.onClick.AddListener(UpgradeFireRate);
            firePowerButton.onClick.AddListener(UpgradeFirePower);
            gemButton.onClick.AddListener(UpgradeGems);
            offlineIncomeButton.onClick.AddListener(UpgradeOfflineIncome);
            _petUpgrade1Button.onClick.AddListener(UpgradePet1);
            _petUpgrade2Button.onClick.AddListener(UpgradePet2);
            fireRateAdsButton.onClick.AddListener(UpgradeFireRateByAds);
            firePowerAdsButton.onClick.AddListener(UpgradeFirePowerByAds);
            gemAdsButton.onClick.AddListener(UpgradeGemsByAds);
            offlineIncomeAdsButton.onClick.AddListener(UpgradeOfflineIncomeByAds);
            _petUpgrade1AdsButton.onClick.AddListener(UpgradePet1ByAds);
            _petUpgrade2AdsButton.onClick.AddListener(UpgradePet2ByAds);
            // Unity calls OnEnable before Start on first activation, when every cached price is
            // still 0. Start therefore recomputes all prices and texts and then checks the buttons
            // again.
            UpdateFireRate();
            UpdateFirePower();
            UpdateGem();
            UpdateOfflineIncome();
            UpdateAllPetIcons();
            UpdatePet1();
            UpdatePet2();
            CheckButtonStates();
        }

        private void OnEnable()
        {
            // Only the pet prices are recomputed here. Weapon and income prices keep the values
            // from their last Update call.
            _activePetIdOnEnable = PetProfile.instance.activePetId;
            
            CheckButtonStates();
            UpdatePet1();
            UpdatePet2();
        }

        private void OnDisable()
        {
            // OnPetChange does not save, so a new pet choice is saved and the reload event raised
            // only here. An unchanged choice skips both.
            if (_activePetIdOnEnable != PetProfile.instance.activePetId)
            {
                PetProfile.instance.Save();
                _reloadPetEvent.Invoke();
            }
        }

        // show certain upgrade type
        public void Show(int index)
        {
            // index must be a valid position in _upgradePanels. Every panel is hidden first so
            // that only the requested one is left visible.
            _upgradeAnimationController.In();
            gameObject.SetActive(true);

            foreach (var panel in _upgradePanels)
                panel.SetActive(false);

            _upgradePanels[index].SetActive(true);
        }

        public void OnPetChange(string id)
        {
            // A locked pet is not selected. The localized unlock text is filled with the pet's
            // unlockValue and queued on the message bar.
            if (!PetProfile.instance.IsPetUnlocked(id))
            {
                PetDefinition pet = UnitySingleton<PetDatabase>.instance.GetPetDefinitionById(id);
                string txt = string.Format(UnitySingleton<LocalizationManager>.instance.GetText("PetUnlock"), pet.unlockValue);
                UnitySingleton<MessageBar>.instance.AddToQueue(txt, 1f);
                return;
            }
            // The choice is kept in memory only. Icons, pet prices and buttons are refreshed
            // before listeners are notified.
            PetProfile.instance.activePetId = id;
            UpdateAllPetIcons();
            UpdatePet1();
            UpdatePet2();
            CheckButtonStates();
            onPetChanged.Invoke();
        }
        
        // button availability checks
        private void CheckButtonStates()
        {
            // Each normal button is made interactable only when the balance covers its cached
            // price. Fire rate also needs its level to be below the gameplay maximum.
            long balance = PlayData.instance.gemBalance;
            
            fireRateButton.gameObject.SetActive(true);
            fireRateButton.interactable = balance >= _fireRatePrice && (WeaponProfile.instance.fireRateLevel < Gameplay.current.maxFireRateLevel);
            
            firePowerButton.gameObject.SetActive(true);
            firePowerButton.interactable = balance >= _firePowerPrice;
            
            gemButton.gameObject.SetActive(true);
            gemButton.interactable = balance >= _gemPrice;
            
            offlineIncomeButton.gameObject.SetActive(true);
            offlineIncomeButton.interactable = balance >= _offlineIncomePrice;

            _petUpgrade1Button.interactable = balance >= _petPrice1;
            _petUpgrade2Button.interactable = balance >= _petPrice2;
            // Pet buttons are hidden rather than disabled once an ability reaches its max level or
            // has its try-max flag set.
            PetInfo info = PetProfile.instance.GetPetInfoById(PetProfile.instance.activePetId);
            PetDefinition pet = UnitySingleton<PetDatabase>.instance.GetPetDefinitionById(PetProfile.instance.activePetId);
            _petUpgrade1Button.gameObject.SetActive(info.abilityUpgradeValue1 < pet.ability1maxLevel && info.ability1TryMaxEffect == 0);
            _petUpgrade2Button.gameObject.SetActive(info.abilityUpgradeValue2 < pet.ability2maxLevel && info.ability2TryMaxEffect == 0);

            // Every ads button is hidden here. CheckAdsBtnState, called afterwards by the purchase
            // methods, can show one again.
            fireRateAdsButton.gameObject.SetActive(false);
            firePowerAdsButton.gameObject.SetActive(false);
            gemAdsButton.gameObject.SetActive(false);
            offlineIncomeAdsButton.gameObject.SetActive(false);
            _petUpgrade1AdsButton.gameObject.SetActive(false);
            _petUpgrade2AdsButton.gameObject.SetActive(false);
        }

        // update texts and values
        private void UpdateFireRate()
        {
            // The cached price is what CheckButtonStates and UpgradeFireRate read later.
            _fireRatePrice = PriceUtil.CalculateFireRatePrice();
            fireRatePriceText.text = string.Format("{0}", _fireRatePrice.ToBriefNumber());

            string unitText = UnitySingleton<LocalizationManager>.instance.GetText("fireRateUnit");
            // The localized unit text is a format string that receives the bullets-per-second
            // value.
            fireRateText.text = string.Format(unitText, WeaponProfile.instance.bulletsPerSecond);
        }

        private void UpdateFirePower()
        {
            _firePowerPrice = PriceUtil.CalculateFirePowerPrice();
            firePowerPriceText.text = string.Format("{0}", _firePowerPrice.ToBriefNumber());
            firePowerText.text = string.Format("{0}%", WeaponProfile.instance.firePowerPercentage.ToString());
        }

        private void UpdateGem()
        {
            _gemPrice = PriceUtil.CalculateGemPrice();
            gemPriceText.text = string.Format("{0}", _gemPrice.ToBriefNumber());
            gemText.text = string.Format("{0}%", IncomeProfile.instance.gemPercentage);
        }

        private void UpdateOfflineIncome()
        {
            _offlineIncomePrice = PriceUtil.CalculateOfflineIncomePrice();
            offlineIncomePriceText.text = string.Format("{0}", _offlineIncomePrice.ToBriefNumber());
            offlineIncomeText.text = string.Format("{0}%", IncomeProfile.instance.offlineIncomePercentage);
        }

        // buy upgrade
        public void UpgradeFireRate()
        {
            // At the cap nothing is spent or changed, and only a log line is written.
            if (WeaponProfile.instance.fireRateLevel >= Gameplay.current.maxFireRateLevel)
            {
                Debug.Log("Fire rate reaches the max value..");
            }
            else
            {
                ++WeaponProfile.instance.fireRateLevel;
                WeaponProfile.instance.Save();
                // The first fire-rate purchase moves the guide flag from 0 to 1 and saves it.
                if (PlayData.instance.guide == 0)
                {
                    PlayData.instance.guide = 1;
                    PlayData.instance.Save();
                }
                // The level has already been raised, but _fireRatePrice still holds the price for
                // the previous level, because UpdateFireRate runs only afterwards.
                SpendGems(_fireRatePrice);

                // Order matters. New prices come first, then button states based on those prices,
                // then the ads check, which reads the interactable flag CheckButtonStates has just
                // set.
                UpdateFireRate();
                CheckButtonStates();
                CheckAdsBtnState(fireRateButton, fireRateAdsButton);

                // Suppresses the weapon-upgrade guide arrow until this screen is next disabled.
                _upgradeGuideController.Hide(0);
                Fancy.FancyAnalytics.CustomEvent("shesu", AnalyticsHelper.CurrentLevel);
            }
        }

        public void UpgradeFirePower()
        {
            // Spends the cached price before the level rises. No maximum level is checked for fire
            // power.
            SpendGems(_firePowerPrice);
            ++WeaponProfile.instance.firePowerLevel;
            WeaponProfile.instance.Save();

            UpdateFirePower();
            CheckButtonStates();
            CheckAdsBtnState(firePowerButton, firePowerAdsButton);

            _upgradeGuideController.Hide(0);
            Fancy.FancyAnalytics.CustomEvent("huoli", AnalyticsHelper.CurrentLevel);
        }

        public void UpgradeGems()
        {
            SpendGems(_gemPrice);
            ++IncomeProfile.instance.gemLevel;
            IncomeProfile.instance.Save();

            UpdateGem();
            CheckButtonStates();
            CheckAdsBtnState(gemButton, gemAdsButton);

            // Arrow 2 covers the gem and offline-income upgrades.
            _upgradeGuideController.Hide(2);
            Fancy.FancyAnalytics.CustomEvent("baoshi", AnalyticsHelper.CurrentLevel);
        }

        public void UpgradeOfflineIncome()
        {
            SpendGems(_offlineIncomePrice);
            ++IncomeProfile.instance.offlineIncomeLevel;
            IncomeProfile.instance.Save();

            UpdateOfflineIncome();
            CheckButtonStates();
            CheckAdsBtnState(offlineIncomeButton, offlineIncomeAdsButton);

            _upgradeGuideController.Hide(2);
            Fancy.FancyAnalytics.CustomEvent("lixian", AnalyticsHelper.CurrentLevel);
        }

        private void UpdateAllPetIcons()
        {
            PetDefinition[] pets = UnitySingleton<PetDatabase>.instance.GetAllPets();
            // Pet i in the database maps to slot i in _petIcons, _petSelectBtns and _petShadows.
            // Those arrays need at least as many entries as there are pets, in the same order.
            for (int i = 0; i < pets.Length; i++)
            {
                // Shadows are cleared first so that only the active pet ends up with one shown.
                _petShadows[i].gameObject.SetActive(false);
                if (!PetProfile.instance.IsPetUnlocked(pets[i].id))
                {
                    _petIcons[i].sprite = pets[i].lockIcon;
                    _petSelectBtns[i].image.sprite = _petLockBgSprite;
                }
                else
                {
                    if (pets[i].id != PetProfile.instance.activePetId)
                    {
                        _petSelectBtns[i].image.sprite = _petUnlockBgSprite;
                        _petIcons[i].sprite = pets[i].unlockIcon;
                    }
                    else
                    {
                        _petSelectBtns[i].image.sprite = _petSelectedBgSprite;
                        _petIcons[i].sprite = pets[i].selectedIcon;
                        _petShadows[i].gameObject.SetActive(true);
                    }
                }
                // Resizes the image to whichever of the three icon sprites was just assigned.
                _petIcons[i].SetNativeSize();
            }
        }

        private void UpdatePet1()
        {
            PetInfo info = PetProfile.instance.GetPetInfoById(PetProfile.instance.activePetId);
            PetDefinition pet = UnitySingleton<PetDatabase>.instance.GetPetDefinitionById(PetProfile.instance.activePetId);
            // Price of the active pet's first ability, cached for CheckButtonStates and
            // UpgradePet1.
            _petPrice1 = PriceUtil.CalculatePetPrice1(PetProfile.instance.activePetId);
            petPriceText1.text = string.Format("{0}", _petPrice1.ToBriefNumber());
            _petLabel1.sprite = UnitySingleton<LocalizationManager>.instance.GetTerm(pet.abilityLabel1).sprite;
            _petLabel1.SetNativeSize();
            // Same condition that shows the upgrade button. Otherwise the text reads "Max".
            if (info.abilityUpgradeValue1 < pet.ability1maxLevel && info.ability1TryMaxEffect == 0)
            {
                string txt = UnitySingleton<LocalizationManager>.instance.GetText(pet.abilityText1);
                petText1.text = string.Format(txt, PetAbility.CalculatePetAbilityValue1(info, pet));
            }
            else
            {
                petText1.text = "Max";
            }
        }

        private void UpdatePet2()
        {
            PetInfo info = PetProfile.instance.GetPetInfoById(PetProfile.instance.activePetId);
            PetDefinition pet = UnitySingleton<PetDatabase>.instance.GetPetDefinitionById(PetProfile.instance.activePetId);
            _petPrice2 = PriceUtil.CalculatePetPrice2(PetProfile.instance.activePetId);
            petPriceText2.text = string.Format("{0}", _petPrice2.ToBriefNumber());
            _petLabel2.sprite = UnitySingleton<LocalizationManager>.instance.GetTerm(pet.abilityLabel2).sprite;
            _petLabel2.SetNativeSize();
            if (info.abilityUpgradeValue2 < pet.ability2maxLevel && info.ability2TryMaxEffect == 0)
            {
                string txt = UnitySingleton<LocalizationManager>.instance.GetText(pet.abilityText2);
                petText2.text = string.Format(txt, PetAbility.CalculatePetAbilityValue2(info, pet));
            }
            else
            {
                petText2.text = "Max";
            }
        }

        public void UpgradePet1()
        {
            SpendGems(_petPrice1);
            // Raises the ability level on the PetInfo object returned for the active pet, then
            // saves the pet profile.
            ++PetProfile.instance.GetPetInfoById(PetProfile.instance.activePetId).abilityUpgradeValue1;
            PetProfile.instance.Save();

            UpdatePet1();
            CheckButtonStates();
            CheckAdsBtnState(_petUpgrade1Button, _petUpgrade1AdsButton);

            // Arrow 1 covers the pet ability upgrades.
            _upgradeGuideController.Hide(1);
            // The analytics event name comes from the active pet's definition rather than a fixed
            // string.
            Fancy.FancyAnalytics.CustomEvent(UnitySingleton<PetDatabase>.instance.GetPetDefinitionById(PetProfile.instance.activePetId).customEvent1, AnalyticsHelper.CurrentLevel);
        }

        public void UpgradePet2()
        {
            SpendGems(_petPrice2);
            ++PetProfile.instance.GetPetInfoById(PetProfile.instance.activePetId).abilityUpgradeValue2;
            PetProfile.instance.Save();

            UpdatePet2();
            CheckButtonStates();
            CheckAdsBtnState(_petUpgrade2Button, _petUpgrade2AdsButton);

            _upgradeGuideController.Hide(1);
            Fancy.FancyAnalytics.CustomEvent(UnitySingleton<PetDatabase>.instance.GetPetDefinitionById(PetProfile.instance.activePetId).customEvent2, AnalyticsHelper.CurrentLevel);
        }

        private void SpendGems(long gems)
        {
            // Deducts the cost and saves immediately. Whether the balance covers the cost is left
            // to the button states.
            PlayData.instance.gemBalance -= gems;
            PlayData.instance.Save();
        }

        public void CheckAndShowUnlockSuccessPanel()
        {
            _unlockSuccessController.Show();
        }

        private void CheckAdsBtnState(Button normalBtn, Button adsBtn)
        {
            // Only a button that has just become unaffordable can be swapped, and only when an ad
            // is available.
            if (normalBtn.interactable || !Fancy.Ads.AdsCenter.IsAvailable())
                return;

            // With the default values the threshold is 100. A draw of 42 swaps the buttons, and a
            // draw of 420 does not.
            if ((int)(_adsRandomMax * _adsWeight) > UnityEngine.Random.Range(0, _adsRandomMax))
            {
                normalBtn.gameObject.SetActive(false);
                adsBtn.gameObject.SetActive(true);
            }
        }
        
        private void UpgradeFireRateByAds()
        {
            // The callback restores the normal button and hides the ads button whatever the ad
            // result was.
            Fancy.Ads.AdsCenter.ShowAd(Fancy.Ads.AdType.RewardVideo, ad =>
            {
                fireRateButton.gameObject.SetActive(true);
                fireRateAdsButton.gameObject.SetActive(false);
                // Only a completed reward video grants the upgrade, and only below the cap that
                // UpgradeFireRate keeps; no gems are spent and CheckButtonStates is not rerun.
                if (ad.result == Fancy.Ads.AdResult.Finished && WeaponProfile.instance.fireRateLevel < Gameplay.current.maxFireRateLevel)
                {
                    ++WeaponProfile.instance.fireRateLevel;
                    WeaponProfile.instance.Save();

                    UpdateFireRate();

                    // Every granted reward adds one to the saved total of watched videos.
                    AdsHistory.instance.videoAdsTotal++;
                    AdsHistory.instance.Save();
                }
            });
        }

        private void UpgradeFirePowerByAds()
        {
            Fancy.Ads.AdsCenter.ShowAd(Fancy.Ads.AdType.RewardVideo, ad =>
            {
                firePowerButton.gameObject.SetActive(true);
                firePowerAdsButton.gameObject.SetActive(false);
                // A finished video grants one level without spending gems. Any other result grants
                // nothing.
                if (ad.result == Fancy.Ads.AdResult.Finished)
                {
                    ++WeaponProfile.instance.firePowerLevel;
                    WeaponProfile.instance.Save();

                    UpdateFirePower();

                    AdsHistory.instance.videoAdsTotal++;
                    AdsHistory.instance.Save();
                }
            });
        }

        private void UpgradeGemsByAds()
        {
            Fancy.Ads.AdsCenter.ShowAd(Fancy.Ads.AdType.RewardVideo, ad =>
            {
                gemButton.gameObject.SetActive(true);
                gemAdsButton.gameObject.SetActive(false);
                if (ad.result == Fancy.Ads.AdResult.Finished)
                {
                    // Same flow as fire power, raising the gem level instead.
                    ++IncomeProfile.instance.gemLevel;
                    IncomeProfile.instance.Save();

                    UpdateGem();

                    AdsHistory.instance.videoAdsTotal++;
                    AdsHistory.instance.Save();
                }
            });
        }

        private void UpgradeOfflineIncomeByAds()
        {
            Fancy.Ads.AdsCenter.ShowAd(Fancy.Ads.AdType.RewardVideo, ad =>
            {
                offlineIncomeButton.gameObject.SetActive(true);
                offlineIncomeAdsButton.gameObject.SetActive(false);
                if (ad.result == Fancy.Ads.AdResult.Finished)
                {
                    // Same flow, raising the offline-income level. Its higher percentage applies
                    // to later offline payouts.
                    ++IncomeProfile.instance.offlineIncomeLevel;
                    IncomeProfile.instance.Save();

                    UpdateOfflineIncome();

                    AdsHistory.instance.videoAdsTotal++;
                    AdsHistory.instance.Save();
                }
            });
        }

        private void UpgradePet1ByAds()
        {
            Fancy.Ads.AdsCenter.ShowAd(Fancy.Ads.AdType.RewardVideo, ad =>
            {
                _petUpgrade1Button.gameObject.SetActive(true);
                _petUpgrade1AdsButton.gameObject.SetActive(false);
                if (ad.result == Fancy.Ads.AdResult.Finished)
                {
                    // A finished video sets the try-max flag instead of raising a level.
                    // CheckButtonStates and UpdatePet1 then treat this ability as maxed.
                    PetProfile.instance.GetPetInfoById(PetProfile.instance.activePetId).ability1TryMaxEffect = 1;
                    PetProfile.instance.Save();

                    // Needed here because the normal pet button was shown again above.
                    // CheckButtonStates hides it, now that the flag marks the ability as maxed.
                    CheckButtonStates();
                    UpdatePet1();

                    AdsHistory.instance.videoAdsTotal++;
                    AdsHistory.instance.Save();
                }
            });
        }

        private void UpgradePet2ByAds()
        {
            Fancy.Ads.AdsCenter.ShowAd(Fancy.Ads.AdType.RewardVideo, ad =>
            {
                _petUpgrade2Button.gameObject.SetActive(true);
                _petUpgrade2AdsButton.gameObject.SetActive(false);
                if (ad.result == Fancy.Ads.AdResult.Finished)
                {
                    // Same as the first ability, but setting the second ability's flag.
                    PetProfile.instance.GetPetInfoById(PetProfile.instance.activePetId).ability2TryMaxEffect = 1;
                    PetProfile.instance.Save();

                    CheckButtonStates();
                    UpdatePet2();

                    AdsHistory.instance.videoAdsTotal++;
                    AdsHistory.instance.Save();
                }
            });
        }
    }
}
