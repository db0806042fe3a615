using System;
using System.IO;
using System.Reflection;
using NAudio.Wave;
using StormsSoundMind.Code;
using Xunit;

// The game's state is static in places (Game1, Enemy, Player, SpectrConf): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StormsSoundMind.Tests
{
    static class Helpers
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object owner, string field)
        {
            Type type = owner as Type ?? owner.GetType();
            return (T)type.GetField(field, Any).GetValue(owner is Type ? null : owner);
        }

        public static void Set(object owner, string field, object value)
        {
            Type type = owner as Type ?? owner.GetType();
            type.GetField(field, Any).SetValue(owner is Type ? null : owner, value);
        }

        public static object Call(object owner, string method)
        {
            return owner.GetType().GetMethod(method, Any).Invoke(owner, null);
        }

        /// <summary>
        /// A WAV of a 55 Hz kick every half second under noise hi-hats every eighth of a second and a
        /// square wave melody, at full loudness; given a tone, bursts of that sine four times a second.
        /// </summary>
        public static string MakeSong(double seconds, double tone = 0)
        {
            string path = Path.Combine(Path.GetTempPath(), $"song-{Guid.NewGuid()}.wav");
            var random = new Random(1);
            const int rate = 44100;
            var samples = new float[(int)(seconds * rate)];
            for (int i = 0; i < samples.Length; i++)
            {
                double beat = i % (rate / 2) / (double)rate;
                double hat = i % (rate / 8) / (double)rate;
                samples[i] = tone > 0
                    ? (float)(i % (rate / 4) < rate / 10 ? Math.Sin(2 * Math.PI * tone * i / rate) : 0)
                    : (float)(0.5 * Math.Sin(2 * Math.PI * 55 * beat) * Math.Exp(-beat * 10)
                    + 0.35 * (random.NextDouble() * 2 - 1) * Math.Exp(-hat * 40)
                    + 0.15 * Math.Sign(Math.Sin(2 * Math.PI * (i < samples.Length / 2 ? 220 : 330) * i / rate)));
            }
            using (var writer = new WaveFileWriter(path, new WaveFormat(rate, 16, 1)))
                writer.WriteSamples(samples, 0, samples.Length);
            return path;
        }

        /// <summary>Opens the game scene as P on the menu does, answering the dialog with the path.</summary>
        public static GameScene Load(string answer)
        {
            new MainScene();
            var scene = new GameScene();
            Console.SetIn(new StringReader(answer + "\n"));
            scene.Load();
            return scene;
        }
    }
}
