using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DorraVex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FightJobsTests
    {
        [Fact]
        public void ABrokenContainerDropsAPowerUpThatRunsWithItsTimerAndEnds()
        {
            string template = Game.SavedGame(data => { data.currentLevel = 3; data.currentLevelAttempts = 8; });
            var weapons = Game.Saved<WeaponProfile>(template, "Weapons");
            weapons.fireRateLevel = 10;
            weapons.firePowerLevel = 20;
            Game.Save(template, weapons, "Weapons");

            // A container comes with about one spawn in five, and the player picks up what falls from
            // it only now and then: each round is a new launch of the same saved game.
            for (int round = 0; round < 30; round++)
            {
                using var game = new Game(Copy(template));
                Func<bool> ended = () => game.log.Contains("FinishLevel lvl3") || game.log.Contains("FailLevel lvl3");
                bool timer = false;
                var textures = new HashSet<string>();
                game.Do("touch 360 428", "wait 0.5");
                game.Play(() =>
                {
                    // The container shows a texture, which it swaps as it is hit.
                    string screen = game.Screen();
                    foreach (Match container in Regex.Matches(screen, @"PowerUpContainer\(Clone\): (\w+)"))
                        textures.Add(container.Groups[1].Value);
                    return (timer = screen.Contains("PowerUpTimer")) || ended();
                }, 120);
                if (!timer)
                    continue;
                Assert.True(textures.Count > 1, string.Join(", ", textures));

                game.Play(ended, 120);
                game.Do("release", "wait 12");
                Assert.DoesNotContain("PowerUpTimer", game.Screen());
                Assert.True(game.Saved<PlayData>("PlayData").powerupsCollectedTotal > 0);
                return;
            }
            Assert.Fail("no power-up was picked up in 30 rounds");
        }

        [Fact]
        public void TheChosenPetIsSavedWithItsUpgradesAndItsAbilityCoolsDownRunsAndEnds()
        {
            string prefs = Game.SavedGame(data => { data.currentLevel = 5; data.gemBalance = 10; });
            var pets = Game.Saved<PetProfile>(prefs, "Pets");
            pets.MakePetUnlocked("2");
            Game.Save(prefs, pets, "Pets");

            using var game = new Game(prefs);
            game.Do("click UpgradeButton", "wait 1");
            Assert.Contains("Pass level 10", game.Do("click PetSelectButton3", "screen"));
            game.Do("click PetSelectButton2", "click petUpgrade1Button", "click petUpgrade2Button");
            string screen = game.Screen();
            Assert.Contains("petText1: Slows 32%", screen);
            Assert.Contains("petText2: Frost 55% of firepower", screen);
            game.Do("click UpgradeCloseButton", "wait 1");
            pets = game.Saved<PetProfile>("Pets");
            Assert.Equal("2", pets.activePetId);
            Assert.Equal(1, pets.GetPetInfoById("2").abilityUpgradeValue1);
            Assert.Equal(1, pets.GetPetInfoById("2").abilityUpgradeValue2);
            Assert.Equal(8, game.Saved<PlayData>("PlayData").gemBalance);

            // On the boss level the player taps and lets go, never firing: after the ten-second cool-down
            // the pet's frost takes a point a second for three seconds off the boss, and then no more.
            game.Do("touch 360 428", "release", "wait 9.5");
            Assert.Equal(48f, Enemies(game.Screen()).Max(e => e.z));
            game.Do("wait 3.5");
            Assert.Equal(45f, Enemies(game.Screen()).Max(e => e.z));
            game.Do("wait 0.75");
            Assert.Equal(45f, Enemies(game.Screen()).Max(e => e.z));
            Assert.DoesNotContain("FailLevel", game.log);
        }

        [Fact]
        public void EveryFifthLevelShowsTheBossWhoseChildrenComeDownAndWhoseDeathPassesTheLevel()
        {
            string template = Game.SavedGame(data => data.currentLevel = 5);

            // The player stays under the boss and steps aside from its children coming down, but they
            // bounce about the floor and now and then one gets him: each round is a new launch.
            for (int round = 0; round < 15; round++)
            {
                using var game = new Game(Copy(template));
                game.Do("touch 360 428", "wait 1");
                Assert.Contains("bossPanel", game.Screen());
                Vector3 boss = Enemies(game.Screen()).Single();
                int mostEnemies = 1;
                for (int step = 0; step < 600 && !game.log.Contains("FinishLevel lvl5") && !game.log.Contains("FailLevel lvl5"); step++)
                {
                    var enemies = Enemies(game.Screen());
                    mostEnemies = Math.Max(mostEnemies, enemies.Count);
                    boss = enemies.OrderBy(e => Vector2.Distance(e, boss)).FirstOrDefault();
                    MoveUnder(game, boss, enemies);
                }
                if (!game.log.Contains("FinishLevel lvl5"))
                    continue;

                Assert.True(mostEnemies > 1);
                var saved = game.Saved<PlayData>("PlayData");
                Assert.Equal(1, saved.bossKilledTotal);
                Assert.Equal(6, saved.currentLevel);
                return;
            }
            Assert.Fail("the boss was not killed in 15 rounds");
        }

        private static string Copy(string prefs)
        {
            string copy = Game.NewPrefsFile();
            File.Copy(prefs, copy);
            return copy;
        }

        /// <summary>
        /// The enemies' values on the screen: x and y in pixels, the value as z.
        /// </summary>
        private static List<Vector3> Enemies(string screen)
        {
            return screen.Split('\n').Where(l => l.StartsWith("valueText:")).Select(l => l.Trim().Split(' '))
                .Select(w => new Vector3(float.Parse(w[^2], CultureInfo.InvariantCulture), float.Parse(w[^1], CultureInfo.InvariantCulture), float.Parse(w[1], CultureInfo.InvariantCulture)))
                .ToList();
        }

        /// <summary>
        /// Holds the finger a quarter second at the x farthest from the boss's children low enough to
        /// fall on the player, and then nearest under the boss.
        /// </summary>
        private static void MoveUnder(Game game, Vector3 boss, List<Vector3> enemies)
        {
            const float playerY = 428f, pixelsPerUnit = 80f;
            float best = 360f, bestScore = float.MinValue;
            for (float x = 80f; x <= 640f; x += 20f)
            {
                float danger = enemies.Where(e => e != boss && e.y < playerY + 4 * pixelsPerUnit).Select(e => Mathf.Abs(e.x - x)).DefaultIfEmpty(720f).Min();
                float score = Mathf.Min(danger, 2 * pixelsPerUnit) * 10f - Mathf.Abs(x - boss.x);
                if (score > bestScore)
                {
                    bestScore = score;
                    best = x;
                }
            }
            game.Do(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", best, playerY), "wait 0.25");
        }
    }
}
