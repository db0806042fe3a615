// Replacement for the SpectrBoomBass audio-analysis library, which no registry serves: it decodes
// the song, plays it through MonoGame's audio (OpenAL) and analyses its spectrum at the playing
// position and, for the offset analysis, some seconds ahead of it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using NAudio.Wave;
using NLayer;
using NVorbis;

namespace SpectrBoomBass
{
    public class SpectrManager
    {
        bool initialized;
        SoundEffect sound;
        SoundEffectInstance instance;
        float[] song;
        int sampleRate, channels;
        TimeSpan length;
        double offsetSeconds;
        bool trackIsEnd;

        /// <summary>The time played: it runs only while the song plays.</summary>
        readonly Stopwatch position = new Stopwatch();

        public SpectrAnalysis GetSpectrManager { get; private set; } = new SpectrAnalysis();
        public SpectrAnalysis GetSpectrManagerOffset { get; private set; } = new SpectrAnalysis();
        public string GetLastError { get; private set; } = string.Empty;

        public float Temperature => GetSpectrManager.Temperature;
        public float GetSumSpectr => GetSpectrManager.SumSpectr;
        public float GetSmoothSumSpectr => GetSpectrManager.SmoothSumSpectr;

        public bool IsPlay
        {
            get
            {
                CheckEnd();
                return position.IsRunning;
            }
        }

        /// <summary>True from the moment playback reaches the end until the next Play.</summary>
        public bool TrackIsEnd
        {
            get
            {
                CheckEnd();
                return trackIsEnd;
            }
        }

        public string GetSongTime => Format(position.Elapsed < length ? position.Elapsed : length) + " / " + Format(length);

        /// <summary>The library's registration: this replacement has nothing to register.</summary>
        public static void Registration(string email, string key)
        {
        }

        /// <summary>
        /// Opens the default sound output (device -1) through MonoGame's audio. Returns false, with
        /// the reason in GetLastError, where there is none.
        /// </summary>
        public bool Init(int device, int freq)
        {
            try
            {
                new SoundEffect(new byte[4], freq, AudioChannels.Stereo).Dispose();
                initialized = true;
            }
            catch (Exception e)
            {
                GetLastError = e.Message;
            }
            return initialized;
        }

        /// <summary>
        /// Decodes the whole file (memory null, offset 0 and length 0: the file on disk, whole) for
        /// playback and analysis, to be played once (loop false). Without a sound output it fails,
        /// with Init's reason in GetLastError.
        /// </summary>
        public bool LoadSong(string file, byte[] memory, long offset, long length, bool loop)
        {
            if (!initialized)
                return false;
            try
            {
                float[] samples = Decode(file);
                if (samples.Length < channels)
                    throw new InvalidDataException("No sound decoded from " + file);
                UnloadBass();

                song = new float[samples.Length / channels];
                for (int i = 0; i < song.Length; i++)
                {
                    for (int c = 0; c < channels; c++)
                        song[i] += samples[i * channels + c] / channels;
                }
                this.length = TimeSpan.FromSeconds(song.Length / (double)sampleRate);

                sound = new SoundEffect(ToPcm16(samples), sampleRate, channels == 1 ? AudioChannels.Mono : AudioChannels.Stereo);
                instance = sound.CreateInstance();

                GetSpectrManager = new SpectrAnalysis();
                GetSpectrManagerOffset = new SpectrAnalysis();
                return true;
            }
            catch (Exception e)
            {
                GetLastError = e.Message;
                return false;
            }
        }

        /// <summary>Makes GetSpectrManagerOffset read the song this many seconds ahead.</summary>
        public void CreateOffsetSong(double seconds)
        {
            if (song != null)
                offsetSeconds = seconds;
        }

        /// <summary>Resumes a paused song; after the end, starts again from the beginning.</summary>
        public void Play()
        {
            if (sound == null || IsPlay)
                return;

            if (trackIsEnd)
            {
                trackIsEnd = false;
                position.Reset();
            }

            if (instance.State == SoundState.Paused)
                instance.Resume();
            else
                instance.Play();
            position.Start();
        }

        public void Pause()
        {
            if (!IsPlay)
                return;

            instance.Pause();
            position.Stop();
        }

