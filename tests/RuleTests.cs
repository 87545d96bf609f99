using System.Linq;
using DorraVex;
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

        private static T[] Active<T>() where T : Component
        {
            return Engine.AllGameObjects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();
        }

        private static EnemyController[] Enemies()
        {
            return Active<EnemyController>();
        }

        [Fact]
        public void KillingASizeTwoEnemyLeavesTwoOfSizeOne()
        {
            LoadGameScene().StartNewGame();
            while (Enemies().Length == 0)
                Engine.Frame();
            Engine.Frame();
            var first = Enemies().Single();
            Assert.Equal(2, first.size);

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

            Engine.Run(Gameplay.current.gemSurvivalTime + 0.1f);

            Assert.Empty(Active<Gem>());
            Assert.Contains(Gem.GetGem(), gems.Select(gem => gem.gameObject));
        }

        [Fact]
        public void ARewardedVideoEndsInItsHandlerAsFinished()
        {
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
    }
}
