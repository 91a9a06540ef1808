/*
 * Bundles the spectra of one measured sample and lets callers pick the spectrum that suits a
 * backing (over white or over black) and an evaluation geometry. The four factories build fixed
 * layouts of one, two or four SingleMeasurementDto entries and record the layout as
 * MeasurementKind. The private constructor keeps other layouts out. GetOverWhiteSpectrum and
 * GetOverBlackSpectrum both go through GetSpectrum. It returns the first entry whose SpectrumKind
 * matches and whose spectrum geometry fits the requested SpectrumEvaluationKind, or throws when
 * none does.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Abstractions.Dtos
{
    public class MeasurementDto
    {
        /// <summary>
        /// Private, so MeasurementKind always agrees with the entries the factories put in Spectra.
        /// </summary>
        private MeasurementDto(IReadOnlyCollection<SingleMeasurementDto> spectra,
                               MeasurementKind measurementKind)
        {
            Spectra = spectra;
            MeasurementKind = measurementKind;
        }

        /// <summary>
        /// Order matters because lookups return the first fitting entry, and in the SCI/SCE layouts
        /// each SCI spectrum comes before its SCE partner.
        /// </summary>
        public IReadOnlyCollection<SingleMeasurementDto> Spectra { get; }

        public MeasurementKind MeasurementKind { get; }

        /// <summary>
        /// Builds one over-white entry with no contrast override, so any over-black lookup on this
        /// measurement throws because no entry has SpectrumKind.SingleOverBlack.
        /// </summary>
        public static MeasurementDto CreateSingleOverWhite(SpectrumDto spectrumDto,
                                                           double? glossOverride)
        {
            return new MeasurementDto([new SingleMeasurementDto(spectrumDto, SpectrumKind.SingleOverWhite, null, glossOverride)],
                                      MeasurementKind.SingleOverWhite);
        }

        /// <summary>
        /// Both entries share the same contrast override and the same gloss override.
        /// </summary>
        public static MeasurementDto CreateSingleOverWhiteAndOverBlack(SpectrumDto spectrumDtoOverWhite,
                                                                       SpectrumDto spectrumDtoOverBlack,
                                                                       double? contrastOverride,
                                                                       double? glossOverride)
        {
            return new MeasurementDto([
                                          new SingleMeasurementDto(spectrumDtoOverWhite, SpectrumKind.SingleOverWhite, contrastOverride, glossOverride),
                                          new SingleMeasurementDto(spectrumDtoOverBlack, SpectrumKind.SingleOverBlack, contrastOverride, glossOverride)
                                      ], MeasurementKind.SingleOverWhiteAndOverBlack);
        }

        /// <summary>
        /// Both entries are marked SingleOverWhite, so they are told apart only by the geometry in
        /// each spectrum's MeasurementConditions, not by SpectrumKind.
        /// </summary>
        public static MeasurementDto CreateSciSceOverWhite(SpectrumDto spectrumDtoSci,
                                                           SpectrumDto spectrumDtoSce,
                                                           double? glossOverride)
        {
            return new MeasurementDto([
                                          new SingleMeasurementDto(spectrumDtoSci, SpectrumKind.SingleOverWhite, null, glossOverride),
                                          new SingleMeasurementDto(spectrumDtoSce, SpectrumKind.SingleOverWhite, null, glossOverride)
                                      ], MeasurementKind.SciSceOverWhite);
        }

        /// <summary>
        /// Contrast overrides pair up by SCI/SCE and gloss overrides pair up by backing; for
        /// example, the over-black SCE entry gets contrastOverrideSce and glossOverrideOverBlack.
        /// </summary>
        public static MeasurementDto CreateSciSceOverWhiteAndOverBlack(SpectrumDto spectrumDtoOverWhiteSci,
                                                                       SpectrumDto spectrumDtoOverWhiteSce,
                                                                       SpectrumDto spectrumDtoOverBlackSci,
                                                                       SpectrumDto spectrumDtoOverBlackSce,
                                                                       double? contrastOverrideSci,
                                                                       double? contrastOverrideSce,
                                                                       double? glossOverrideOverWhite,
                                                                       double? glossOverrideOverBlack)
        {
            return new MeasurementDto([
                                          new SingleMeasurementDto(spectrumDtoOverWhiteSci, SpectrumKind.SingleOverWhite, contrastOverrideSci, glossOverrideOverWhite),
                                          new SingleMeasurementDto(spectrumDtoOverWhiteSce, SpectrumKind.SingleOverWhite, contrastOverrideSce, glossOverrideOverWhite),
                                          new SingleMeasurementDto(spectrumDtoOverBlackSci, SpectrumKind.SingleOverBlack, contrastOverrideSci, glossOverrideOverBlack),
                                          new SingleMeasurementDto(spectrumDtoOverBlackSce, SpectrumKind.SingleOverBlack, contrastOverrideSce, glossOverrideOverBlack)
                                      ], MeasurementKind.SciSceOverWhiteAndOverBlack);
        }

        /// <summary>
        /// Throws if no over-white entry fits the requested evaluation kind.
        /// </summary>
        public SingleMeasurementDto GetOverWhiteSpectrum(SpectrumEvaluationKind spectrumEvaluationKind)
        {
            return GetSpectrum(SpectrumKind.SingleOverWhite, spectrumEvaluationKind);
        }

        /// <summary>
        /// Throws for SingleOverWhite and SciSceOverWhite measurements, because neither holds an
        /// over-black entry.
        /// </summary>
        public SingleMeasurementDto GetOverBlackSpectrum(SpectrumEvaluationKind spectrumEvaluationKind)
        {
            return GetSpectrum(SpectrumKind.SingleOverBlack, spectrumEvaluationKind);
        }

        /// <summary>
        /// Both measurement-kind groups run the same first-match search, and a value outside the
        /// four kinds throws ArgumentOutOfRangeException. For example, take a SciSceOverWhite
        /// measurement whose spectra have D8Sci geometry first and D8Sce geometry second. It
        /// returns the first spectrum for Default or D8Sci and the second for D8Sce.
        /// </summary>
        private SingleMeasurementDto GetSpectrum(SpectrumKind spectrumKind,
                                                 SpectrumEvaluationKind spectrumEvaluationKind)
        {
            switch (MeasurementKind)
            {
                case MeasurementKind.SingleOverWhite:
                case MeasurementKind.SingleOverWhiteAndOverBlack:
                    return Spectra.FirstOrDefault(i => Fits(i, spectrumKind, spectrumEvaluationKind)) ?? throw new Exception("Could not find default over white spectrum.");

                case MeasurementKind.SciSceOverWhite:
                case MeasurementKind.SciSceOverWhiteAndOverBlack:
                    return Spectra.FirstOrDefault(i => Fits(i, spectrumKind, spectrumEvaluationKind)) ?? throw new Exception("Could not find default over white spectrum.");

                default:
                    throw new ArgumentOutOfRangeException(nameof(MeasurementKind), MeasurementKind, "");
            }
        }

        /// <summary>
        /// An entry fits when its backing matches and its spectrum's geometry accepts the requested
        /// evaluation kind.
        /// </summary>
        private static bool Fits(SingleMeasurementDto singleMeasurementDto,
                                 SpectrumKind spectrumKind,
                                 SpectrumEvaluationKind spectrumEvaluationKind)
        {
            return singleMeasurementDto.SpectrumKind == spectrumKind &&
                   Fits(singleMeasurementDto.Spectrum.MeasurementConditions.MeasGeometryType, spectrumEvaluationKind);
        }

        /// <summary>
        /// The seven listed geometries other than D8Sci and D8Sce accept every evaluation kind.
        /// D8Sci accepts Default and D8Sci, while D8Sce accepts only D8Sce, so a lone D8Sce
        /// spectrum is not found under Default and the lookup throws. Any geometry value not listed
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static bool Fits(MeasGeometryTypeEnum measGeometryTypeEnum,
                                 SpectrumEvaluationKind spectrumEvaluationKind)
        {
            switch (measGeometryTypeEnum)
            {
                case MeasGeometryTypeEnum.Ma3Circular:
                case MeasGeometryTypeEnum.Undefined:
                case MeasGeometryTypeEnum.FortyfiveZero:
                case MeasGeometryTypeEnum.Ma4Circular:
                case MeasGeometryTypeEnum.Transmittance:
                case MeasGeometryTypeEnum.Ma5:
                case MeasGeometryTypeEnum.Ma6:
                    return true;

                case MeasGeometryTypeEnum.D8Sci:
                    return spectrumEvaluationKind == SpectrumEvaluationKind.Default || spectrumEvaluationKind == SpectrumEvaluationKind.D8Sci;

                case MeasGeometryTypeEnum.D8Sce:
                    return spectrumEvaluationKind == SpectrumEvaluationKind.D8Sce;

                default:
                    throw new ArgumentOutOfRangeException(nameof(measGeometryTypeEnum), measGeometryTypeEnum, null);
            }
        }
    }
}
