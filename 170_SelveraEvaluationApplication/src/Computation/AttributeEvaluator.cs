/*
 * Evaluates a batch measurement against one target color and its tolerance limits, producing a
 * tier index for each illuminant/observer and evaluation pass. The public overloads pick the
 * target and build the list of passes, each a specular component paired with a spectrum evaluation
 * kind, then hand off to the private core. The core collects the distinct illuminant/observers,
 * picks one ΔE-family configuration for each, and runs every pass. It uses the stored LabCh
 * coordinates when either over-white spectrum is empty, and otherwise sends measurement objects
 * built from both spectra to the attribute calculator. Failures are logged and reported as outcome
 * flags rather than thrown.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Application.Facades;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.Extensions;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Microsoft.Extensions.Logging;

namespace Selvera.Evaluation.Application.Computation;

/// <summary>
/// Evaluates a batch measurement against a job's single target and tolerances
/// using the pass/fail logic of the Colibri Attribute Calculator.
/// </summary>
public class AttributeEvaluator : IAttributeEvaluator
{
    /// <summary>
    /// Used only on the spectral path, with one request per pass and illuminant/observer.
    /// </summary>
    private readonly IAttributeCalculator _attributeCalculator;
    /// <summary>
    /// Used only on the LabCh path, when either over-white spectrum is empty.
    /// </summary>
    private readonly ILabChDifferenceCalculator _labChDifferenceCalculator;
    private readonly ILogger<AttributeEvaluator> _logger;

    public AttributeEvaluator(
        IAttributeCalculator attributeCalculator,
        ILabChDifferenceCalculator labChDifferenceCalculator,
        ILogger<AttributeEvaluator> logger)
    {
        _attributeCalculator = attributeCalculator;
        _labChDifferenceCalculator = labChDifferenceCalculator;
        _logger = logger;
    }

    public AttributeEvaluationOutcome Evaluate(Job job, BatchMeasurement measurement)
    {
        // A job with zero targets or with two or more gets the Empty outcome and a warning, rather
        // than an evaluation against any one of them.
        if (job.Targets.Count != 1)
        {
            _logger.LogWarning("Cannot evaluate pass/fail: job {JobId} does not have exactly one target.", job.Id);
            return AttributeEvaluationOutcome.Empty;
        }

        // The job's tolerances are passed on unfiltered; the core groups them by
        // illuminant/observer.
        return Evaluate(job.Targets[0], job.Tolerances, measurement);
    }

    public AttributeEvaluationOutcome Evaluate(TargetColor standard, IReadOnlyList<ToleranceIlluminantLimit> tolerances, BatchMeasurement measurement)
    {
        // There is one pass per evaluation component of the batch's over-white spectrum, and each
        // pass's kind is derived from that component and both over-white spectra. If no components
        // come back, the passes list is empty and the result holds no entries and no error flag.
        List<(SpecularComponentEnum? SpecularComponent, SpectrumEvaluationKind EvaluationKind)> passes = [];
        passes.AddRange(MeasurementDtoBuilder.GetEvaluationComponents(measurement.ReflectanceSpectrumOverWhite)
            .Select(
                component => (
                    component,
                    MeasurementDtoBuilder.GetEvaluationKind(component,
                    measurement.ReflectanceSpectrumOverWhite,
                    standard.Measurement.ReflectanceSpectrumOverWhite
                ))));

        return Evaluate(standard, tolerances, measurement, passes);
    }

    /// <summary>
    /// Evaluates the batch at a single given spectrum evaluation kind, without a specular component.
    /// </summary>
    public AttributeEvaluationOutcome Evaluate(TargetColor standard, IReadOnlyList<ToleranceIlluminantLimit> tolerances, BatchMeasurement measurement, SpectrumEvaluationKind evaluationKind)
    {
        // The null component makes the LabCh path look up component-free coordinates for both
        // standard and batch.
        return Evaluate(standard, tolerances, measurement, [(default(SpecularComponentEnum?), evaluationKind)]);
    }

    private AttributeEvaluationOutcome Evaluate(TargetColor standard, IReadOnlyList<ToleranceIlluminantLimit> tolerances, BatchMeasurement measurement,
        IReadOnlyList<(SpecularComponentEnum? SpecularComponent, SpectrumEvaluationKind EvaluationKind)> passes)
    {
        // Distinct ensures that several tolerances sharing an illuminant/observer still produce
        // one evaluation per pass, not one per tolerance.
        List<IlluminantObserverEnum> illObsvs = tolerances
            .Select(t => t.IlluminantObserver)
            .Distinct()
            .ToList();

        // Without tolerances there is nothing to judge against. Empty differs from the
        // compute-failure outcome returned further down.
        if (illObsvs.Count == 0)
        {
            return AttributeEvaluationOutcome.Empty;
        }

        // Without both spectra, fall back to the stored LabCh color coordinates.
        bool labChOnly = standard.Measurement.ReflectanceSpectrumOverWhite.Count == 0
            || measurement.ReflectanceSpectrumOverWhite.Count == 0;

        // Build the Colibri measurements once; only the spectral path (both spectra present) needs them.
        MeasurementDto? standardMeasurementDto = null;
        MeasurementDto? batchMeasurementDto = null;
        if (!labChOnly)
        {
            // Failing to build either object aborts the whole evaluation with no results and
            // HadComputeFailure set, because every spectral pass needs both.
            try
            {
                standardMeasurementDto = MeasurementDtoBuilder.Build(
                    standard.Measurement.ReflectanceSpectrumOverWhite,
                    standard.Measurement.ReflectanceSpectrumOverBlack,
                    standard.Measurement.SerialNumber,
                    standard.Measurement.Gloss);

                batchMeasurementDto = MeasurementDtoBuilder.Build(
                    measurement.ReflectanceSpectrumOverWhite,
                    measurement.ReflectanceSpectrumOverBlack,
                    measurement.SerialNumber,
                    measurement.Gloss);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed to build standard/batch measurement for pass/fail evaluation.");
                return new AttributeEvaluationOutcome([], HadComputeFailure: true);
            }
        }

        List<BatchMeasurementAttributeResult> results = [];
        // Set when any single pass throws. The results from the other passes are still returned
        // with it.
        bool hadEvaluationError = false;

        foreach (IlluminantObserverEnum illObsv in illObsvs)
        {
            // One ΔE-family tolerance is chosen per illuminant/observer.
            ToleranceIlluminantLimitConfiguration configuration;
            AttributeTypeCore attribType;
            try
            {
                // A failure here skips only this illuminant/observer and does not set
                // hadEvaluationError, so the outcome can report no error while lacking results for
                // it.
                configuration = DeltaEFamilyToleranceSelector.SelectKeyConfiguration(tolerances, illObsv);
                attribType = AttributeMapper.GetAttributeDetails(configuration.LimitAttributeType).AttribType
                    ?? throw new InvalidOperationException(
                        $"ΔE-family tolerance '{configuration.LimitAttributeType}' has no evaluable attribute type.");
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "No evaluable ΔE-family tolerance; skipping this illuminant/observer. IlluminantObserver={IlluminantObserver}", illObsv);
                continue;
            }

            foreach ((SpecularComponentEnum? specularComponent, SpectrumEvaluationKind evaluationKind) in passes)
            {
                try
                {
                    // On this path both objects are non-null, because labChOnly being false means
                    // the build block above ran to completion without returning.
                    BatchMeasurementAttributeResult? illObsvResult = labChOnly
                        ? EvaluateFromLabCh(standard, measurement, specularComponent, illObsv, configuration, attribType)
                        : EvaluateForIlluminant(standardMeasurementDto!, batchMeasurementDto!, evaluationKind, specularComponent, illObsv, configuration, attribType);
                    // A null result means the pass was skipped for missing coordinates or an
                    // unsupported attribute. That is logged but not counted as an error.
                    if (illObsvResult is not null)
                    {
                        results.Add(illObsvResult);
                    }
                }
                catch (Exception ex)
                {
                    // One failing point/illuminant/attribute must not break the rest of the grid.
                    hadEvaluationError = true;
                    _logger.LogWarning(ex, "Failed to evaluate pass/fail attribute result. IlluminantObserver={IlluminantObserver}, Component={Component}", illObsv, specularComponent);
                }
            }
        }

        return new AttributeEvaluationOutcome(results, hadEvaluationError);
    }

    /// <summary>
    /// LabCh-only evaluation for the ΔE-family tolerance, using the stored color coordinates
    /// of the standard and the batch for the given illuminant/observer.
    /// </summary>
    private BatchMeasurementAttributeResult? EvaluateFromLabCh(TargetColor standard, BatchMeasurement measurement,
        SpecularComponentEnum? specularComponent, IlluminantObserverEnum illObsv, ToleranceIlluminantLimitConfiguration configuration, AttributeTypeCore attribType)
    {
        IReadOnlyCollection<ColorCoordinates> standardCoordinates = standard.Measurement.GetColorCoordinatesOverWhite();
        // The standard uses component-specific coordinates only when a component is given and its
        // over-white spectrum has more than one entry. Otherwise it falls back to its
        // component-free coordinates, while the batch always uses the requested component.
        ColorCoordinates? standardColor = specularComponent is not null && standard.Measurement.ReflectanceSpectrumOverWhite.Count > 1
            ? standardCoordinates.FindFor(illObsv, specularComponent)
            : standardCoordinates.FindFor(illObsv, null);
        ColorCoordinates? batchColor = measurement.GetColorCoordinatesOverWhite().FindFor(illObsv, specularComponent);

        if (standardColor is null || batchColor is null)
        {
            _logger.LogInformation("No stored color coordinates to evaluate pass/fail from LabCh; skipping this illuminant/observer. IlluminantObserver={IlluminantObserver}, Component={Component}", illObsv, specularComponent);
            return null;
        }

        // The difference for the attribute's color space is computed by the LabCh difference calculator.
        double? value = _labChDifferenceCalculator.TryCalculate(attribType.AttributeOid, standardColor, batchColor);
        // A null from the calculator means the attribute's color space has no LabCh formula. The
        // pass is skipped without setting the error flag.
        if (value is null)
        {
            _logger.LogWarning("Tolerance attribute cannot be evaluated from LabCh; skipping this illuminant/observer. AttributeTypeOid={AttributeTypeOid}, IlluminantObserver={IlluminantObserver}", attribType.AttributeOid, illObsv);
            return null;
        }

        // Tier thresholds are inclusive upper bounds, with an outer bound.
        int evaluationIndex = value.Value <= configuration.UpperInner ? 0 : value.Value <= configuration.UpperOuter ? 1 : 2;

        // The same result shape as the spectral path, so callers cannot tell which path produced
        // an entry except through the value.
        return new BatchMeasurementAttributeResult(configuration.LimitAttributeType, illObsv, value, evaluationIndex, specularComponent);
    }

    private BatchMeasurementAttributeResult? EvaluateForIlluminant(MeasurementDto standardMeasurementDto, MeasurementDto batchMeasurementDto, SpectrumEvaluationKind evaluationKind,
        SpecularComponentEnum? specularComponent, IlluminantObserverEnum illObsv, ToleranceIlluminantLimitConfiguration configuration, AttributeTypeCore attribType)
    {
        // Both illuminant/observer slots get the same value, converted by a cast between the two
        // enums, so the calculator compares standard and batch under a single condition.
        AttributeEvaluationSettingsDto evaluationSettings = new()
        {
            IlluminantObserver1 = (Selratia.Compute.Abstractions.Enums.IlluminantObserver)illObsv,
            IlluminantObserver2 = (Selratia.Compute.Abstractions.Enums.IlluminantObserver)illObsv,
            EvaluationKind = evaluationKind
        };

        // Tier table: inner, outer and beyond the outer bound.
        LimitToleranceDto limitTolerance = LimitToleranceDto.Create(passedIndex: 0, toleranceValues:
        [
            ToleranceValueDto.Create(lower: 0, evaluationIndex: 0, upper: configuration.UpperInner),
            ToleranceValueDto.Create(lower: configuration.UpperInner, evaluationIndex: 1, upper: configuration.UpperOuter),
            ToleranceValueDto.Create(lower: configuration.UpperOuter, evaluationIndex: 2, upper: double.MaxValue),
        ]);

        // The standard goes inside the request as its target, and the batch is passed separately
        // as the measurement being evaluated.
        AttributeEvaluationRequestDto request = AttributeEvaluationRequestDto.CreateSimpleWithTarget(attribType, evaluationSettings, standardMeasurementDto, limitTolerance);

        // One attribute and one illuminant/observer per request.
        IAttributeCore attribute = _attributeCalculator.Evaluate(batchMeasurementDto, [request]).Attributes.Single();

        // A missing tier throws, and the caller records it as an evaluation error for this pass
        // only.
        int evaluationIndex = attribute.EvaluationIndex ?? throw new InvalidOperationException($"No tolerance-tier evaluation for illuminant/observer '{illObsv}'.");

        // The value may be absent; the tier alone decides the batch pass/fail.
        double? value = attribute.ValueAsObject is double v ? v : (double?)null;

        return new BatchMeasurementAttributeResult(configuration.LimitAttributeType, illObsv, value, evaluationIndex, specularComponent);
    }
}
