/*
 * Loads the player's game scene into a fresh preferences file, then drives it through Engine one
 * frame or one span of game time at a time and checks what the scene holds afterwards. Most tests
 * start from LoadGameScene, and the ad test starts from Engine.Reset alone. Objects are found by
 * scanning Engine.AllGameObjects, and state is read from shared singletons such as
 * SessionStats.instance, PlayData.instance and Gameplay.current.
 */
using System.Linq;
using DorraVex;
using Player;
using Fancy.Ads;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on, run in this process on the player's game scene.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Points PlayerPrefs at a new file from Game.NewPrefsFile so that no test sees another's
        /// saved data. It also silences Debug output, resets the engine, registers and loads scene
        /// 1, and runs one frame before looking up GameManager.
        /// </summary>
        private static GameManager LoadGameScene()
        {
            System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Game.NewPrefsFile());
            PlayerPrefs.Reload();
            Debug.output = System.IO.TextWriter.Null;
            Engine.Reset();
            SceneManager.Register(1, "Game", Player.Scenes.BuildGame);
            SceneManager.LoadScene(1);
            Engine.Frame();
            return Object.FindObjectOfType<GameManager>();
        }

        /// <summary>
        /// Only objects active in the hierarchy count, so an object lying inactive in a pool is
        /// skipped; objects without a T are dropped.
        /// </summary>
        private static T[] Active<T>() where T : Component
        {
            return Engine.AllGameObjects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();
        }

        private static EnemyController[] Enemies()
        {
            return Active<EnemyController>();
        }

        /// <summary>
        /// Unlike Active, this also sees inactive objects and returns the first match; First throws
        /// if there is none.
        /// </summary>
        private static T Find<T>() where T : Component
        {
            return Engine.AllGameObjects.Select(go => go.GetComponent<T>()).First(c => c != null);
        }

        /// <summary>
        /// A tap on the menu: the level starts and its HUD comes in.
        /// </summary>
        private static void Tap()
        {
            Find<FingerDownHandler>().OnFingerDown.Invoke();
            Engine.Run(1f);
        }

        [Fact]
        public void KillingASizeTwoEnemyLeavesTwoOfSizeOne()
        {
            LoadGameScene().StartNewGame();
            // Advances frame by frame until the first enemy exists, then runs one more frame
            // before expecting exactly one.
            while (Enemies().Length == 0)
                Engine.Frame();
            Engine.Frame();
            var first = Enemies().Single();
            Assert.Equal(2, first.size);

            // The test expects a hit of 1000 to kill the size-two enemy outright.
            first.value.OnHit(1000);
            Engine.Frame();

            Assert.Equal(new[] { 1, 1 }, Enemies().Select(enemy => enemy.size));
        }

        [Fact]
        public void AGemNobodyCollectsGoesBackToThePoolWhenItsLifeEnds()
        {
            LoadGameScene().StartNewGame();
            GemSpawner.instance.SpawnPowerUpGems(new Vector3(3f, 5f, 0f), true);
            var gems = Active<Gem>();
            Assert.NotEmpty(gems);

            // Runs 0.1 s past gemSurvivalTime, so the life of every gem spawned above has ended.
            Engine.Run(Gameplay.current.gemSurvivalTime + 0.1f);

            Assert.Empty(Active<Gem>());
            // GetGem handing back one of the earlier gems' objects shows that they returned to the
            // pool.
            Assert.Contains(Gem.GetGem(), gems.Select(gem => gem.gameObject));
        }

        [Fact]
        public void ARewardedVideoEndsInItsHandlerAsFinished()
        {
            // No scene is loaded here; the ads centre is started on a bare, reset engine.
            Engine.Reset();
            bool? ready = null;
            AdsCenter.Init(success => ready = success);
            Engine.Frame();
            AbstractAd shown = null;
            AdsCenter.ShowAd(AdType.RewardVideo, ad => shown = ad);
            Engine.Run(0.1f);

            Assert.True(ready);
            Assert.Equal(AdResult.Finished, shown.result);
        }

        [Fact]
        public void AnEnemyInFuryKeepsItsSpeedThroughAPause()
        {
            LoadGameScene().StartNewGame();
            // Shielded, as by the power-up, the player lives until the test's own death.
            Active<CharacterCollider>().Single().invincible = true;
            while (Enemies().Length == 0)
                Engine.Frame();
            var enemy = Enemies().First();
            // Fury is started only once the enemy has finished appearing.
            while (!enemy.movement.IsAppearFinish())
                Engine.Frame();
            enemy.movement.StartFury();
            Engine.Frame();
            var body = enemy.GetComponent<Rigidbody2D>();
            // The speed is taken one frame after StartFury.
            float speed = body.velocity.magnitude;

            // The player's death holds the enemies still for a while.
            Find<PlayerHealth>().Die();
            Engine.Frame();
            Assert.True(SessionStats.instance.enemyPaused);
            // Runs 0.1 s past enemyPauseTimeOnPlayerDied, so the pause is over when the speed is
            // compared, to 3 decimal places.
            Engine.Run(Gameplay.current.enemyPauseTimeOnPlayerDied + 0.1f);

            Assert.Equal(speed, body.velocity.magnitude, 3);
        }

        [Fact]
        public void TheArrowPetsVolleySpansItsWholeFan()
        {
            var game = LoadGameScene();
            // Pet "6" is unlocked and made active before Reload, so the controller reloads with
            // it.
            PetProfile.instance.MakePetUnlocked("6");
            PetProfile.instance.activePetId = "6";
            Find<PetController>().Reload();
            game.StartNewGame();
            // No enemy comes, so nothing ends the level before the cool-down does.
            Find<EnemyManager>().Pause();
            // Stops at the first frame that has an arrow, or after 30 s of game time summed from
            // Time.deltaTime.
            for (float t = 0; t < 30f && Active<Arrow>().Length == 0; t += Time.deltaTime)
                Engine.Frame();

            // 30 degrees from either side, three arrows: one straight up and one 60 degrees to each side.
            var angles = Active<Arrow>().Select(arrow => (int)System.Math.Round((arrow.transform.localEulerAngles.z + 540f) % 360f - 180f)).OrderBy(a => a);
            // The angles are folded into -180 to 180 before comparing: a z of 300 gives (300 +
            // 540) % 360 - 180 = -60, a z of 60 gives 60 and a z of 0 gives 0.
            Assert.Equal(new[] { -60, 0, 60 }, angles);
        }

        [Fact]
        public void TwoGemCollectionsAtOnceEachPayAndCallBackOnce()
        {
            LoadGameScene();
            var collect = Find<CollectGemAnimation>();
            long balance = PlayData.instance.gemBalance;
            int first = 0, second = 0;

            // The second Play starts 0.3 s into the first, so the two collections overlap; the
            // following 5 s lets both finish.
            collect.Play(5, () => first++);
            Engine.Run(0.3f);
            collect.Play(7, () => second++);
            Engine.Run(5f);

            Assert.Equal((1, 1), (first, second));
            // Each amount is paid once, so the balance grows by 5 + 7 = 12.
            Assert.Equal(balance + 12, PlayData.instance.gemBalance);
        }

        [Fact]
        public void AScorePulseCutShortByTheGameOverLeavesTheScoreAtRestAndPulsesAgainOnTheSecondChance()
        {
            LoadGameScene();
            AdsCenter.Init(success => { });
            var levelInfo = Find<LevelInfoController>();
            // An end scale of 1.5 makes a pulse plain against the 1.1 threshold checked at the
            // end.
            SceneKit.Set(levelInfo, "scoreTextEndScale", new Vector3(1.5f, 1.5f, 1f));
            var score = ((UnityEngine.UI.Text)SceneKit.Get(levelInfo, "scoreText")).transform;
            Tap();

            SessionStats.instance.IncreaseScore(5);
            Find<PlayerHealth>().Die();
            // By 1.2 s after the death, the level info is expected to be hidden, with the score
            // back at scale one.
            Engine.Run(1.2f);
            Assert.False(levelInfo.gameObject.activeSelf);
            Assert.True(score.localScale == Vector3.one);

            // After the second chance, a new score increase should pulse again, so the scale lies
            // above 1.1 half a second later.
            Find<ResurrectController>().OnSurrectButtonClick();
            Engine.Run(2f);
            SessionStats.instance.IncreaseScore(5);
            Engine.Run(0.5f);
            Assert.True(score.localScale.x > 1.1f);
        }

        [Fact]
        public void TheSecondChanceCountdownRunningOutLeavesOnce()
        {
            LoadGameScene();
            Tap();
            Find<PlayerHealth>().Die();
            Engine.Run(2f);
            var resurrect = Find<ResurrectController>().GetComponent<BaseAnimationController>();
            Assert.True(resurrect.gameObject.activeSelf);
            int outs = 0;
            // The handler is added only after the panel is up, so it counts only the exits caused
            // by the countdown.
            resurrect.outStartAction += () => outs++;

            Engine.Run(8f);

            Assert.Equal(1, outs);
            Assert.False(resurrect.gameObject.activeSelf);
        }

        [Fact]
        public void AShakeDuringAShakeTakesOverAndTheCameraComesBackToRest()
        {
            LoadGameScene();
            // The scene runs for 1 s before the rest position is recorded.
            Engine.Run(1f);
            var shake = ShakeCamera.instance;
            Vector3 rest = shake.transform.position;

            shake.Play(new Vector3(0.5f, 0.5f, 0f), 1f);
            Engine.Run(0.5f);
            // The second shake starts 0.5 s into the first; at 1.2 s the first would be over, so
            // IsPlaying there shows the second took over, and 0.5 s later both have ended.
            shake.Play(new Vector3(0.5f, 0.5f, 0f), 1f);
            Engine.Run(0.7f);
            Assert.True(shake.IsPlaying());
            Engine.Run(0.5f);

            Assert.False(shake.IsPlaying());
            Assert.True(shake.transform.position == rest);
        }
    }
}
