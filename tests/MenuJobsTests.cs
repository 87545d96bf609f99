/*
 * Menu tests, each preparing a save through Game.SavedGame or by editing profiles after a first
 * launch, then driving the player with click and wait lines. Checks read the screen dump, the log
 * and the records the next launch would load, so a change kept only in memory fails them.
 */
using System.Text.RegularExpressions;
using DorraVex;
using Xunit;

namespace Tests
{
    public class MenuJobsTests
    {
        [Fact]
        public void ReachedStatsUnlockTheSecondCharacterAndThemeWithAPopupEach()
        {
            // One game played meets character 2's "Play 1 games" condition, which the store test
            // shows, so its popup is due at launch.
            string prefs = Game.SavedGame(playData =>
            {
                playData.gamesPlayed = 1;
                playData.currentLevel = 2;
            });

            using var game = new Game(prefs);
            Assert.Contains("title: New character!", game.Screen());
            // The theme popup comes about five seconds after the character's, and the unlocks are
            // read six seconds later.
            Assert.Contains("title: New theme!", game.Do("wait 5", "screen"));
            game.Do("wait 6");
            Assert.True(game.Saved<CharacterProfile>("Characters").IsCharacterUnlocked("2"));
            Assert.True(game.Saved<ThemeProfile>("Themes").IsThemeUnlocked("2"));
        }

        [Fact]
        public void TheStoreShowsALockedConditionAndReloadsTheStageWithTheChosenTheme()
        {
            string prefs = Game.NewPrefsFile();
            // The first launch writes default profiles; theme 2 is unlocked and random themes are
            // turned off, so the theme picked in the store is the one the stage uses.
            using (var first = new Game(prefs))
                first.Quit();
            var themes = Game.Saved<ThemeProfile>(prefs, "Themes");
            themes.MakeThemeUnlocked("2");
            themes.randomEnabled = false;
            Game.Save(prefs, themes, "Themes");

            using var game = new Game(prefs);
            // Character 2 is still locked on this save, with no game played, so its item opens the
            // condition panel.
            Assert.Contains("conditionText: Play 1 games", game.Do("click StoreButton", "wait 1", "click CharacterItem(Clone)#2", "wait 1", "screen"));
            // Theme 2, unlocked by the edit, gives 2/2 themes, while characters stay at 1/2.
            Assert.Contains("unlockCountText: 2/2", game.Do("click UnlockConditionBackButton", "click ThemeTab", "screen"));
            Assert.Contains("unlockCountText: 1/2", game.Do("click CharacterTab", "screen"));
            game.Do("click ThemeTab", "click ThemeItem(Clone)#2", "click StoreBackButton", "wait 2");

            var saved = game.Saved<ThemeProfile>("Themes");
            Assert.Equal("2", saved.activeThemeId);
            Assert.False(saved.randomEnabled);
            // Leaving the store reloads the stage with theme 2's background, and a level then
            // starts on it.
            Assert.Contains("Background: Night", game.Screen());
            game.Do("touch 360 428", "wait 2");
            Assert.Contains("valueText:", game.Screen());
        }

        [Fact]
        public void SettingsAreSavedSoundOffMutesAndAKillVibratesOnlyWithVibrationOn()
        {
            string prefs = Game.NewPrefsFile();
            // Both launches share one file and click each toggle once, so the first turns sound
            // and vibration off and the second turns them back on, matching on.
            foreach (bool on in new[] { false, true })
            {
                using var game = new Game(prefs);
                game.Do("click SettingsButton", "wait 1", "click audioBtn", "click shakeBtn", "click SettingCloseButton", "wait 1");
                var settings = game.Saved<GameSettings>("Settings");
                Assert.Equal(on, settings.soundFxOn);
                Assert.Equal(on, settings.vibrationOn);
                Assert.Contains(on ? "sound: on" : "sound: off", game.Screen());

                // The vibration line must appear in the log only in the launch with vibration on.
                Assert.True(game.Play(() => Regex.IsMatch(game.Screen(), @"currentLevelProgressText: \d\d?%")));
                Assert.Equal(on, game.log.Contains("[Vibration] LightImpact"));
            }
        }

