/*
 * Checks the save layer: each test points PlayerPrefs at a new temporary JSON file, calls
 * UserDataBundle.LoadAll with a data version, and inspects the file, the stored keys and the
 * loaded profiles. Parallel test runs are disabled for the assembly, because every test changes
 * the same environment variable and shared singletons.
 */
using System;
using System.IO;
using DorraVex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class SavedDataTests
    {
        private static string UseNewPrefsFile()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets a file name of
            // its own.
            string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", path);
            PlayerPrefs.Reload();
            return path;
        }

        [Fact]
        public void LoadAllCreatesEveryProfileAndSavesIt()
        {
            string path = UseNewPrefsFile();

            UserDataBundle.instance.LoadAll(1);

            string saved = File.ReadAllText(path);
            // Each profile key is looked for as a quoted JSON string in the saved file's text.
            foreach (var key in new[] { "PlayData", "Weapons", "Income", "Characters", "Themes", "Settings", "Pets", "Ads" })
                Assert.Contains("\"" + key + "\"", saved);
            Assert.Equal(1, PlayerPrefs.GetInt("Data_Version"));
            Assert.Equal(1, PlayData.instance.currentLevel);
            Assert.True(CharacterProfile.instance.IsCharacterUnlocked("1"));
        }

        [Fact]
        public void RecordWithBrokenCheckComesBackAsDefaults()
        {
            UseNewPrefsFile();
            UserDataBundle.instance.LoadAll(1);
            PlayData.instance.currentLevel = 7;
            PlayData.instance.Save();

            var record = JsonUtility.FromJson<StorageUtility.StorageData>(PlayerPrefs.GetString("PlayData"));
            // Overwrites the record's check. The test expects LoadAll to treat the record as
            // broken and fall back to defaults, so level 7 comes back as 1.
            record.check = "0";
            PlayerPrefs.SetString("PlayData", JsonUtility.ToJson(record));
            UserDataBundle.instance.LoadAll(1);

            Assert.Equal(1, PlayData.instance.currentLevel);
        }

        [Fact]
        public void ChangedDataVersionSavesEveryProfileAgain()
        {
            UseNewPrefsFile();
            UserDataBundle.instance.LoadAll(1);
            PlayerPrefs.DeleteKey("Ads");

            // Loading with version 2 instead of 1 is expected to save every profile again, which
            // brings back the deleted "Ads" key.
            UserDataBundle.instance.LoadAll(2);

            Assert.True(PlayerPrefs.HasKey("Ads"));
            Assert.Equal(2, PlayerPrefs.GetInt("Data_Version"));
        }
    }
}
