/*
 * Declares operations on samples and standards: choosing the best geometry, gathering over-white
 * and over-black spectra, and converting or merging spectrum conditions. It also covers applying
 * or zeroing standard offsets, arranging spectra, computing contrast and opacity, checking
 * substrate compatibility, and copying samples into corrected forms. Several members come as pairs
 * for one sample or a collection, or for a Sample or a Standard.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Biz;

public interface ISampleService
{
    string GetGenericName(DateTime dateTime);

    GeometryType GetBestAvailableGeometryType(AbstractSample thisSample, GeometryType desiredGeometryType);

    List<OverwhiteSpectrum> GetAllOverwhiteSpectra(AbstractSample abstractSample);

    List<OverblackSpectrum> GetAllOverblackSpectra(AbstractSample abstractSample);

    IList<Spectrum> GetSpectra(AbstractSample sample, GeometryType geometryType, bool overBlack, bool spexIfAvailable);

    /// <summary>
    /// Both overloads return nothing, so any result of converting to the target spectrum condition
    /// must appear on the samples passed in.
    /// </summary>
    void Convert(IEnumerable<AbstractSample> thisSamples, SpectrumCondition targetSpecCond);
    void Convert(AbstractSample thisSample, SpectrumCondition targetSpecCond);

    IList<SpectrumCondition> GetAllSpectrumConditions(AbstractSample sample);

    IList<SpectrumCondition> GetSpectrumConditions(AbstractSample thisSample, GeometryType geometryType, Spectrometer.Abstractions.Constants.InstrumentType preferredInstrumentType);

    /// <summary>Uses specific light and observer combination for conversion.</summary>
	/// <param name="standard"> This Standard.</param>
	/// <param name="illuminantObserver"> The illuminantObserver to apply.</param>
	void ConvertOffsetToShiftedSpectra(Standard standard, IlluminantObserverPoco illuminantObserver);

    void UpdateArtificialSpectrum(Standard standard);

    DELTA_TYPE GetDeltaType(Limit sampleLimit);

    bool HasOffsets(Standard standard);

    void ShiftSpectraByOffset(Standard standard, IlluminantObserverPoco illuObs);

    IDictionary<Guid, SpectrumCondition> MergeEqualSpectrumConditions(IEnumerable<AbstractSample> thisSamples, SPECTRUM_COMPATIBILITY_WARNING maxWarningLevel);
    IDictionary<Guid, SpectrumCondition> MergeEqualSpectrumConditions(AbstractSample thisSample, SPECTRUM_COMPATIBILITY_WARNING maxWarningLevel);

    void SetOffsetToZero(Standard standard);

    Measurement GetDefaultMeasurement(AbstractSample sample);

    /// <summary>
    /// Overloaded for Sample and Standard, so the copy keeps the caller's concrete type, unlike the
    /// members that work on AbstractSample.
    /// </summary>
    Sample CopySampleToCorrected(Sample thisSample, RENDER_CORRECTION_TYPE renderCorrectionType);
    Standard CopySampleToCorrected(Standard thisSample, RENDER_CORRECTION_TYPE renderCorrectionType);

    void CalculateContrast(AbstractSample abstractSample);

    double CalculateOpacity(AbstractSample abstractSample);

    void ArrangeSpectra(AbstractSample abstractSample);

    void ArrangeSpectra(Measurement measurement);

    bool ValidateCompatibilityWithSubstrate(AbstractSample abstractSample, Substrate substrate);

    void ScaleSolidRecipe(Sample sample);

    List<OverwhiteSpectrum> DefaultAngleSpectra(Sample sample);

    /// <summary>
    /// Returns the spectra together with a double array in one tuple. numWavelengths is the only
    /// size argument among these spectrum getters.
    /// </summary>
    Tuple<IList<Spectrum>, double[]> GetRemissionSpectrum(AbstractSample sample, GeometryType geometryType, int numWavelengths, bool overBlack, bool spexIfAvailable);
}
