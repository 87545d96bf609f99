/*
 * Drives the main menu shown between games. When it becomes active it refreshes the high score,
 * current level, new-unlock marker and banner ad, then starts the offline-income check and chains
 * the unlock-success popup to the end of that check. ShowNextLevel and ShowRestartGame pick which
 * of the two result panels is visible. They fill that panel from PlayData and SessionStats, play
 * the menu in-animation and clear one-shot pet trial flags. Both first call CheckForAds, which
 * advances persistent ad counters in PlayData and AdsHistory, may show a full-screen or
 * interstitial ad, and saves both stores.
 */
using System.Collections.Generic;
using Fancy;
using Fancy.Ads;
using UnityEngine;
using UnityEngine.UI;
namespace DorraVex {
    public class MainMenuController : MonoBehaviour {
        [SerializeField] private MainMenuAnimationController _animationController;
        [SerializeField] private OfflineIncomeController _offlineIncomeController;
        [SerializeField] private Text _highScoreText;
        [SerializeField] private Text _currentLevelText;
        [SerializeField] private GameObject _highScorePanel;
        [SerializeField] private Image _theBestImage;
        [SerializeField] private float _theBestStartX = -120;
        [SerializeField] private GameObject _redPoint;
        [SerializeField] private UnlockSuccessController _unlockSuccessController;
        [SerializeField] private GameObject _restartGamePanel;
        [SerializeField] private GameObject _nextLevelPanel;
        [SerializeField] private Text _lastLevelText;
        [SerializeField] private Text _gameScoreText;
        [SerializeField] private Text _nextLevelText;
        /// <summary>
        /// Counts full-screen video attempts made by this instance. CheckForAds stops trying
        /// full-screen videos once it reaches 2, and nothing here resets it.
        /// </summary>
        private int _fullScreenVideoAdsCounter = 0;
        private void Awake () {
            _nextLevelPanel.SetActive (false);
        }
        /// <summary>
        /// Fills the "next level" result panel. PlayData.currentLevel is used as the level to play
        /// next, and one less is used as the level just beaten.
        /// </summary>
        public void ShowNextLevel () {
            CheckForAds ();
            _restartGamePanel.SetActive (false);
            _nextLevelPanel.SetActive (true);
            string text = UnitySingleton<LocalizationManager>.instance.GetText ("NextLevel");
            _nextLevelText.text = string.Format (text, PlayData.instance.currentLevel);

            text = UnitySingleton<LocalizationManager>.instance.GetText ("BeatLevel2");
            // For example, if currentLevel is 5, the next-level text shows 5 and this text shows
            // 4.
            _lastLevelText.text = string.Format (text, PlayData.instance.currentLevel - 1);

            long score = SessionStats.instance.GetScore ();
            // The "#,##0" format adds group separators and shows 0 for zero, so 1234567 becomes
            // "1,234,567" under an English culture.
            _gameScoreText.text = score.ToString ("#,##0");
            _animationController.In ();
            ResetPetTryAbilityMaxEffect ();
        }
        public void ShowRestartGame () {
            CheckForAds ();
            _restartGamePanel.SetActive (true);
            _nextLevelPanel.SetActive (false);
            _animationController.In ();
            ResetPetTryAbilityMaxEffect ();
        }
        /// <summary>
        /// Decides whether to show an ad on this visit to the menu, then persists both counter
        /// stores. It is called at the start of both ShowNextLevel and ShowRestartGame, so it runs
        /// once per finished game.
        /// </summary>
        private void CheckForAds () {
            // Warm-up: the first two games only raise firstTimeGamePlayed. On the third, the
            // counter reaches 3 and the interaction counter below starts counting in that same
            // call.
            if (AdsHistory.instance.firstTimeGamePlayed < 3) {
                AdsHistory.instance.firstTimeGamePlayed++;
            }

            if (AdsHistory.instance.firstTimeGamePlayed >= 3) {
                PlayData.instance.interactionAdsCounter++;
            }
            bool showInteractionAds = false;
            // Interstitial cadence from the interaction counter: counts 1 to 5 show every time.
            // From 6 to 20, every second game shows (7, 9, ... 19). Above 20, every third game
            // shows (23, 26, ...). For example, at 21, (21-20)%3 = 1, so no ad.
            if (PlayData.instance.interactionAdsCounter > 20) {
                showInteractionAds = (PlayData.instance.interactionAdsCounter - 20) % 3 == 0;
            } else if (PlayData.instance.interactionAdsCounter > 5) {
                showInteractionAds = (PlayData.instance.interactionAdsCounter - 5) % 2 == 0;
            } else if (PlayData.instance.interactionAdsCounter > 0) {
                showInteractionAds = true;
            }

            // A full-screen video takes precedence over the interstitial once
            // AdsHistory.fullScreenVideoCounter reaches 5, and ResurrectController sets that
            // counter back to 0. The local attempt counter rises even when no full-screen ad is
            // provided, so that branch still blocks the interstitial for that call.
            if (AdsHistory.instance.fullScreenVideoCounter >= 5 && _fullScreenVideoAdsCounter < 2 && AdsCenter.IsAvailable ()) {
                _fullScreenVideoAdsCounter++;
                if (AdsCenter.IsAdProvided (AdType.FullScreenVideo)) {
                    AdsCenter.ShowAd (AdType.FullScreenVideo);
                }

            } else if (showInteractionAds && AdsCenter.IsAvailable ()) {
                AdsCenter.ShowAd (AdType.Interaction);
            }

            // Both stores are saved on every call, even when no ad was shown, because the counters
            // above may have changed.
            PlayData.instance.Save ();
            AdsHistory.instance.Save ();
        }
        /// <summary>
        /// Clears the active pet's "try max effect" flags for both abilities after a game. It saves
        /// only when a flag was actually 1.
        /// </summary>
        private void ResetPetTryAbilityMaxEffect () {
            PetInfo petInfo = PetProfile.instance.GetPetInfoById (PetProfile.instance.activePetId);
            if (petInfo.ability1TryMaxEffect == 1) {
                petInfo.ability1TryMaxEffect = 0;
                PetProfile.instance.Save ();
            }
            if (petInfo.ability2TryMaxEffect == 1) {
                petInfo.ability2TryMaxEffect = 0;
                PetProfile.instance.Save ();
            }
        }
        /// <summary>
        /// Refreshes everything each time the menu is activated. The background music stops and the
        /// banner is hidden while the menu is up.
        /// </summary>
        private void OnEnable () {
            UnitySingleton<AudioController>.instance.StopBg ();
            UpdateHighScore ();
            UpdateCurrentLevel ();
            ShowOfflineIncome ();
            ShowRedPoint ();
            if (AdsCenter.IsAvailable ()) {
                AdsCenter.HideAd (AdType.Banner);
            }
        }
        public void ShowOfflineIncome () {
            // The finish action is replaced each time, so only one unlock-success callback is
            // attached, however often the menu is re-enabled. OfflineIncomeController calls it
            // whether or not it shows its panel.
            _offlineIncomeController.OnFinishAction = null;
            _offlineIncomeController.OnFinishAction = delegate {
                _unlockSuccessController.Show ();
            };
            _offlineIncomeController.CheckOfflineIncome ();
        }
        private void UpdateCurrentLevel () {
            int currentLevel = PlayData.instance.currentLevel;
            string text = UnitySingleton<LocalizationManager>.instance.GetText ("CurrentLevel");
            _currentLevelText.text = string.Format (text, currentLevel);
        }
        private void UpdateHighScore () {
            long highScore = PlayData.instance.highScore.score;
            if (highScore > 0) {
                _highScorePanel.SetActive (true);
                _highScoreText.text = highScore.ToString ();
                // The "best" image sits to the left of the score text and moves further left as
                // the text widens. With _theBestStartX at -120 and a 80-unit-wide text, x becomes
                // -200.
                int textWidth = _highScoreText.text.CalculateTextLength (_highScoreText.font, _highScoreText.fontSize, _highScoreText.fontStyle);
                Vector2 anchoredPosition = _theBestImage.rectTransform.anchoredPosition;
                anchoredPosition.x = _theBestStartX - textWidth;
                _theBestImage.rectTransform.anchoredPosition = anchoredPosition;
            } else {
                // A high score of zero or less is treated as "no high score yet", and the whole
                // panel is hidden.
                _highScorePanel.SetActive (false);
            }

        }

        /// <summary>
        /// The marker is shown when at least one character or theme is newly unlocked, and hidden
        /// otherwise.
        /// </summary>
        private void ShowRedPoint () {
            List<string> unlockCharacterList = CharacterProfile.instance.GetNewUnlockCharacters ();
            List<string> unlockThemeList = ThemeProfile.instance.GetNewUnlockThemes ();
            if (unlockCharacterList.Count > 0 || unlockThemeList.Count > 0) {
                _redPoint.SetActive (true);
            } else {
                _redPoint.SetActive (false);
            }
        }
    }
}
