// Replacement for the SpectrBoomBass audio-analysis library, which no registry serves: the
// spectrum of the song at one position, split into bands of SpectrConf.FFTInOne bins.
using System;
using NAudio.Dsp;

namespace SpectrBoomBass
{
    public class SpectrAnalysis
    {
        const int FftSize = 512;

        /// <summary>
        /// Scales a bin's magnitude (0.25 for a full-scale sine under the Hann window) to the levels
        /// that the game's thresholds expect: a loud song's sum of bands runs to a few hundred.
        /// </summary>
        const float Scale = 700f;

        /// <summary>The band after the last one of each group of GetFFTStack; group 0 is the bass.</summary>
        static readonly int[] groupEnds = { 1, 3, 7, 15, 31, int.MaxValue };

        readonly FftProcessor fft = new FftProcessor(FftSize, FftWindowType.Hann);
        readonly float[] samples = new float[FftSize];
        readonly Complex[] spectrum = new Complex[FftSize / 2 + 1];
        SpectrParsing[] bands;

        public ISpectrParsing[] GetSpectrParsingData => bands;

        /// <summary>The sum of the band levels of each group; null before the first analysis.</summary>
        public float[] GetFFTStack { get; private set; }

        public float SumSpectr { get; private set; }
        public float SmoothSumSpectr { get; private set; }
        public float Temperature { get; private set; }

        /// <summary>Analyses the FftSize samples from start; those outside the song are silence.</summary>
        internal void Update(float[] song, int start)
        {
            for (int i = 0; i < FftSize; i++)
            {
                int at = start + i;
                samples[i] = at >= 0 && at < song.Length ? song[at] : 0;
            }
            fft.RealForward(samples, spectrum);

            int inOne = SpectrConf.FFTInOne;
            if (bands == null)
            {
                bands = new SpectrParsing[FftSize / 2 / inOne];
                for (int i = 0; i < bands.Length; i++)
                    bands[i] = new SpectrParsing();
                GetFFTStack = new float[groupEnds.Length];
            }

            Array.Clear(GetFFTStack);
            float sum = 0;
            int group = 0;
            for (int b = 0; b < bands.Length; b++)
            {
                float level = 0;
                for (int k = b * inOne; k < (b + 1) * inOne; k++)
                    level += MathF.Sqrt(spectrum[k].X * spectrum[k].X + spectrum[k].Y * spectrum[k].Y) * Scale;

                bands[b].Update(level);
                sum += level;
                if (b == groupEnds[group])
                    group++;
                GetFFTStack[group] += level;
            }

            SumSpectr = sum;
            SmoothSumSpectr += (sum - SmoothSumSpectr) / 8;
            Temperature += (sum - Temperature) / SpectrConf.TemperatureSpeed;
        }

        class SpectrParsing : ISpectrParsing
        {
            float peak;

            public bool WasHighJump { get; private set; }
            public int HeightStatus { get; private set; }
            public float GetValue { get; private set; }

            public void Update(float level)
            {
                WasHighJump = level - GetValue >= SpectrConf.HightSpectrsStep;
                GetValue = level;

                if (level >= peak)
                    peak = level;
                else
                    peak -= SpectrConf.SpectrDownSpeed;

                // A band too low to make one jump counts as quiet.
                HeightStatus = level < SpectrConf.HightSpectrsStep ? 0 : level >= peak ? 1 : 2;
            }
        }
    }
}
