/*
 * Result-screen, reward and shop tests. Number reads a count off the screen dump, WaitForLog polls
 * until a log line has appeared often enough, and LoseWithGems brings a fresh launch to the
 * game-over panel with gems collected in the level. Balances are checked on the saved PlayData,
 * often as a starting amount plus a multiple of what the screen or log showed.
 */
using System;
using System.Text.RegularExpressions;
using DorraVex;
using Xunit;

namespace Tests
{
    public class ResultJobsTests
    {
        private static long Number(string screen, string name)
        {
            // Takes the first "name: digits" match; only digits are read, so a grouped value stops
            // at its first comma, and an absent name makes the parse throw.
            return long.Parse(Regex.Match(screen, name + @": (\d+)").Groups[1].Value);
        }

        private static void WaitForLog(Game game, string text, int times = 1)
        {
            // Occurrences are counted by splitting the log; after 600 half-second waits it gives
            // up without failing and leaves that to the caller's next assert.
            for (int i = 0; i < 600 && game.log.Split(text).Length - 1 < times; i++)
                game.Do("wait 0.5");
        }

        /// <summary>
        /// Plays until a gem reaches the level gem bar, then lets the player lose and waits for the
        /// result panel's reward buttons.
        /// </summary>
        private static void LoseWithGems(Game game)
        {
            game.Do("touch 360 428");
            // A first digit of 1 to 9 on the level gem bar means at least one gem was picked up in
            // the level.
            Assert.True(game.Play(() => Regex.IsMatch(game.Screen(), @"LevelGemBar\n\s+referenceSource: [1-9]"), 120));
            game.Do("release");
            WaitForLog(game, "[Umeng] FailLevel lvl1");
            // Sixteen seconds covers the 2 + 12 seconds that the losing test in GameJobsTests
            // waits after a loss for the game-over panel.
            game.Do("wait 16");
        }

        [Fact]
        public void SecondChanceResumesWithTheScoreKeptOnlyOncePerGame()
        {
            using var game = new Game();
            game.Do("touch 360 428");
            Assert.True(game.Play(() => Regex.IsMatch(game.Screen(), "scoreText: [1-9]"), 60));
            game.Do("release");
            WaitForLog(game, "[Umeng] FailLevel lvl1");
            // The saved high score is this run's score, which the second chance must keep.
            long score = game.Saved<PlayData>("PlayData").highScore.score;
            game.Do("wait 2");

            Assert.Contains("[Ads] show RewardVideo", game.Do("click entryButton", "wait 1"));
            // The score is shown grouped, so 1234 must appear as 1,234.
            Assert.Contains("scoreText: " + score.ToString("#,##0"), game.Screen());
            WaitForLog(game, "[Umeng] FailLevel lvl1", 2);
            game.Do("wait 2");
            // The second loss in the same game offers no second chance and reaches the game-over
            // panel eight seconds later.
            Assert.DoesNotContain("ResurrectPanel", game.Screen());
            game.Do("wait 6");
            Assert.Contains("GameOverPanel", game.Screen());
        }

        [Fact]
        public void GemsCollectedInALevelArePaidDoubleAfterTheAd()
        {
            using var game = new Game();
            LoseWithGems(game);
            long gems = Number(game.Screen(), "levelGemText");

            Assert.True(gems > 0);
            Assert.Contains("[Ads] show RewardVideo", game.Do("click doubleEarnBtn", "wait 6"));
            // The check assumes one gem on a fresh save: 7 gems from the level, doubled, leave 1 +
            // 14 = 15.
            Assert.Equal(1 + 2 * gems, game.Saved<PlayData>("PlayData").gemBalance);
        }

        [Fact]
        public void PrizeWheelAfterAPassedLevelPaysTheGemsTimesItsMultiplier()
        {
            string prefs = Game.NewPrefsFile();
            // The launch starts with one passed-level reward video on record; spinning the wheel
            // sets that count back to 0.
            Game.Save(prefs, new AdsHistory { rewardVideoLevelPassed = 1 }, "Ads");
            using var game = new Game(prefs);
            LoseWithGems(game);

            game.Do("click prizeStartBtn", "wait 1", "click PrizeStartButton", "wait 10");
            var paid = Regex.Match(game.log, @"multipler: (\d), (\d+)");
            Assert.True(paid.Success);
            int multiplier = int.Parse(paid.Groups[1].Value);
            Assert.InRange(multiplier, 2, 5);
            // The log line gives the multiplier and the gems it applies to: a 3 over 10 gems
            // leaves 1 + 30 = 31.
            Assert.Equal(1 + multiplier * long.Parse(paid.Groups[2].Value), game.Saved<PlayData>("PlayData").gemBalance);
            Assert.Equal(0, game.Saved<AdsHistory>("Ads").rewardVideoLevelPassed);
        }

