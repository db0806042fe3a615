using System;
using Microsoft.Xna.Framework;

namespace StormsSoundMind.Code
{
    /// <summary>
    /// Shared random numbers, colours and percentage scaling for the actors and scenes.
    /// </summary>
    static class GMath
    {
        static readonly Random random = new Random();
        static readonly Color[] palette = { Color.Red, Color.Orange, Color.Yellow, Color.Lime, Color.Cyan, Color.Magenta, Color.White };

        /// <summary>0 up to max, max excluded.</summary>
        public static int Rand(int max)
        {
            return random.Next(max);
        }

        /// <summary>min up to max, max excluded.</summary>
        public static int Rand(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float RandF()
        {
            return (float)random.NextDouble();
        }

        public static Color GetRandomPaletteColor
        {
            get { return palette[random.Next(palette.Length)]; }
        }

        /// <summary>value as a share of max, scaled to size.</summary>
        public static int CalcPercentage(int value, int max, int size)
        {
            return value * size / max;
        }

        public static float CalcPercentageF(float value, float max, float size)
        {
            return value / max * size;
        }

        public static int GetSumRGBColor(Color color)
        {
            return color.R + color.G + color.B;
        }
    }
}
