// Replacement for the SpectrBoomBass audio-analysis library, which no registry serves: one band
// of the song's spectrum, as the game reads it.
namespace SpectrBoomBass
{
    public interface ISpectrParsing
    {
        /// <summary>The level rose by at least SpectrConf.HightSpectrsStep since the last update.</summary>
        bool WasHighJump { get; }

        /// <summary>0 while the band is quiet, 1 while it is at or above its peak, 2 while it falls back.</summary>
        int HeightStatus { get; }

        /// <summary>The band's level now.</summary>
        float GetValue { get; }
    }
}
