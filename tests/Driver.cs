using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DorraVex;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// One launch of the player, as a user runs it: its own process on a saved-data file, typed
    /// lines in, the game's log and screen out.
    /// </summary>
    public sealed class Game : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();
        private int _synced;
        public readonly string prefsFile;

        public static string NewPrefsFile()
        {
            return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        }

        /// <summary>
        /// Starts the player and waits until the main menu is up.
        /// </summary>
        public Game(string prefsFile = null, string language = "en_US.UTF-8")
        {
            this.prefsFile = prefsFile ?? NewPrefsFile();
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["PLAYERPREFS_FILE"] = this.prefsFile;
            start.Environment["LANG"] = language;
            _process = Process.Start(start);
            _process.OutputDataReceived += (sender, e) =>
            {
                lock (_output)
                {
                    if (e.Data == null)
                        _synced = int.MaxValue;
                    else if (e.Data == "> wait 0")
                        _synced++;
                    else
                        _output.AppendLine(e.Data);
                    System.Threading.Monitor.PulseAll(_output);
                }
            };
            _process.BeginOutputReadLine();
            Do("wait 4");
        }

        public string log
        {
            get { lock (_output) return _output.ToString(); }
        }

        /// <summary>
        /// Runs the lines and returns what they printed; an exception in the log fails the run.
        /// </summary>
        public string Do(params string[] lines)
        {
            lock (_output)
            {
                int start = _output.Length;
                int expected = _synced + 1;
                foreach (var line in lines)
                    _process.StandardInput.WriteLine(line);
                _process.StandardInput.WriteLine("wait 0");
                _process.StandardInput.Flush();
                while (_synced < expected)
                {
                    if (!System.Threading.Monitor.Wait(_output, TimeSpan.FromSeconds(60)))
                        throw new TimeoutException("the player did not answer: " + string.Join(", ", lines));
                }
                string printed = _output.ToString(start, _output.Length - start);
                if (printed.Contains("Exception:"))
                    throw new InvalidOperationException("the game threw: " + printed);
                return printed;
            }
        }

        public string Screen()
        {
            return Do("screen");
        }

        public bool Quit()
        {
            Do("quit");
            return _process.WaitForExit(10000);
        }

        /// <summary>
        /// The saved record of that key, as the next launch would load it.
        /// </summary>
        public static T Saved<T>(string prefsFile, string key)
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
            PlayerPrefs.Reload();
            return StorageUtility.Load<T>(key);
        }

        public T Saved<T>(string key)
        {
            return Saved<T>(prefsFile, key);
        }

        /// <summary>
        /// A saved game: a first launch saves the profiles, then its play data is edited.
        /// </summary>
        public static string SavedGame(Action<PlayData> edit)
        {
            string prefs = NewPrefsFile();
            using (var first = new Game(prefs))
                first.Quit();
            var playData = Saved<PlayData>(prefs, "PlayData");
            edit(playData);
            Save(prefs, playData, "PlayData");
            return prefs;
        }

        public static void Save(string prefsFile, object record, string key)
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
            PlayerPrefs.Reload();
            StorageUtility.Save(record, key);
        }

        /// <summary>
        /// Holds a finger on the screen and, each quarter second, reads the enemies' values off the
        /// screen and moves the finger away from those low enough to fall on the player and under
        /// the nearest other one, until done or out of time.
        /// </summary>
        public bool Play(Func<bool> done, float seconds = 300f)
        {
            const float playerY = 428f, pixelsPerUnit = 80f;
            for (float t = 0; t < seconds && !done(); t += 0.25f)
            {
                var enemies = new List<Vector2>();
                foreach (var line in Screen().Split('\n').Where(l => l.StartsWith("valueText:")))
                {
                    var words = line.Split(' ');
                    enemies.Add(new Vector2(float.Parse(words[^2], CultureInfo.InvariantCulture), float.Parse(words[^1], CultureInfo.InvariantCulture)));
                }
                float best = 360f, bestScore = float.MinValue;
                for (float x = 80f; x <= 640f; x += 20f)
                {
                    float danger = enemies.Where(p => p.y < playerY + 4 * pixelsPerUnit).Select(p => Mathf.Abs(p.x - x)).DefaultIfEmpty(720f).Min();
                    float aim = enemies.Select(p => -Mathf.Abs(p.x - x)).DefaultIfEmpty(0f).Max();
                    float score = Mathf.Min(danger, 2 * pixelsPerUnit) * 10f + aim;
                    if (score > bestScore)
                    {
                        bestScore = score;
                        best = x;
                    }
                }
                Do(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", best, playerY), "wait 0.25");
            }
            return done();
        }

        public void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill();
            _process.Dispose();
        }
    }
}
