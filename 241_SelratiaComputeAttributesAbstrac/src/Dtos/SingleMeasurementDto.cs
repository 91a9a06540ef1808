/*
 * Pairs one spectrum with its backing (over white or over black) and optional contrast and gloss
 * overrides. The MeasurementDto factories build these, and its lookups match on SpectrumKind and
 * the spectrum's geometry.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Abstractions.Dtos
{
    public class SingleMeasurementDto
    {
        public SingleMeasurementDto(SpectrumDto spectrum,
                                    SpectrumKind spectrumKind,
                                    double? contrastOverride,
                                    double? glossOverride)
        {
            Spectrum = spectrum;
            SpectrumKind = spectrumKind;
            ContrastOverride = contrastOverride;
            GlossOverride = glossOverride;
        }

        public SpectrumDto Spectrum { get; }

        public SpectrumKind SpectrumKind { get; }

        /// <summary>
        /// Null in every entry built by the over-white-only factories, CreateSingleOverWhite and
        /// CreateSciSceOverWhite.
        /// </summary>
        public double? ContrastOverride { get; }

        public double? GlossOverride { get; }
    }
}
