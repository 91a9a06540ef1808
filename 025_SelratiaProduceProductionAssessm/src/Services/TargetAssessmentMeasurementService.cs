/*
 * Builds the AssessmentMeasurement for a request's target from its spectra. It chooses between an
 * over-white-only result and an over-white-and-over-black result. For the latter, the over-black
 * spectra are computed row by row with the injected IOverblackSpectrumCalculator at the request's
 * default illuminant observer.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class TargetAssessmentMeasurementService
{
    private readonly IOverblackSpectrumCalculator overblackSpectrumCalculator;

    public TargetAssessmentMeasurementService(
        IOverblackSpectrumCalculator overblackSpectrumCalculator)
    {
        this.overblackSpectrumCalculator = overblackSpectrumCalculator;
    }

    public AssessmentMeasurement CreateTargetAssessmentMeasurement(
        IAssessmentRequest assessmentRequest)
    {
        // Target spectra are required, but a missing contrast or gloss becomes NaN rather than
        // failing.
        var targetSpectra = assessmentRequest.Target.Spectra ?? throw new Exception("Missing target spectra");
        var targetContrast = assessmentRequest.Target.Contrast ?? double.NaN;
        var stdIlluminantObserver = IlluminantObserverMapper.MapIlluminantObserverEnum(assessmentRequest.Evaluation.DefaultIlluminantObserver);
        // Over-black spectra are derived only when the sample was not measured over white only and
        // the container type is Sample.
        var calculateOverblackSpectrum = !assessmentRequest.PhysicalSample.OnlyOverWhiteMeasurement
                                         && assessmentRequest.AssessmentContainerType ==
                                         AssessmentContainerTypeEnum.Sample;
        // The target's own condition wins. Otherwise the evaluation filter condition applies,
        // which AssessmentRequestDtoMapper always sets, using a wildcard when none is given.
        var condition = assessmentRequest.Target.Condition ?? assessmentRequest.Evaluation.FilterCondition;
        // In the over-black variant, the same condition and target contrast serve both the
        // over-white and the over-black parts.
        IAssessmentSpectralDataBase targetTargetMeasurementSpectralData = calculateOverblackSpectrum 
            ? new AssessmentSpectralDataOverWhiteAndOverBlack(targetSpectra, condition, assessmentRequest.Target.Gloss60 ?? double.NaN, CalculateOverblackSpectrum(targetSpectra, targetContrast, stdIlluminantObserver), condition, targetContrast)
            : new AssessmentSpectralDataOverWhite(targetSpectra, condition, assessmentRequest.Target.Gloss60 ?? double.NaN);
        return new AssessmentMeasurement(targetTargetMeasurementSpectralData);
    }
    
    private IReadOnlyCollection<IReadOnlyCollection<double>> CalculateOverblackSpectrum(
        IReadOnlyCollection<IReadOnlyCollection<double>> overwhiteSpectra,
        double targetContrast,
        StdIlluminantObserver stdIlluminantObserver)
    {
        var list = new List<IReadOnlyCollection<double>>();

        // Null rows yield empty arrays, so the output keeps one row per input row in the same
        // order.
        list.AddRange(overwhiteSpectra.Select(ows => ows is not null
            ? overblackSpectrumCalculator.Calculate(ows, targetContrast, stdIlluminantObserver)
            : Array.Empty<double>()));

        return list;
    }
}
