// Replacement for the SpectrBoomBass audio-analysis library, which no registry serves: the
// analysis settings, read from a file of Name=value lines.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SpectrBoomBass
{
    public static class SpectrConf
    {
        /// <summary>How many bands must stand at their peak at once for the world to flip.</summary>
        public static int HightSpectrsCount { get; set; }

        /// <summary>How far a band's level must rise in one update to count as a jump.</summary>
        public static float HightSpectrsStep { get; set; }

        /// <summary>How far a band's peak sinks each update.</summary>
        public static float SpectrDownSpeed { get; set; }

        /// <summary>Temperature closes 1/TemperatureSpeed of its gap to the spectrum sum each update.</summary>
        public static float TemperatureSpeed { get; set; }

        /// <summary>How many FFT bins make one band.</summary>
        public static int FFTInOne { get; set; }

        /// <summary>
        /// Reads HightSpectrsCount, HightSpectrsStep, SpectrDownSpeed and TemperatureSpeed. Returns
        /// false, and changes nothing, when the file is missing or a value can't be read.
        /// </summary>
        public static bool LoadConfigFile(string path)
        {
            try
            {
                var values = File.ReadAllLines(path)
                    .Where(line => line.Trim().Length > 0)
                    .Select(line => line.Split('='))
                    .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());

                int count = int.Parse(values["HightSpectrsCount"], CultureInfo.InvariantCulture);
                float step = float.Parse(values["HightSpectrsStep"], CultureInfo.InvariantCulture);
                float downSpeed = float.Parse(values["SpectrDownSpeed"], CultureInfo.InvariantCulture);
                float temperatureSpeed = float.Parse(values["TemperatureSpeed"], CultureInfo.InvariantCulture);

                HightSpectrsCount = count;
                HightSpectrsStep = step;
                SpectrDownSpeed = downSpeed;
                TemperatureSpeed = temperatureSpeed;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
