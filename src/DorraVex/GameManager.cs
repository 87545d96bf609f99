/*
 * Drives the game's lifecycle through events wired in the inspector. Start resets the stage and
 * waits for a new game, and StartNewGame resets the shared session and starts the saved level.
 * Player death ends the level as lost, and clearing all enemies ends it as won. Each outcome
 * records analytics, updates and saves play data and fires its event; a loss also pauses enemies
 * briefly and raises the game-over event one second later. While a level is running, Update ticks
 * the session on every frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{

    public class GameManager : MonoBehaviour
    {
        [SerializeField]
        private UnityEvent onStageReload;
        [SerializeField]
        private UnityEvent onWaitForNewGame;
        [SerializeField]
        private UnityEvent onLevelReadyToStart;
        [SerializeField]
        private UnityEvent onLevelPassed;
        [SerializeField]
        private UnityEvent onGameOver;
        [SerializeField]
        private UnityEvent onSecondChanceStart;
        private SessionStats _runningSession;
        /// <summary>
        /// Cleared on death and set again by a new game or a second chance; a win is ignored while
        /// it is false.
        /// </summary>
        private bool _playerAlive;

        #region MonoBehaviours

        /// Start is called on the frame when a script is enabled just before any of the Update methods is called the first time.
        /// </summary>
        private void Start()
        {
            PlayData.instance.CheckDays();
            Reset();
        }

        /// Update is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            // _runningSession is null after a game over, so ticking stops until a new game or a
            // second chance sets it again.
            if (_runningSession && _runningSession.IsLevelOngoing())
            {
                _runningSession.Tick();
            }
        }
        #endregion

        private void WaitForNewGame()
        {
            onWaitForNewGame.Invoke();
        }

        public void Reset()
        {
            ReloadStage();
            WaitForNewGame();
        }

        public void StartNewGame()
        {
            _playerAlive = true;
            _runningSession = SessionStats.instance;
            _runningSession.ResetForNewGame(Gameplay.current);
            StartNewLevel();
        }

        public void GoToNextLevel()
        {
            StartNewLevel();
        }

        private void StartNewLevel()
        {
            // The level comes from saved play data, which LevelPassed increments, so both
            // GoToNextLevel and a fresh game start from it.
            int levelId = PlayData.instance.currentLevel;

            _runningSession.currentLevel.ResetForNewLevel(
                        levelId,
                        Gameplay.current,
                        WeaponProfile.instance,
                        IncomeProfile.instance);

            onLevelReadyToStart.Invoke();

            string curLevel = AnalyticsHelper.CurrentLevel;

            Fancy.FancyAnalytics.StartLevel(curLevel);
            Fancy.FancyAnalytics.CustomEvent("gkks", curLevel);
        }

        public void OnPlayerDied()
        {
            _playerAlive = false;

            GameOver();
        }

        public void OnAllEnemiesKilled()
        {
            // Clearing the field after the player has died does not count as a win.
            if(!_playerAlive)
            {
                return;
            }

            LevelPassed();
        }

        /// <summary>
        /// 让玩家活过来一次，继续本次关卡。
        /// </summary>
        public void StartSecondChance ()
        {
            _playerAlive = true;
            // The session is fetched again because GameOver set _runningSession to null, and the
            // level result is reset to Unknown so it can be decided again.
            _runningSession = SessionStats.instance;
            _runningSession.secondChanceUsed = true;

            _runningSession.currentLevel.SetLevelResult(LevelResult.Unknown);
            onSecondChanceStart.Invoke();
        }

        IEnumerator PauseEnemyOnPlayerDied ()
        {
            SessionStats.instance.enemyPaused = true;
            yield return new WaitForSeconds(Gameplay.current.enemyPauseTimeOnPlayerDied);
            SessionStats.instance.enemyPaused = false;
        }

        private void LevelPassed()
        {
            string curLevel = AnalyticsHelper.CurrentLevel;

            Fancy.FancyAnalytics.FinishLevel(curLevel);
            Fancy.FancyAnalytics.CustomEvent("shengli", curLevel);

            SessionStats sessionStats = _runningSession;

            sessionStats.currentLevel.SetLevelResult(LevelResult.Won);
            // Advancing the saved level and clearing the attempts makes the next StartNewLevel
            // load the following level.
            PlayData.instance.currentLevel++;
            PlayData.instance.currentLevelAttempts = 0;
            PlayData.instance.UpdateHighScores(sessionStats.GetScore(), sessionStats.loadedCharacterId, sessionStats.loadedThemeId);
            PlayData.instance.Save();

            onLevelPassed.Invoke();
        }

        // Game Over.
        private void GameOver()
        {
            string curLevel = AnalyticsHelper.CurrentLevel;
            Fancy.FancyAnalytics.FailLevel(curLevel);
            Fancy.FancyAnalytics.CustomEvent("shibai", curLevel);

            SessionStats sessionStats = _runningSession;

            sessionStats.currentLevel.SetLevelResult(LevelResult.Lost);
            // Only a loss counts an attempt and a game played; the level index stays the same for
            // a retry.
            PlayData.instance.currentLevelAttempts++;
            PlayData.instance.gamesPlayed++;
            PlayData.instance.UpdateHighScores(sessionStats.GetScore(), sessionStats.loadedCharacterId, sessionStats.loadedThemeId);
            PlayData.instance.Save();

            _runningSession = null;

            // Both coroutines run side by side: enemies stay paused for the configured time while
            // the game-over event waits one second.
            StartCoroutine(PauseEnemyOnPlayerDied());
            StartCoroutine(GameOverring());
        }

        private void ReloadStage()
        {
            onStageReload.Invoke();
        }

        IEnumerator GameOverring()
        {
            yield return new WaitForSeconds(1f);
            onGameOver.Invoke();
        }
    }
}
