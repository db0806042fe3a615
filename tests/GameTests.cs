/*
 * Drives the game's scenes with no window: Helpers.Load writes a synthetic WAV, answers the
 * terminal file dialog with its path through standard input, and loads GameScene, after which
 * tests read, set and call private members by reflection. The song's position comes from a
 * real-time Stopwatch, so the tests that need the song to move use wall-clock loops and sleeps.
 * Game1, Enemy, Player and SpectrConf keep static state, so a test may see values an earlier test
 * left behind, and some tests reset them first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using SpectrBoomBass;
using StormsSoundMind.Code;
using StormsSoundMind.Code.Actors;
using Xunit;
using static StormsSoundMind.Tests.Helpers;

namespace StormsSoundMind.Tests
{
    /// <summary>The game through its own scenes, without a screen; the sound plays into ALSOFT_DRIVERS=null.</summary>
    public class GameTests
    {
        [Fact]
        public void SettingsComeFromConfigTxt_ABrokenOneBringsTheDefaultsAndTheWarning()
        {
            // The scene reads config.txt from the working directory, so each run gets a fresh
            // temporary one; the finally block puts the old directory back even when an assertion
            // fails.
            string before = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
            try
            {
                File.WriteAllText("config.txt", "HightSpectrsCount=7\nHightSpectrsStep=20\nSpectrDownSpeed=0.5\nTemperatureSpeed=32\n");
                // All four keys are present and parse with the invariant culture, so the scene
                // reports no config error.
                Assert.False(Get<bool>(new MainScene(), "errorLoadConfig"));
                // LoadConfigFile never reads FFTInOne, so its 3 must come from the scene and is
                // expected the same in both cases.
                Assert.Equal((7, 20f, 0.5f, 32f, 3), (SpectrConf.HightSpectrsCount, SpectrConf.HightSpectrsStep, SpectrConf.SpectrDownSpeed, SpectrConf.TemperatureSpeed, SpectrConf.FFTInOne));

                // "high" fails float.Parse, and the other two keys are absent, so LoadConfigFile
                // returns false before assigning anything.
                File.WriteAllText("config.txt", "HightSpectrsCount=7\nHightSpectrsStep=high\n");
                Assert.True(Get<bool>(new MainScene(), "errorLoadConfig"));
                // These values differ from the first file's 7 and 20, so the check shows that a
                // failed load doesn't keep the previous settings.
                Assert.Equal((4, 12f, 1.5f, 64f, 3), (SpectrConf.HightSpectrsCount, SpectrConf.HightSpectrsStep, SpectrConf.SpectrDownSpeed, SpectrConf.TemperatureSpeed, SpectrConf.FFTInOne));
            }
            finally
            {
                Environment.CurrentDirectory = before;
            }
        }

        [Fact]
        public void ASongFromTheDialogPlays_ACancelledDialogLeavesTheLoadPrompt()
        {
            var scene = Load(MakeSong(2));
            Assert.Equal("", Get<string>(scene, "error"));
            Assert.True(Get<SpectrManager>(scene, "spectrManager").IsPlay);
            scene.Unload();

            // A blank answer makes OpenFileDialog return Cancel, so no song is loaded and no error
            // is set.
            var cancelled = Load("");
            Assert.Equal("", Get<string>(cancelled, "error"));
            Assert.False(Get<SpectrManager>(cancelled, "spectrManager").IsPlay);
            // trackIsEnd is only set while the position Stopwatch runs, which never started here.
            Assert.False(Get<SpectrManager>(cancelled, "spectrManager").TrackIsEnd);
            // A frame with no song must not throw.
            cancelled.Update();
        }

        [Fact]
        public void TheSpectrumFiresShots_SpawnsEnemiesAndLasers_PulsesAndFlipsTheWorld()
        {
            var scene = Load(MakeSong(4));
            Game1.BoomSize = 100;
            // Recorded so that the flip can be checked whichever way an earlier test left it.
            bool jumpedBefore = Enemy.InvertMove;
            // As if the cyan band had finished its last sweep and its cooldown had run out.
            Set(typeof(Game1), "waveWait", 0f);
            Set(typeof(Game1), "waveJumpY", 601f);

            // Sectors 0 to 3 fire shots, orange enemies, green enemies and lasers: each push reloads its power.
            var sectors = Get<SectorPower[]>(scene, "sector");
            var power = sectors.Select(sector => sector.Power).ToArray();
            var seen = new HashSet<string>();
            // 3.5 seconds stays inside the 4-second song, so the song is still playing throughout.
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < 3.5)
            {
                scene.Update();
                for (int i = 0; i < sectors.Length; i++)
                {
                    if (sectors[i].Power > power[i])
                        seen.Add("sector " + i);
                    power[i] = sectors[i].Power;
                }
                if (Get<List<Enemy>>(scene, "enemys").Count > 0)
                    seen.Add("enemy");
                if (Get<List<PlayerShot>>(scene, "playerShot").Count > 0)
                    seen.Add("shot");
                if (Get<List<LaserData>>(Get<Laser>(scene, "laser"), "laserData").Count > 0)
                    seen.Add("laser");
                if (Get<Color>(scene, "bgColor") != Color.Black)
                    seen.Add("pulse");
                // About one 60 fps frame; the Stopwatch advances meanwhile, so each Update reads a
                // new part of the spectrum.
                Thread.Sleep(16);
            }
            scene.Unload();

            // Every listed event must have happened at least once during the loop; seen may hold
            // more.
            Assert.Subset(new HashSet<string> { "sector 0", "sector 1", "sector 2", "sector 3", "enemy", "shot", "laser", "pulse" }, seen);
            // The pulses are expected to leave BoomSize 5 above the 100 it was set to.
            Assert.Equal(105f, Game1.BoomSize);
            Assert.True(Game1.IsInvert);
            Assert.NotEqual(jumpedBefore, Enemy.InvertMove);

            // A 4300 Hz tone lies in bands 12 to 21, which trigger nothing.
            scene = Load(MakeSong(4, 4300));
            clock.Restart();
            while (clock.Elapsed.TotalSeconds < 3)
            {
                scene.Update();
                // Checked on every frame, not just at the end.
                Assert.Empty(Get<List<Enemy>>(scene, "enemys"));
                Thread.Sleep(16);
            }
            scene.Unload();
        }

        [Fact]
        public void ShotsDestroyEnemiesAndScoreWithAGrowingCombo()
        {
            var scene = Load(MakeSong(2));
            var enemies = Get<List<Enemy>>(scene, "enemys");
            var shots = Get<List<PlayerShot>>(scene, "playerShot");
            Game1.BoomSize = 100;

            // The running score after each kill: it rises by 1, 1 and then 2 as the combo grows.
            foreach (int score in new[] { 1, 2, 4 })
            {
                // The enemy falls 50 pixels in its update, onto the shot that rises 1.
                var enemy = new Enemy(Color.Orange, 50 * 4.5f);
                enemies.Add(enemy);
                shots.Add(new PlayerShot(new Vector2(enemy.Pos.X - 16, 51), 17f));
                scene.Update();

                Assert.DoesNotContain(enemy, enemies);
                Assert.Equal(score, Get<int>(scene, "score"));
                Assert.NotEmpty(Get<List<Boom>>(scene, "boom"));
            }
            // Three kills in a row leave the multiplier at 3.
            Assert.Equal(3, Get<int>(scene, "multiplier"));
            scene.Unload();
        }

        [Fact]
        public void HitsCostALifeThenInvulnerability_TheLastOneStopsTheSong()
        {
            var scene = Load(MakeSong(2));
            var player = Get<Player>(scene, "player");
            // GodTime 0 lets the first hit count.
            player.GodTime = 0;
            player.Lives = 2;
            // Non-zero, so that the hit's reset of the combo timer shows.
            Set(scene, "multiplierTime", 50);

            Call(scene, "DamagePlayer");
            // A hit takes a life, grants 60 frames of invulnerability and clears the combo timer.
            Assert.Equal((1, 60, 0), (player.Lives, player.GodTime, Get<int>(scene, "multiplierTime")));
            // Still invulnerable, so this hit costs nothing.
            Call(scene, "DamagePlayer");
            Assert.Equal(1, player.Lives);

            player.GodTime = 0;
            Call(scene, "DamagePlayer");
            Assert.Equal(0, player.Lives);
            // Losing the last life stops the song.
            Assert.False(Get<SpectrManager>(scene, "spectrManager").IsPlay);
            // A second hit in the same frame: the lives stay at the 0 that R restarts from.
            Call(scene, "DamagePlayer");
            Assert.Equal(0, player.Lives);

            // R during a nitro boost's double speed: the restart brings the normal speed back.
            Player.Speed2X = true;
            Set(player, "speed", 10f);
            Call(scene, "Reset");
            Assert.Equal(5f, Get<float>(player, "speed"));
            scene.Unload();
        }

        [Fact]
        public void TheSongsEndStopsTheGame()
        {
            var scene = Load(MakeSong(0.5));
            // Sleeping 700 ms outlasts the 0.5-second song; IsPlay and TrackIsEnd then call
            // CheckEnd, which sees Elapsed past length, stops the sound and sets trackIsEnd.
            Thread.Sleep(700);
            scene.Update();

            var manager = Get<SpectrManager>(scene, "spectrManager");
            Assert.True(manager.TrackIsEnd);
            Assert.False(manager.IsPlay);
            scene.Unload();
        }

        [Fact]
        public void ASongThatCantLoadShowsTheLoadError()
        {
            // Nothing exists at this path, so decoding throws and LoadSong returns false with the
            // exception's message in GetLastError.
            var scene = Load(Path.Combine(Path.GetTempPath(), "missing.mp3"));
            Assert.StartsWith("SpectrManager Load song error: ", Get<string>(scene, "error"));

            // L, then a song that loads: the error goes and the game runs.
            Console.SetIn(new StringReader(MakeSong(2) + "\n"));
            Call(scene, "LoadNewSong");
            Assert.Equal("", Get<string>(scene, "error"));
            Assert.True(Get<SpectrManager>(scene, "spectrManager").IsPlay);
            scene.Unload();
        }

        [Fact]
        public void AnUnhandledExceptionIsWrittenToErrorTxt()
        {
            // A fresh working directory, so the error.txt that is read can only come from this
            // run.
            string dir = Directory.CreateTempSubdirectory().FullName;
            var game = new ProcessStartInfo("dotnet") { WorkingDirectory = dir, RedirectStandardError = true };
            game.ArgumentList.Add(typeof(Game1).Assembly.Location);
            // No video driver: the graphics device can't be made.
            game.Environment["SDL_VIDEODRIVER"] = "none";
            using (var process = Process.Start(game))
            {
                // Reading standard error to its end before waiting keeps a full pipe from stalling
                // the child process.
                process.StandardError.ReadToEnd();
                process.WaitForExit();
            }
            Assert.Contains("Exception", File.ReadAllText(Path.Combine(dir, "error.txt")));
        }
    }
}
