/*
 * Runs the in-level HUD: score, progress bar, pet cool-down fill, and reactions to enemy deaths,
 * boss UI, pause, level pass and game over. OnEnable subscribes to the static score, progress and
 * enemy events and to the boss UI events, and OnDisable removes the same handlers, so the HUD
 * reacts only while active. ResetForNewLevel shows the current score without a pulse, fills the
 * bar, removes any firework and hooks a one-shot reset of the boss UI and level gem bar. On game
 * over it opens either the ad resurrection panel or the game-over panel and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fancy;
using Fancy.Ads;

namespace DorraVex
{

    public class LevelInfoController : MonoBehaviour
    {

        [SerializeField]
        private GameObject _playingPanel;
        [SerializeField]
        private GameObject _pausePanel;
        [SerializeField]
        private Text scoreText;
        [SerializeField]
        private Vector3 scoreTextEndScale = Vector3.one;
        [SerializeField]
        private float scaleScoreTextDuration = 1f;
        [SerializeField]
        private Slider levelProgress;
        [SerializeField]
        private Image progressFill;
        /// <summary>
        /// Ordered from full bar to empty bar; UpdateProgressColor blends between neighbours and
        /// needs at least one entry.
        /// </summary>
        [SerializeField]
        private Color[] fillColors = { Color.green, Color.yellow, Color.red };
        [SerializeField]
        private Text currentLevelProgressText;
        [SerializeField]
        private BossAppearAnimationController bossAppearAnimCtrler;
        [SerializeField]
        private GameObject fireworkVfxPrefab;
        [SerializeField]
        private SettingAnimationController _adsResurrectAnimationController;
        [SerializeField]
        private BaseAnimationController _gameOverAnimationController;
        [SerializeField]
        private AudioClip _victoryAudioClip;
        [SerializeField]
        private AudioClip _enemyDiedAudioClip;
        [SerializeField]
        private AudioClip _bossDiedAudioClip;
        [SerializeField]
        private LevelInfoAnimationController _levelInfoAnimationController;
        [SerializeField]
        private PetController _petController;
        [SerializeField]
        private Image _petCoolDownProgress;

        [SerializeField]
        private UnityEngine.Events.UnityEvent fireEnableEvent;
        [SerializeField]
        private UnityEngine.Events.UnityEvent fireDisableEvent;

        private GoTween _scoreTween;
        private Vector3 _scoreTextScale;
        /// <summary>
        /// Set by ResetForNewLevel so the score shown at level start doesn't pulse; OnScoreChanged
        /// clears it after one use.
        /// </summary>
        private bool _firstTimeIgnoreScale = false;
        /// <summary>
        /// Kept so the next ResetForNewLevel can destroy the firework left from the passed level.
        /// </summary>
        private GameObject _firework;

        void Start()
        {
            if (AdsCenter.IsAvailable())
            {
                AdsCenter.PrepareAd(AdType.Banner);
            }
        }

        public void ResetForNewLevel()
        {
            _firstTimeIgnoreScale = true;
            OnScoreChanged(SessionStats.instance.GetScore());
            // Passing 0 sets the slider to 1, shown as 100% with the first fill color.
            OnProgressChanged(0f);
            if (_firework != null)
            {
                Destroy(_firework);
            }
            // One-shot hook: it clears itself, so the boss UI and level gem bar are reset once per
            // level start.
            _levelInfoAnimationController.inStartAction = delegate ()
            {
                _levelInfoAnimationController.inStartAction = null;

                bossAppearAnimCtrler.Reset();
                LevelGemBar.instance.ResetForNewLevel();
            };

            // Counts level starts; GameOverController sets it back to zero after a rewarded video
            // or a prize.
            AdsHistory.instance.fullScreenVideoCounter += 1;
            FancyAnalytics.CustomEvent("gkks", AnalyticsHelper.CurrentLevel);

            Debug.Log("level start, " + Time.frameCount);
        }

        void Update()
        {
            _petCoolDownProgress.fillAmount = _petController.GetCoolDownProgress();
        }

        void OnEnable()
        {
            SessionStats.onScoreChanged += OnScoreChanged;
            LevelStats.onProgressChanged += OnProgressChanged;

            bossAppearAnimCtrler.onBossUIAppear += OnFireDisable;
            bossAppearAnimCtrler.onBossUIDisappear += OnFireEnable;

            EnemyValue.onValueHitZero += OnValueHitZero;

            UnitySingleton<AudioController>.instance.RandomPlayBg();
            if (AdsCenter.IsAvailable())
            {
                AdsCenter.ShowAd(AdType.Banner);
            }
        }

        void OnDisable()
        {
            SessionStats.onScoreChanged -= OnScoreChanged;
            LevelStats.onProgressChanged -= OnProgressChanged;

            EnemyValue.onValueHitZero -= OnValueHitZero;

            bossAppearAnimCtrler.onBossUIAppear -= OnFireDisable;
            bossAppearAnimCtrler.onBossUIDisappear -= OnFireEnable;

            // A pulse cut short leaves the text at its resting size and lets the next one start.
            if (_scoreTween != null)
            {
                _scoreTween.destroy();
                _scoreTween = null;
                scoreText.rectTransform.localScale = _scoreTextScale;
            }
        }

        public void OnPause()
        {
            // A time scale of 0 also holds scaled-time waits such as WaitToShowPassAnimation until
            // OnResume sets it back to 1.
            Time.timeScale = 0f;
            UnitySingleton<AudioController>.instance.SetSoundOnOff(false);

            _playingPanel.SetActive(false);
            _pausePanel.SetActive(true);

            if (AdsCenter.IsAvailable())
            {
                AdsCenter.ShowAd(AdType.Interaction);
            }
        }

        public void OnResume()
        {
            Time.timeScale = 1f;
            // Flags OfflineIncomeController to check for a payout after the pause.
            OfflineIncomeController.payoutCheckNeeded = true;

            UnitySingleton<AudioController>.instance.SetSoundOnOff(GameSettings.instance.soundFxOn);

            _playingPanel.SetActive(true);
            _pausePanel.SetActive(false);
        }

        void OnApplicationPause(bool pause)
        {
            // Backgrounding the app goes through OnPause, so the player comes back to the pause
            // panel; returning doesn't resume by itself.
            if (pause == true)
            {
                OnPause();
            }
        }

        public void OnLevelPassed()
        {
            showFirework();
            OnFireDisable();
            UnitySingleton<AudioController>.instance.PlayAudio(_victoryAudioClip);
            UnitySingleton<AudioController>.instance.StopFireAudio();
            StartCoroutine(WaitToShowPassAnimation());
            UnitySingleton<AudioController>.instance.PlayLevelPassBg();
        }

        public void OnGameOver()
        {
            // The resurrection panel needs both a second chance and available ads; otherwise the
            // normal game-over panel opens.
            if (SessionStats.instance.IsSecondChanceAvailable() && AdsCenter.IsAvailable())
            {
                _adsResurrectAnimationController.In();
            }
            else
            {
                _gameOverAnimationController.In();
            }
            // Deactivating the HUD runs OnDisable, which removes all event handlers and stops any
            // running score pulse.
            gameObject.SetActive(false);
            UnitySingleton<AudioController>.instance.StopFireAudio();
        }

        private void OnScoreChanged(long score)
        {
            // Up to 99999 the full number with group separators shows, e.g. 12345 as "12,345";
            // larger scores use the brief form.
            if (score <= 99999)
            {
                scoreText.text = score.ToString("#,##0");
            }
            else
            {
                scoreText.text = score.ToBriefNumber();
            }

            // Skipped once after ResetForNewLevel; every later change pulses the text.
            if (!_firstTimeIgnoreScale)
            {
                ScaleScoreNumber(scoreText.rectTransform);
            }

            if (_firstTimeIgnoreScale)
            {
                _firstTimeIgnoreScale = false;
            }
        }

        private void OnProgressChanged(float progress)
        {
            // E.g. progress 0.234 sets the slider to 0.766 and the text to CeilToInt(76.6) = 77%.
            levelProgress.value = 1 - progress;
            currentLevelProgressText.text = string.Format(
            "{0}%", Mathf.CeilToInt(levelProgress.value * 100));
            UpdateProgressColor(levelProgress.value);

        }

        /// <summary>
        /// With the three default colors, count is 2 and each band is 0.5 wide: 1 gives green; 0.75
        /// falls in the first band, t = (0.75 − 0.5) × 2 = 0.5, halfway from yellow to green; 0.2
        /// falls in the second band, t = 0.4, from red toward yellow. Values below zero fall
        /// through to the last color.
        /// </summary>
        private void UpdateProgressColor(float progress)
        {
            float range = 1f;
            if (progress >= range)
            {
                progressFill.color = fillColors[0];
                return;
            }
            int count = fillColors.Length - 1;
            float singleColRange = 1f / count;
            for (int i = 0; i < count; i++)
            {
                range -= singleColRange;
                if (progress >= range)
                {
                    progress = (progress - range) * count;
                    progressFill.color = Color.Lerp(fillColors[i + 1], fillColors[i], progress);
                    return;
                }
            }

            progressFill.color = fillColors[fillColors.Length - 1];
        }

        /// <summary>
        /// Only one pulse runs at a time: changes during a pulse update the text but don't restart
        /// it. The resting scale is saved at the start so the second tween returns to it and
        /// OnDisable can restore it.
        /// </summary>
        private void ScaleScoreNumber(Transform trans)
        {
            if (_scoreTween != null)
            {
                return;
            }
            _scoreTextScale = trans.localScale;

            _scoreTween = Go.to(trans, scaleScoreTextDuration, new GoTweenConfig()
                .scale(scoreTextEndScale)
                .onComplete(delegate (AbstractGoTween onComplete)
                {
                    _scoreTween = Go.to(trans, scaleScoreTextDuration, new GoTweenConfig()
                        .scale(_scoreTextScale)
                        .onComplete(delegate (AbstractGoTween onComplete2)
                        {
                            _scoreTween = null;
                        }));
                }));
        }

        private void showFirework()
        {
            _firework = Instantiate(fireworkVfxPrefab);
        }

        private void OnFireEnable()
        {
            fireEnableEvent.Invoke();
        }

        private void OnFireDisable()
        {
            fireDisableEvent.Invoke();
        }

        private IEnumerator WaitToShowPassAnimation()
        {
            // A scaled-time wait, so a pause during it delays the hand-off to the game-over panel.
            yield return new WaitForSeconds(3f);
            var gameOverAnimation = _gameOverAnimationController.gameObject;
            _levelInfoAnimationController.Out(gameOverAnimation);
        }

        private void OnValueHitZero(GameObject enemy)
        {
            ShakeCameraWhenEnemyDied();
            VibrationController.instance.Impact();
            // A BossController on the enemy selects the boss death sound; every enemy gets the
            // camera shake and the vibration.
            if (enemy.GetComponent<BossController>() != null)
            {
                UnitySingleton<AudioController>.instance.PlayAudio(_bossDiedAudioClip);
            }
            else
            {
                UnitySingleton<AudioController>.instance.PlayAudio(_enemyDiedAudioClip);
            }
        }

        private void ShakeCameraWhenEnemyDied()
        {
            UnitySingleton<ShakeCamera>.instance.PlayExplosionShake();
        }
    }
}