        [Fact]
        public void TextsAreInTheSystemLanguage()
        {
            // The language comes from the LANG variable that the player process is started with.
            using var game = new Game(language: "zh_CN.UTF-8");
            Assert.Contains("currentLevelText: 第1关", game.Screen());
            Assert.Contains("StoreTitle: 商店", game.Do("click StoreButton", "wait 1", "screen"));
        }

        [Fact]
        public void LevelsAndAppPauseResumeAndQuitReachTheAnalytics()
        {
            using var game = new Game();
            // Do returns only what its own lines printed, so each of these lines must come out
            // within its call.
            Assert.Contains("[Umeng] onPause", game.Do("pause"));
            Assert.Contains("[Umeng] onResume", game.Do("resume"));
            game.Do("touch 360 428", "release");
            for (int i = 0; i < 600 && !game.log.Contains("[Umeng] FailLevel lvl1"); i++)
                game.Do("wait 0.5");
            Assert.Contains("[Umeng] StartLevel lvl1", game.log);
            Assert.Contains("[Umeng] Event gkks lvl1", game.log);
            Assert.Contains("[Umeng] Event shibai lvl1", game.log);
            // Quit reports whether the process exited within ten seconds.
            Assert.True(game.Quit());
            Assert.Contains("[Umeng] onKillProcess", game.log);
        }

        [Fact]
        public void BackShowsTheToastAndASecondBackWithinTwoSecondsQuits()
        {
            using var game = new Game();
            // The two seconds between the first two backs run out, so each of them only shows a
            // toast; the third back comes one second after the second and quits.
            string slow = game.Do("back", "wait 3", "back", "wait 1");
            Assert.Equal(2, Regex.Matches(slow, @"\[Toast\]").Count);
            Assert.DoesNotContain("[Umeng] onKillProcess", slow);
            Assert.Contains("[Umeng] onKillProcess", game.Do("back"));
        }

        [Fact]
        public void GuideArrowsMarkAffordableGroupsOnTheMenuAndAnArrowHiddenByAPurchaseReturnsOnTheNextVisit()
        {
            string prefs = Game.SavedGame(playData => playData.gemBalance = 3);
            var income = Game.Saved<IncomeProfile>(prefs, "Income");
            income.gemLevel = income.offlineIncomeLevel = 2;
            Game.Save(prefs, income, "Income");

            using var game = new Game(prefs);
            string screen = game.Screen();
            Assert.Contains("Arrow1", screen);
            Assert.DoesNotContain("Arrow3", screen);
            // Buying fire rate saves guide as 1 and hides Arrow1; the store shows no arrow, and
            // Arrow1 is back once the store closes.
            game.Do("click UpgradeButton", "wait 1", "click fireRateButton");
            Assert.Equal(1, game.Saved<PlayData>("PlayData").guide);
            Assert.DoesNotContain("Arrow1", game.Screen());

            Assert.DoesNotMatch(@"Arrow\d", game.Do("click UpgradeCloseButton", "wait 1", "click StoreButton", "wait 1", "screen"));
            Assert.Contains("Arrow1", game.Do("click StoreBackButton", "wait 2", "screen"));
            // Starting a level hides the arrows again.
            Assert.DoesNotMatch(@"Arrow\d", game.Do("touch 360 428", "wait 1", "screen"));

            // A launch after a lost try, with gems for a group: the upgrade panel opens on it, its arrow hidden.
            using var afterLoss = new Game(Game.SavedGame(playData => { playData.gemBalance = 1; playData.currentLevelAttempts = 1; }));
            // With one gem and a lost try on record, the launch opens on the upgrade panel, with
            // no arrow or mask over fire rate.
            screen = afterLoss.Screen();
            Assert.Contains("fireRateButton", screen);
            Assert.DoesNotContain("Arrow1", screen);
            Assert.DoesNotContain("maskPanel", screen);
        }

        [Fact]
        public void CameraGroundAndSafeZoneArePlacedAtStart()
        {
            using var game = new Game();
            string screen = game.Screen();
            // The ground sits at x 360, the same x as the tap that starts levels, and the safe
            // zone top sits at y 1160.
            Assert.Contains("Ground: ground at 360 0", screen);
            Assert.Contains("SafeZoneTop: safe zone top at 360 1160", screen);
        }
    }
}
