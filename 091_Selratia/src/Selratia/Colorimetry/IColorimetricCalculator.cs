/*
 * Declares one color-difference operation between a standard and a sample, offered as six
 * overloads that grow from a minimal parameter list to a full one. Every overload takes a spectrum
 * descriptor for each side, an illuminant, a coordinate-calculation condition, a nullable blob for
 * each side and a band-pass correction state for each side, and returns a ColorDifferenceDS. The
 * larger overloads add difference-formula weights, filter and density relative-mode flags, a white
 * base and substrate and full-tone spectra.
 */
using Selratia.Biz.Interfaces;
using Selratia.Biz.Datasets;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Colorimetry;

public interface IColorimetricCalculator {
    /// <summary>
    /// This is the smallest overload taking SpectrumDS objects; both blob parameters are declared
    /// nullable.
    /// </summary>
    ColorDifferenceDS GetColorDifference(SpectrumDS standardDs, ISpectrumDescriptor spectrumDescriptorStd, SpectrumDS referenceDs, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminant,
        ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample);

    /// <summary>
    /// Adds a sequence number for each spectrum and explicit factors named for CIE94 (e94Kl, e94Kc,
    /// e94Kh), CMC (cmcL, cmcC) and CIEDE2000 (e00Kl, e00Kc, e00Kh). It also adds a filter status
    /// string, the filter and density relative-mode flags and a white base array.
    /// </summary>
    ColorDifferenceDS GetColorDifference(SpectrumDS standardSpectrum, int standardSpectrumSequence, ISpectrumDescriptor spectrumDescriptorStd, SpectrumDS sampleSpectrum, int sampleSpectrumSequence, ISpectrumDescriptor spectrumDescriptorSample,
        IlluminantDS illuminant, double e94Kl, double e94Kc, double e94Kh, double cmcL, double cmcC, double e00Kl,
        double e00Kc, double e00Kh, string filterStatus, bool filterRelativeMode, bool densityLambdaMaxRelativeMode,
        bool densityDinRelativeMode, bool densityIsoERelativeMode, bool densityIsoTRelativeMode,
        double[] whitebase, ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample);

    /// <summary>
    /// Same parameter set as the first overload, but the standard and sample come in as plain
    /// double arrays instead of SpectrumDS.
    /// </summary>
    ColorDifferenceDS GetColorDifference(double[] standard, ISpectrumDescriptor spectrumDescriptorStd, double[] sample, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminant,
        ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample);

    /// <summary>
    /// Array counterpart of the sequence-numbered overload, without the sequence numbers.
    /// </summary>
    ColorDifferenceDS GetColorDifference(double[] standard, ISpectrumDescriptor spectrumDescriptorStd, double[] sample, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminant1, double e94Kl,
        double e94Kc, double e94Kh, double cmcL, double cmcC, double e00Kl, double e00Kc, double e00Kh, string filterStatus,
        bool filterRelativeMode, bool densityLambdaMaxRelativeMode, bool densityDinRelativeMode, bool densityIsoERelativeMode,
        bool densityIsoTRelativeMode, double[] whitebase,
        ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample);

    /// <summary>
    /// Extends the previous overload with substrate and full-tone spectra for the standard and the
    /// sample, a breakdown level, an aspecular angle, a user wavelength and a ColorDepthLevel.
    /// </summary>
    ColorDifferenceDS GetColorDifference(double[] standard, ISpectrumDescriptor spectrumDescriptorStd, double[] sample, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminant, double e94Kl,
        double e94Kc, double e94Kh, double cmcL, double cmcC, double e00Kl, double e00Kc, double e00Kh, string filterStatus,
        bool filterRelativeMode, bool densityLambdaMaxRelativeMode, bool densityDinRelativeMode, bool densityIsoERelativeMode,
        bool densityIsoTRelativeMode, double[] whitebase, double[] substrate, double[] fulltoneStandard,
        double[] fulltoneSample, double breakdownLevel, double aspecularAngle, int userWavelength, ColorDepthLevel colorDepthLevel,
        ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample);

    /// <summary>
    /// Inserts fulltoneStandardSubstrate between fulltoneSample and breakdownLevel and otherwise
    /// matches the previous overload, so positional callers must put it exactly there.
    /// </summary>
    ColorDifferenceDS GetColorDifference(double[] standard, ISpectrumDescriptor spectrumDescriptorStd, double[] sample, ISpectrumDescriptor spectrumDescriptorSample, IlluminantDS illuminant, double e94Kl,
        double e94Kc, double e94Kh, double cmcL, double cmcC, double e00Kl, double e00Kc, double e00Kh, string filterStatus,
        bool filterRelativeMode, bool densityLambdaMaxRelativeMode, bool densityDinRelativeMode, bool densityIsoERelativeMode,
        bool densityIsoTRelativeMode, double[] whitebase, double[] substrate, double[] fulltoneStandard,
        double[] fulltoneSample, double[] fulltoneStandardSubstrate, double breakdownLevel, double aspecularAngle, int userWavelength, ColorDepthLevel colorDepthLevel,
        ICoordCalcCondition coordCalcCondition, IReadOnlyBlobSample? optionalBlobOfStandard, IReadOnlyBlobSample? optionalBlobOfSample,
        BandpassCorrectedState bandpassCorrectedTarget, BandpassCorrectedState bandpassCorrectedSample);
}
