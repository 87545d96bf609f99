/*
 * Builds the end-of-level screen each time it is enabled and pays out the level's gems once per
 * showing. OnEnable reads the score, high score and level progress from SessionStats and PlayData,
 * picks the pass or fail panel by whether any progress is left, and sets up the prize slider and
 * reward buttons from AdsHistory and ad availability. The normal, rewarded-video and prize
 * handlers all end in Balance, which the _done flag limits to a single payout. Balance plays the
 * screen's out-animation, runs the gem collection animation, then raises the restart event and
 * asks the main menu for a restart or the next level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fancy.Ads;
using Fancy;

namespace DorraVex
{

    public class GameOverController : MonoBehaviour
    {

        [SerializeField]
        private float _delayPlayGameOverAudioClip = 1f;
        [SerializeField]
        private int _maxGamePlayForPrize = 1;

        [SerializeField]
        private Text _levelScoreText;
        [SerializeField]
        private Text _highScoreText;
        [SerializeField]
        private Text _levelProgressText;
        [SerializeField]
        private Slider _levelProgress;
        [SerializeField]
        private Text _currentLevelText;
        [SerializeField]
        private Text _levelGemText;
        [SerializeField]
        private Text _currentPassLevelText;
        [SerializeField]
        private Text _doubleLevelGemText;
        [SerializeField]
        private MainMenuController _mainMenuController;
        [SerializeField]
        private GameObject _failScorePanel;
        [SerializeField]
        private GameObject _passScorePanel;
        [SerializeField]
        private GameObject _crownPanel;
        [SerializeField]
        private AudioClip _crownAppearAudioClip;
        [SerializeField]
        private AudioClip _gameOverAudioClip;
        [SerializeField]
        private AudioClip _collectGemAudioClip;
        [SerializeField]
        private AdjustPositionByTextLength _positionAdjuster;
        [SerializeField]
        private CollectGemAnimation _collectGemAnimation;
        [SerializeField]
        private Slider _prizeSlider;
        [SerializeField]
        private Image _happyPrizeLabel;
        [SerializeField]
        private GameObject _doubleEarnBtn;
        [SerializeField]
        private GameObject _prizeStartBtn;
        [SerializeField]
        private PrizeController _prizeController;

        [SerializeField]
        private GameEvent _uiRestartEvent;

        /// <summary>
        /// Both scores are captured in OnEnable and compared later in
        /// OnLevelProgressAnimationCompleted.
        /// </summary>
        private long _levelScore;
        private long _highScore;

        /// <summary>
        /// Set by the first Balance call of a showing and cleared in OnEnable, so a second button
        /// press or a late ad callback can't pay the gems twice.
        /// </summary>
        private bool _done = false;

        void OnEnable()
        {
            _done = false;

            _levelScore = SessionStats.instance.GetScore();
            _highScore = PlayData.instance.highScore.score;

            _levelScoreText.text = _levelScore.ToString("#,##0");
            string highScoreFormat = UnitySingleton<LocalizationManager>.instance.GetText("GameOverHighScore");
            _highScoreText.text = String.Format(highScoreFormat, _highScore);

            _currentLevelText.text = string.Format(
                "{0}", PlayData.instance.currentLevel);

            // progressLeft is the unfinished share of the level: 0.234 left gives 0.766 here, and
            // CeilToInt(76.6) shows 77%.
            _levelProgress.value = 1f - SessionStats.instance.currentLevel.progressLeft;
            _levelProgressText.text = string.Format(
                "{0}%", Mathf.CeilToInt(_levelProgress.value * 100));

            long levelGemVal = LevelGemBar.instance.GetGemNumber();
            string levelGemStr = levelGemVal.ToBriefNumber();
            _positionAdjuster.UpdateText(levelGemStr);

            _levelGemText.text = levelGemStr;
            // The doubled figure shown matches what a finished rewarded video pays in
            // OnDoubleCollectBtnClick.
            _doubleLevelGemText.text = (levelGemVal * 2).ToBriefNumber();

            _crownPanel.SetActive(false);



            // Any progress left means the level was failed; Balance repeats this same test to
            // choose restart or next level.
            if (SessionStats.instance.currentLevel.progressLeft > 0)
            {
                // failure
                UnitySingleton<AudioController>.instance.StopBg();
                StartCoroutine(WaitToPlayGameOverAudioClip());

                _failScorePanel.SetActive(true);
                _passScorePanel.SetActive(false);

                FancyAnalytics.CustomEvent("shibai", AnalyticsHelper.CurrentLevel);
            }
            else
            {
                // success
                AdsHistory.instance.rewardVideoLevelPassed++;
                // The passed-level count just raised is persisted at once, before the prize check
                // below reads it.
                AdsHistory.instance.Save();

                _failScorePanel.SetActive(false);
                _passScorePanel.SetActive(true);

                string passLevelFormat = UnitySingleton<LocalizationManager>.instance.GetText("BeatLevel");
                _currentPassLevelText.text = String.Format(passLevelFormat, SessionStats.instance.currentLevel.levelNumber);

                FancyAnalytics.CustomEvent("shengli", AnalyticsHelper.CurrentLevel);
            }
            // prize init
            _prizeSlider.value = ((float)AdsHistory.instance.rewardVideoLevelPassed) / _maxGamePlayForPrize;
            // With _maxGamePlayForPrize at 1, one passed level fills the slider (1 / 1) and swaps
            // the double-reward button for the prize button; below the threshold the double-reward
            // button shows instead.
            if (AdsHistory.instance.rewardVideoLevelPassed >= _maxGamePlayForPrize)
            {
                _happyPrizeLabel.gameObject.SetActive(false);
                _prizeSlider.transform.parent.gameObject.SetActive(true);
                _doubleEarnBtn.SetActive(false);
                _prizeStartBtn.SetActive(true);
            }
            else
            {
                _happyPrizeLabel.gameObject.SetActive(true);
                _prizeSlider.transform.parent.gameObject.SetActive(true);
                _doubleEarnBtn.SetActive(true);
                _prizeStartBtn.SetActive(false);
            }

            // Without ads, both reward buttons and the slider's parent are hidden, overriding the
            // choice above, so neither ad-based path can start from this screen.
            if (!AdsCenter.IsAvailable())
            {
                _doubleEarnBtn.SetActive(false);
                _prizeStartBtn.SetActive(false);
                _prizeSlider.transform.parent.gameObject.SetActive(false);
            }

            // Slides the total-gem bar back to its laid-out position with no delay.
            GemBar.instance.In(0f);
        }

        private IEnumerator WaitToPlayGameOverAudioClip()
        {
            yield return new WaitForSeconds(_delayPlayGameOverAudioClip);
            UnitySingleton<AudioController>.instance.PlayBg(_gameOverAudioClip);
        }

        public void OnLevelProgressAnimationCompleted()
        {
            // Ties count: a level score equal to the high score read in OnEnable also shows the
            // crown.
            if (_levelScore >= _highScore)
            {
                _crownPanel.SetActive(true);
                UnitySingleton<AudioController>.instance.PlayAudio(_crownAppearAudioClip);
            }
        }



        public void OnNormalCollectBtnClick()
        {
            // Pays the level's gems at face value; the second argument is handed to the collect
            // animation unchanged.
            Balance(LevelGemBar.instance.GetGemNumber(), 6);

        }

        public void OnDoubleCollectBtnClick()
        {



            FancyAnalytics.CustomEvent("shuangbei", AnalyticsHelper.CurrentLevel);
            // The callback handles three outcomes: a finished video doubles the payout, a skipped
            // one pays face value, and anything else only shows a message, leaving Balance
            // uncalled so another button can still be used.
            AdsCenter.ShowAd(AdType.RewardVideo, (ad) =>
            {
                // Reset on every outcome, errors included; LevelInfoController adds one to this
                // counter at each level start.
                AdsHistory.instance.fullScreenVideoCounter = 0;

                switch (ad.result)
                {
                    case AdResult.Finished:
                        AdsHistory.instance.videoAdsTotal++;
                        AdsHistory.instance.Save();
                        Balance(LevelGemBar.instance.GetGemNumber() * 2, 8);
                        break;

                    case AdResult.Skipped:
                        Balance(LevelGemBar.instance.GetGemNumber(), 6);

                        break;

                    default:
                        // error
                        UnitySingleton<MessageBar>.instance.AddToQueue("failure to play video", 1f);
                        break;
                }
            });
        }

        public void OnPrizeButtonCLick()
        {
            FancyAnalytics.CustomEvent("shuangbei", AnalyticsHelper.CurrentLevel);

            // The callback receives the multiplier to apply and also clears the passed-level
            // count, so the prize slider starts empty on the next showing.
            _prizeController.Show((prizeMultipler) =>
            {
                Debug.Log("multipler: " + prizeMultipler + ", " + LevelGemBar.instance.GetGemNumber());
                AdsHistory.instance.fullScreenVideoCounter = 0;
                AdsHistory.instance.rewardVideoLevelPassed = 0;
                AdsHistory.instance.Save();
                Balance(LevelGemBar.instance.GetGemNumber() * prizeMultipler, 6);
            });
        }

        /// <summary>
        /// Returns false and does nothing once a payout has begun in this showing. Otherwise it
        /// starts the screen's out-animation and, in the finish hook, plays the collect animation
        /// for the given gems, then routes to restart or next level by the same progressLeft test
        /// as OnEnable.
        /// </summary>
        private bool Balance(long gems, int count)
        {
            if (_done)
                return false;

            _done = true;

            BaseAnimationController bac = GetComponent<BaseAnimationController>();
            bac.Out(null);
            bac.outFinishAction = delegate ()
            {
                // The hook clears itself on its first run, so a later out-animation of this
                // controller doesn't repeat the payout.
                bac.outFinishAction = null;

                // Zero gems skip the collect sound but still run the animation and the transition
                // that follows it.
                if (gems > 0)
                {
                    UnitySingleton<AudioController>.instance.PlayAudio(_collectGemAudioClip);
                }

                _collectGemAnimation.Play(gems, delegate ()
                {
                    if (SessionStats.instance.currentLevel.progressLeft > 0)
                    {
                        // failure
                        _uiRestartEvent.Raise();
                        _mainMenuController.ShowRestartGame();
                    }
                    else
                    {
                        // success
                        _uiRestartEvent.Raise();
                        _mainMenuController.ShowNextLevel();
                    }
                }, count);
            };

            return true;
        }
    }
}