        [Fact]
        public void UpgradesSpendGemsAndOneOutOfReachOffersItsAd()
        {
            string prefs = Game.NewPrefsFile();
            Game.Save(prefs, new PlayData { gemBalance = 3 }, "PlayData");
            using var game = new Game(prefs);
            game.Do("click UpgradeButton", "wait 1", "click fireRateButton", "click firePowerButton", "click gemButton");

            // After the three purchases, offline income is not interactable and the balance ends
            // at 0.
            Assert.Contains("offlineIncomeButton is not interactable", game.Do("click offlineIncomeButton"));
            Assert.Contains("[Ads] show RewardVideo", game.Do("click gemAdsButton"));
            Assert.Equal(0, game.Saved<PlayData>("PlayData").gemBalance);
            var weapons = game.Saved<WeaponProfile>("Weapons");
            Assert.Equal((1, 1), (weapons.fireRateLevel, weapons.firePowerLevel));
            var income = game.Saved<IncomeProfile>("Income");
            Assert.Equal((2, 0), (income.gemLevel, income.offlineIncomeLevel));

            // Fire rate bought up to its cap offers its ad, which gives no level past the cap.
            prefs = Game.NewPrefsFile();
            Game.Save(prefs, new PlayData { gemBalance = 1_000_000_000_000 }, "PlayData");
            Game.Save(prefs, new WeaponProfile { fireRateLevel = 196 }, "Weapons");
            using var atCap = new Game(prefs);
            atCap.Do("click UpgradeButton", "wait 1", "click fireRateButton");
            Assert.Contains("[Ads] show RewardVideo", atCap.Do("click fireRateAdsButton"));
            // From 196, one click takes fire rate to 197 despite the gems left, and the ad after
            // it leaves the level at 197.
            Assert.Equal(197, atCap.Saved<WeaponProfile>("Weapons").fireRateLevel);
        }

        [Fact]
        public void OfflineIncomeAtLaunchIsPaidStraightInBelowFireRateOneOrDoubleAfterTheAdAndOnlyOnce()
        {
            string prefs = Game.NewPrefsFile();
            Game.Save(prefs, new IncomeProfile { lastPayoutTime = DateTime.Now.AddHours(-1).Ticks }, "Income");
            long launched = DateTime.Now.Ticks;
            using (var first = new Game(prefs))
                first.Quit();
            long balance = Game.Saved<PlayData>(prefs, "PlayData").gemBalance;
            // With no fire rate saved, an hour since the last payout is paid straight in; the
            // bounds sit one above those on the panel amount checked below, for the fresh save's
            // gem.
            Assert.InRange(balance, 171, 181);
            Assert.True(Game.Saved<IncomeProfile>(prefs, "Income").lastPayoutTime >= launched);

            Game.Save(prefs, new IncomeProfile { lastPayoutTime = DateTime.Now.AddHours(-1).Ticks }, "Income");
            Game.Save(prefs, new WeaponProfile { fireRateLevel = 1 }, "Weapons");
            using (var tapped = new Game(prefs))
            {
                long collected = Number(tapped.Screen(), "gemEarnedText");
                // At fire rate 1 the income waits on a panel, and tapping its button twice adds
                // the amount only once.
                tapped.Do("click GemEarnedButton", "click GemEarnedButton", "wait 5");
                balance += collected;
                Assert.Equal(balance, tapped.Saved<PlayData>("PlayData").gemBalance);
                tapped.Quit();
            }

            Game.Save(prefs, new IncomeProfile { lastPayoutTime = DateTime.Now.AddHours(-1).Ticks }, "Income");
            launched = DateTime.Now.Ticks;
            using var game = new Game(prefs);
            long earned = Number(game.Screen(), "gemEarnedText");

            Assert.InRange(earned, 170, 180);
            Assert.Contains("[Ads] show RewardVideo", game.Do("click doubleButton", "wait 5"));
            // The double button plays the ad and pays twice the amount shown.
            Assert.Equal(balance + 2 * earned, game.Saved<PlayData>("PlayData").gemBalance);
            Assert.True(game.Saved<IncomeProfile>("Income").lastPayoutTime >= launched);
        }

        [Fact]
        public void PauseStopsTimeAndSoundWithAnInterstitialAndResumeRestoresBoth()
        {
            using var game = new Game();
            game.Do("touch 360 428", "wait 2");

            Assert.Contains("[Ads] show Interaction", game.Do("click PauseButton"));
            string paused = game.Screen();
            Assert.Contains("sound: off", paused);
            game.Do("wait 2");
            // While paused, two seconds change nothing on the screen; one second after resuming,
            // it has changed.
            Assert.Equal(paused, game.Screen());
            game.Do("click ResumeButton");
            string resumed = game.Screen();
            Assert.Contains("sound: on", resumed);
            game.Do("wait 1");
            Assert.NotEqual(resumed, game.Screen());
        }

        [Fact]
        public void BannerShowsInALevelAndHidesAtTheMenu()
        {
            using var game = new Game();
            Assert.Contains("[Ads] show Banner", game.Do("touch 360 428", "release", "wait 2"));
            WaitForLog(game, "[Umeng] FailLevel lvl1");

            game.Do("wait 14");
            // Collecting on the game-over panel returns to the menu and hides the banner shown at
            // the level's start.
            Assert.Contains("[Ads] hide Banner", game.Do("click normalCollectBtn", "wait 6"));
            Assert.Contains("TapToStartPanel [click]", game.Screen());
        }
    }
}
