/*
 * Each test starts the player through Game, a separate process on its own saved-data file, then
 * drives it with typed lines and checks the log, the screen dump and the saved PlayData. Tests
 * that rely on Game.Play's dodging use a fresh launch for each round, because a run can end in a
 * loss and only a pass is checked.
 */
using DorraVex;
using Xunit;

namespace Tests
{
    public class GameJobsTests
    {
        [Fact]
        public void LaunchShowsTheSplashAdFromTheSecondLaunchOn()
        {
            string prefs = Game.NewPrefsFile();
            // Disposing the first launch kills it without a quit, so the second launch on the same
            // file sees only what the first had saved by then.
            using (var first = new Game(prefs))
            {
                Assert.Contains("[Umeng] Event jinruyouxi", first.log);
                Assert.DoesNotContain("[Ads] show Splash", first.log);
                Assert.Contains("TapToStartPanel [click]", first.Screen());
            }
            using (var second = new Game(prefs))
            {
                Assert.Contains("[Ads] show Splash", second.log);
                Assert.Contains("TapToStartPanel [click]", second.Screen());
            }
        }

        [Fact]
        public void MainMenuShowsTheSavedLevelAndHighScore()
        {
            string prefs = Game.SavedGame(playData =>
            {
                playData.currentLevel = 4;
                playData.highScore = new HighScoreEntry(1234, "1", "1");
                // Two and a half trillion gems must show as 2.50t in the GemBar.
                playData.gemBalance = 2_500_000_000_000;
            });

            using var game = new Game(prefs);
            string screen = game.Screen();
            Assert.Contains("currentLevelText: Level 4", screen);
            Assert.Contains("highScoreText: 1234", screen);
            Assert.Matches(@"GemBar\n\s+referenceSource: 2.50t\n", screen);
        }

        [Fact]
        public void PassingALevelSavesTheNextLevelAndTheHighScore()
        {
            // The dodging player loses now and then: each round is a new launch.
            for (int round = 0; round < 5; round++)
            {
                using var game = new Game();
                game.Do("touch 360 428");
                // The finger stays down, and Play moves it each quarter second until either line
                // is logged or its default 300 seconds run out.
                game.Play(() => game.log.Contains("[Umeng] FinishLevel lvl1") || game.log.Contains("[Umeng] FailLevel lvl1"));
                if (!game.log.Contains("[Umeng] FinishLevel lvl1"))
                    continue;

                var saved = game.Saved<PlayData>("PlayData");
                Assert.Equal(2, saved.currentLevel);
                // A pass resets the attempt count that a loss raises to 1 in the test below.
                Assert.Equal(0, saved.currentLevelAttempts);
                Assert.True(saved.highScore.score > 0);
                game.Do("release", "wait 8");
                string screen = game.Screen();
                Assert.Contains("currentPassLevelText: Level 1 passed!", screen);
                Assert.Contains("levelProgressText: 100%", screen);
                return;
            }
            Assert.Fail("level 1 was not passed in 5 rounds");
        }

        [Fact]
        public void LosingCountsTheAttemptAndRestartReplaysTheLevel()
        {
            using var game = new Game();
            // Touching and releasing at once leaves the player idle, so level 1 ends in a loss;
            // the loop polls half a second at a time, at most 600 times.
            game.Do("touch 360 428", "release");
            for (int i = 0; i < 600 && !game.log.Contains("[Umeng] FailLevel lvl1"); i++)
                game.Do("wait 0.5");
            var saved = game.Saved<PlayData>("PlayData");
            Assert.Equal(1, saved.currentLevelAttempts);
            Assert.Equal(1, saved.gamesPlayed);

            game.Do("wait 2");
            Assert.Contains("ResurrectPanel", game.Screen());
            // Twelve more seconds without taking the second chance bring up the game-over panel.
            game.Do("wait 12");
            Assert.Contains("GameOverPanel", game.Screen());
            game.Do("click normalCollectBtn", "wait 6");
            Assert.Contains("TapToStartPanel [click]", game.Screen());
            game.Do("touch 360 428", "wait 1");
            // Splitting on the line and subtracting one counts its occurrences: two starts of lvl1
            // show that the restart replayed level 1 and did not move on.
            Assert.Equal(2, game.log.Split("[Umeng] StartLevel lvl1").Length - 1);
        }
    }
}