        /// <summary>Stops and rewinds.</summary>
        public void Stop()
        {
            instance?.Stop();
            position.Reset();
        }

        /// <summary>Analyses the song at the position, and CreateOffsetSong's seconds ahead of it.</summary>
        public void UpdateSpectrum()
        {
            if (song == null)
                return;

            double at = position.Elapsed.TotalSeconds;
            GetSpectrManager.Update(song, (int)(at * sampleRate));
            GetSpectrManagerOffset.Update(song, (int)((at + offsetSeconds) * sampleRate));
        }

        /// <summary>Releases the sound.</summary>
        public void UnloadBass()
        {
            Stop();
            instance?.Dispose();
            sound?.Dispose();
            instance = null;
            sound = null;
        }

        void CheckEnd()
        {
            if (position.IsRunning && position.Elapsed >= length)
            {
                instance.Stop();
                position.Stop();
                trackIsEnd = true;
            }
        }

        /// <summary>Decodes the file to interleaved samples, setting sampleRate and channels.</summary>
        float[] Decode(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".mp3":
                case ".mp2":
                case ".mp1":
                    using (var mpeg = new MpegFile(file))
                    {
                        sampleRate = mpeg.SampleRate;
                        channels = mpeg.Channels;
                        return ReadAll(buffer => mpeg.ReadSamples(buffer, 0, buffer.Length));
                    }
                case ".ogg":
                    using (var vorbis = new VorbisReader(file))
                    {
                        sampleRate = vorbis.SampleRate;
                        channels = vorbis.Channels;
                        return ReadAll(buffer => vorbis.ReadSamples(buffer, 0, buffer.Length));
                    }
                case ".wav":
                    using (var wave = new WaveFileReader(file))
                        return ReadAll(wave);
                case ".aiff":
                case ".aif":
                    using (var aiff = new AiffFileReader(file))
                        return ReadAll(aiff);
                case ".flac":
                    // No .NET package decodes FLAC: Debian's flac decoder writes it out as WAV.
                    var decoder = new ProcessStartInfo("flac") { RedirectStandardOutput = true, RedirectStandardError = true };
                    foreach (string argument in new[] { "--decode", "--stdout", "--silent", Path.GetFullPath(file) })
                        decoder.ArgumentList.Add(argument);
                    using (var flac = Process.Start(decoder))
                    {
                        var wav = new MemoryStream();
                        flac.StandardOutput.BaseStream.CopyTo(wav);
                        flac.WaitForExit();
                        if (flac.ExitCode != 0)
                            throw new InvalidDataException(flac.StandardError.ReadToEnd().Trim());
                        wav.Position = 0;
                        using (var wave = new WaveFileReader(wav))
                            return ReadAll(wave);
                    }
                default:
                    throw new NotSupportedException("Unsupported file type: " + file);
            }
        }

        float[] ReadAll(WaveStream stream)
        {
            ISampleProvider provider = stream.ToSampleProvider();
            sampleRate = provider.WaveFormat.SampleRate;
            channels = provider.WaveFormat.Channels;
            return ReadAll(buffer => provider.Read(buffer));
        }

        static float[] ReadAll(Func<float[], int> read)
        {
            var all = new List<float>();
            var buffer = new float[16384];
            int count;
            while ((count = read(buffer)) > 0)
                all.AddRange(new ArraySegment<float>(buffer, 0, count));
            return all.ToArray();
        }

        /// <summary>16-bit PCM of the first two channels, for SoundEffect.</summary>
        byte[] ToPcm16(float[] samples)
        {
            int outChannels = Math.Min(channels, 2);
            var pcm = new byte[song.Length * outChannels * 2];
            for (int i = 0; i < song.Length; i++)
            {
                for (int c = 0; c < outChannels; c++)
                {
                    short value = (short)(Math.Clamp(samples[i * channels + c], -1f, 1f) * short.MaxValue);
                    pcm[(i * outChannels + c) * 2] = (byte)value;
                    pcm[(i * outChannels + c) * 2 + 1] = (byte)(value >> 8);
                }
            }
            return pcm;
        }

        static string Format(TimeSpan time)
        {
            return (int)time.TotalMinutes + ":" + time.Seconds.ToString("00");
        }
    }
}
