/*
 * Pairs an over-white and an over-black SpectrumDto as given, with no validation, so either
 * reference may be null.
 */
namespace Selratia.Compute.Abstractions.Common
{
    public class SpectraWithBackingDto
    {
        public SpectraWithBackingDto(SpectrumDto overWhiteSpectrum, SpectrumDto overBlackSpectrum)
        {
            OverWhiteSpectrum = overWhiteSpectrum;
            OverBlackSpectrum = overBlackSpectrum;
        }

        public SpectrumDto OverWhiteSpectrum { get; }
        public SpectrumDto OverBlackSpectrum { get; }
    }
}
