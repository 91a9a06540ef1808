/*
 * Builds colour-difference plot data that compares a set of batches with a standard colour, once
 * for each illuminant/observer limit entry. Each entry yields one plot per linear ΔE/ΔL/Δa/Δb
 * tolerance, a composite ΔLab plot when ΔL, Δa and Δb limits all exist, or a single points-only
 * plot when neither applies. Each plot holds one child per specular component, with the standard's
 * coordinates, a/b tolerance hulls, the ΔL limit tiers and each batch's Lab delta and tier.
 * Measurements and component lists are built once and then shared through PlotContext. A failure
 * in one component or batch is logged and that item is dropped, so the rest of the call still
 * completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Limits;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Abstractions.Interfaces;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.Extensions;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Microsoft.Extensions.Logging;

namespace Selvera.Evaluation.Application.Facades;

/// <summary>
/// The injected calculators are used only in these roles: attributeCalculator for tiers from
/// spectra, colorDiffWrapperService for hull sampling, labChDifferenceCalculator for tiers from
/// coordinates only, coordinateCalculator for converting stored coordinates to another
/// illuminant/observer, and logger for the warnings raised when an item is dropped.
/// </summary>
public class JobColorDifferencePlotDataFacade(
    IAttributeCalculator attributeCalculator,
    IColorDiffWrapperService colorDiffWrapperService,
    ILabChDifferenceCalculator labChDifferenceCalculator,
    ICoordinateCalculator coordinateCalculator,
    ILogger<JobColorDifferencePlotDataFacade> logger)
{
    /// <summary>
    /// The step count passed to GetLimitHullForAAndB for every hull this class samples.
    /// </summary>
    private const int HullSteps = 100;

    /// <summary>
    /// One static list, shared by every non-empty plot. It holds one entry for each tier, with a
    /// display label and a pair of colours (a translucent rgba and a solid hex) plus a numeric
    /// value. An empty plot, as added by AddPlot when the standard has no data, gets an empty list
    /// instead.
    /// </summary>
    private static readonly IReadOnlyList<ColorDifferencePlotTemplateDto> PlotTemplates =
    [
        new(ToleranceTierEnum.Approved, "Pass",
            new ColorDifferencePlotTemplateColorsDto("rgba(0, 128, 0, 0.15)", "#008000"), 2),
        new(ToleranceTierEnum.BorderLine, "Borderline",
            new ColorDifferencePlotTemplateColorsDto("rgba(255, 165, 0, 0.15)", "#FFA500"), 1),
        new(ToleranceTierEnum.Rejected, "Fail",
            new ColorDifferencePlotTemplateColorsDto("rgba(255, 0, 0, 0.15)", "#FF0000"), 0)
    ];

    /// <summary>
    /// Works through toleranceIlluminantLimits in order and appends the plots for each entry. A
    /// plot whose components all fail is left out, so the result can hold fewer entries than the
    /// configured tolerances.
    /// </summary>
    public IReadOnlyList<ColorDifferencePlotDataDto> GeneratePlotData(
        TargetColor standard,
        IReadOnlyList<PlottableBatchData> batches,
        IReadOnlyList<ToleranceIlluminantLimit> toleranceIlluminantLimits)
    {
        var result = new List<ColorDifferencePlotDataDto>();

        // Build measurement for standard
        var standardMeasurement = HasSpectrum(standard)
            ? TryBuildColorDifferenceMeasurement(standard.Measurement.ReflectanceSpectrumOverWhite, standard.Measurement.ReflectanceSpectrumOverBlack, standard.Measurement.SerialNumber, standard.Measurement.Gloss, standard.Id)
            : null;

        // A batch whose measurement cannot be built keeps a null Measurement and stays in the
        // list. BuildBatches later skips it if the standard has spectra, but the points-only and
        // ΔLab plots still place it using coordinates.
        var plottedBatches = batches
            .Select(b => new PlottedBatch(
                b,
                TryBuildColorDifferenceMeasurement(b.SpectraOverWhite, b.SpectraOverBlack, b.SerialNumber, b.Gloss, b.Id),
                GetPlotComponents(b.SpectraOverWhite)))
            .ToList();

        // One shared component list, the union over all batches, drives the children of every
        // plot. A batch with no over-white spectra adds no component and so never appears in any
        // plot.
        var allBatchComponents = GetPlotComponents(standard, plottedBatches);
        // The context is built once per call and shared by every plot, so no measurement is built
        // more than once.
        var context = new PlotContext(standard, standardMeasurement, plottedBatches);

        foreach (var illuminantLimit in toleranceIlluminantLimits)
        {
            var illObsv = illuminantLimit.IlluminantObserver;
            var limitsL = BuildLimitsL(illuminantLimit);

            // This is a deferred query: the foreach below runs it, and the Any() check runs it
            // again. ΔL, Δa and Δb entries also count as linear, so each of them gets its own
            // component plot as well as feeding the ΔLab plot.
            var linearToleranceLimits = illuminantLimit.LimitConfigurations.Where(lc =>
                lc.LimitAttributeType == AttributeTypeCore.DeltaE.AttributeOid ||
                lc.LimitAttributeType == AttributeTypeCore.DeltaE94DeltaE.AttributeOid ||
                lc.LimitAttributeType == AttributeTypeCore.DeltaE2000DeltaE.AttributeOid ||
                lc.LimitAttributeType == AttributeTypeCore.DeltaL.AttributeOid ||
                lc.LimitAttributeType == AttributeTypeCore.DeltaA.AttributeOid ||
                lc.LimitAttributeType == AttributeTypeCore.DeltaB.AttributeOid);

            // One plot per linear (delta E / Delta L / Delta a / Delta b) tolerance configured for this illuminant/observer
            foreach (var deltaLimit in linearToleranceLimits)
            {
                // The lambda captures deltaLimit, so each plot's children are built against that
                // one limit configuration.
                AddPlot(result, context, illObsv, deltaLimit.LimitAttributeType, allBatchComponents,
                    (component, standardCoords) => BuildComponentPlot(context, illObsv, component, deltaLimit, standardCoords, limitsL));
            }

            // ΔLab composite tolerance plot, when all three channel limits are configured.
            var deltaL = illuminantLimit.LimitConfigurations.FirstOrDefault(lc => lc.LimitAttributeType == AttributeTypeCore.DeltaL.AttributeOid);
            // FirstOrDefault means that if a channel is configured more than once, only its first
            // entry feeds the ΔLab plot.
            var deltaA = illuminantLimit.LimitConfigurations.FirstOrDefault(lc => lc.LimitAttributeType == AttributeTypeCore.DeltaA.AttributeOid);
            var deltaB = illuminantLimit.LimitConfigurations.FirstOrDefault(lc => lc.LimitAttributeType == AttributeTypeCore.DeltaB.AttributeOid);
            // The ΔLab plot uses the reserved DeltaLab attribute OID as its tolerance id, which
            // keeps it apart from the single-channel plots.
            if (deltaL is not null && deltaA is not null && deltaB is not null)
            {
                AddPlot(result, context, illObsv, EvaluationAttributeTypeEnum.DeltaLab.AttributeOid, allBatchComponents,
                    (component, standardCoords) => BuildDeltaLabComponentPlot(context, illObsv, component, deltaL, deltaA, deltaB, standardCoords, limitsL));
            }

            // This can fire only when none of the six linear types is configured, because a
            // complete ΔL/Δa/Δb set already includes a ΔL entry and makes the first clause false.
            if (!linearToleranceLimits.Any() && !(deltaL is not null && deltaA is not null && deltaB is not null))
            {
                // A null tolerance id marks the points-only plot, which has no hulls, and every
                // batch in it is shown as Approved.
                AddPlot(result, context, illObsv, null, allBatchComponents,
                    (component, standardCoords) => BuildPointsOnlyComponentPlot(context, illObsv, component, standardCoords, limitsL));
            }
        }

        return result;
    }

    /// <summary>
    /// Adds at most one plot to data. It resolves the standard's coordinates for each component and
    /// hands them to buildChild. An exception for one component is logged and only that child is
    /// lost.
    /// </summary>
    private void AddPlot(
        List<ColorDifferencePlotDataDto> data,
        PlotContext context,
        IlluminantObserverEnum illObsv,
        Guid? toleranceAttributeTypeOid,
        IReadOnlyList<SpecularComponentEnum?> components,
        Func<SpecularComponentEnum?, ColorCoordinates, ColorDifferenceComponentPlotDto> buildChild)
    {
        // A standard with neither spectra nor stored over-white coordinates still produces an
        // entry, with no children and no templates, so the caller sees the tolerance even though
        // nothing can be drawn.
        if (!HasSpectrum(context.Standard) && context.Standard.Measurement.GetColorCoordinatesOverWhite().Count == 0)
        {
            data.Add(new ColorDifferencePlotDataDto(illObsv, toleranceAttributeTypeOid, [], []));
            return;
        }

        var childPlots = new List<ColorDifferenceComponentPlotDto>();

        // Components come in ComponentRank order, so the children appear in that same order: the
        // unspecified component first, then SCE, then SCI.
        foreach (var component in components)
        {
            try
            {
                // If the standard has no coordinates for this component, this throws. The catch
                // below turns that into a logged warning, which drops only this component.
                var standardCoords = ResolveCoordinates(context.Standard.Measurement.GetColorCoordinatesOverWhite(), context.Standard.Measurement.ReflectanceSpectrumOverWhite, illObsv, component)
                                      ?? throw new InvalidOperationException(
                                          $"No color coordinates for illuminant/observer '{illObsv}' and specular component '{component}' for standard '{context.Standard.Id}'.");

                childPlots.Add(buildChild(component, standardCoords));
            }
            catch (Exception ex)
            {
                logger.LogWarning(ex,
                    "Failed to build color difference plot data. StandardId={StandardId}, IlluminantObserver={IlluminantObserver}, SpecularComponent={SpecularComponent}, ToleranceAttributeTypeOid={ToleranceAttributeTypeOid}",
                    context.Standard.Id, illObsv, component, toleranceAttributeTypeOid);
            }
        }

        // If every component failed, no entry is added at all. This differs from the early return
        // above, which always adds an empty entry.
        if (childPlots.Count > 0)
        {
            data.Add(new ColorDifferencePlotDataDto(illObsv, toleranceAttributeTypeOid, childPlots, PlotTemplates));
        }
    }

    /// <summary>
    /// A single spectrum maps to its own effective specular component, which can be null. Two or
    /// more spectra are handed to MeasurementDtoBuilder.GetEvaluationComponents, and an empty list
    /// yields no components.
    /// </summary>
    private static IReadOnlyList<SpecularComponentEnum?> GetPlotComponents(IReadOnlyList<Spectrum>? overWhite) =>
        overWhite?.Count switch
        {
            0 => [],
            1 => [overWhite[0].GetEffectiveSpecularComponent()],
            _ => MeasurementDtoBuilder.GetEvaluationComponents(overWhite)
        };

    /// <summary>
    /// Combines the components of every batch. With no batches it falls back to the standard: a
    /// standard without spectra yields the single null component, so coordinate-only standards
    /// still get one child.
    /// </summary>
    private static IReadOnlyList<SpecularComponentEnum?> GetPlotComponents(TargetColor standard, IReadOnlyList<PlottedBatch> batches)
    {
        var batchComponents = batches.Count > 0
            ? batches.SelectMany(b => b.Components)
            : !HasSpectrum(standard)
                ? [null]
                : GetPlotComponents(standard.Measurement.ReflectanceSpectrumOverWhite);

        var components = new List<SpecularComponentEnum?>();
        // Distinct removes repeats before sorting, so two SCI batches produce one SCI child.
        // OrderBy is stable, so components that share rank 3 keep the order in which they first
        // appeared.
        components.AddRange(batchComponents.Distinct().OrderBy(ComponentRank));
        return components;
    }

    /// <summary>
    /// Sets the order of child plots: the unspecified (null) component first, then SCE, then SCI,
    /// then anything else.
    /// </summary>
    private static int ComponentRank(SpecularComponentEnum? component) => component switch
    {
        null => 0,
        SpecularComponentEnum.Sce => 1,
        SpecularComponentEnum.Sci => 2,
        _ => 3
    };

    /// <summary>
    /// Finds the coordinates for an illuminant/observer and component. When spectra exist, only
    /// stored coordinates are used, with no conversion. When there are no spectra, stored
    /// coordinates can be converted from another illuminant/observer.
    /// </summary>
    private ColorCoordinates? ResolveCoordinates(
        IReadOnlyCollection<ColorCoordinates> coordinates,
        IReadOnlyList<Spectrum>? overWhite,
        IlluminantObserverEnum illObsv,
        SpecularComponentEnum? component)
    {
        // With spectra present, the coordinates must match the component exactly. The one
        // exception is the single-spectrum case below.
        if (overWhite.Count != 0)
        {
            var directMatch = coordinates.FindFor(illObsv, component);
            if (directMatch is not null)
            {
                return directMatch;
            }

            // Example: a single spectrum whose effective component is SCI, plus stored coordinates
            // with no component tag, satisfies a request for Sci and falls back to the untagged
            // coordinates. An untagged spectrum counts as matching whatever component is asked
            // for.
            var hasMatchingSpectrum = component.HasValue
                                      && overWhite?.Count == 1
                                      && (overWhite[0].GetEffectiveSpecularComponent() ?? component) ==
                                      component.Value;
            return hasMatchingSpectrum
                ? coordinates.FindFor(illObsv, null)
                : null;
        }

        // Without spectra, untagged coordinates for this illuminant/observer are preferred.
        // Otherwise the first stored set is converted.
        return coordinates.FindFor(illObsv, null) ?? AdaptStoredCoordinates(coordinates, illObsv);
    }

    /// <summary>
    /// Takes the first stored coordinate set in collection order and converts it to illObsv. It
    /// returns null only when nothing is stored.
    /// </summary>
    private ColorCoordinates? AdaptStoredCoordinates(
        IReadOnlyCollection<ColorCoordinates> coordinates,
        IlluminantObserverEnum illObsv)
    {
        var stored = coordinates.FirstOrDefault();
        if (stored is null)
        {
            return null;
        }

        // The conversion starts from whatever illuminant/observer that first stored set was
        // recorded under.
        var converted = coordinateCalculator.LabChToAnotherIlluminantObserver(stored, illObsv);

        return converted;
    }

    /// <summary>
    /// Wraps MeasurementDtoBuilder.Build and turns any exception into a logged warning and a null
    /// result. The caller decides what a null measurement means.
    /// </summary>
    private Selratia.Compute.Attributes.Abstractions.Dtos.MeasurementDto? TryBuildColorDifferenceMeasurement(
        IReadOnlyList<Spectrum>? overWhite,
        IReadOnlyList<Spectrum>? overBlack,
        string? serialNumber,
        double? gloss,
        Guid entityIdForLogging)
    {
        try
        {
            return MeasurementDtoBuilder.Build(overWhite, overBlack, serialNumber, gloss);
        }
        catch (Exception ex)
        {
            logger.LogWarning(ex,
                "Failed to build measurement for color difference plot data. EntityId={EntityId}",
                entityIdForLogging);
            return null;
        }
    }

    /// <summary>
    /// Builds one child for a single-channel or ΔE tolerance. The hulls come from the tolerance's
    /// own hull parameters with UpperInner or UpperOuter passed as the ΔE size, and the batches
    /// come from BuildBatches.
    /// </summary>
    private ColorDifferenceComponentPlotDto BuildComponentPlot(
        PlotContext context,
        IlluminantObserverEnum illObsv,
        SpecularComponentEnum? component,
        ToleranceIlluminantLimitConfiguration toleranceLimitConfig,
        ColorCoordinates standardCoords,
        IReadOnlyList<ToleranceLDto> limitsL)
    {
        // The mapper's null result is forced with !.Value. If it is null this throws, and AddPlot
        // catches it and drops this component.
        var (deltaType, parameters) =
            ColorDifferenceToleranceTypeMapper.ToHullParameters(toleranceLimitConfig.LimitAttributeType)!.Value;
        var standard = new ColorDiffLabChDto(standardCoords.L, standardCoords.A, standardCoords.B, standardCoords.C,
            standardCoords.H);

        // One hull per configured tier: Approved is the inner hull; BorderLine is added only when a wider outer
        // hull is configured; Rejected is implied as everything outside both.
        var hullPoints = BuildHull(deltaType, parameters, standard, standardCoords.L, toleranceLimitConfig.UpperInner);
        var toleranceHulls = new List<ToleranceHullDto>
        {
            new(ToleranceTierEnum.Approved, hullPoints)
        };
        // The BorderLine hull is drawn only when UpperOuter is strictly greater than UpperInner.
        // Equal values would give the same hull twice.
        if (HasBorderLineHull(toleranceLimitConfig))
        {
            // Only the (wider) upper bound defines the outer hull.
            var outerHullPoints = BuildHull(deltaType, parameters, standard, standardCoords.L,
                toleranceLimitConfig.UpperOuter);
            toleranceHulls.Add(new ToleranceHullDto(ToleranceTierEnum.BorderLine, outerHullPoints));
        }

        var standardPoint = new PointDto(-standardCoords.A, -standardCoords.B);
        // BuildBatches receives the same limit configuration that sized the hulls, so the batch
        // tiers and the drawn hulls use the same bounds.
        var batchDtos = BuildBatches(context, illObsv, component, standardCoords, toleranceLimitConfig);

        return new ColorDifferenceComponentPlotDto(
            component,
            new LabCoordinatesDto(standardCoords.L, standardCoords.A, standardCoords.B),
            standardPoint,
            toleranceHulls,
            limitsL,
            batchDtos);
    }

    /// <summary>
    /// Used when the illuminant has no tolerance to draw. Every batch that has this component is
    /// given Approved along with its Lab delta, and no hulls are drawn.
    /// </summary>
    private ColorDifferenceComponentPlotDto BuildPointsOnlyComponentPlot(
        PlotContext context,
        IlluminantObserverEnum illObsv,
        SpecularComponentEnum? component,
        ColorCoordinates standardCoords,
        IReadOnlyList<ToleranceLDto> limitsL)
    {
        var batchDtos = new List<ColorDifferenceBatchDto>();

        // The deconstruction keeps only the batch data. The measurement and component list are not
        // needed here.
        foreach (var (batch, _, _) in context.Batches.Where(b => b.Components.Contains(component)))
        {
            try
            {
                var delta = GetDelta(batch, illObsv, component, standardCoords);
                batchDtos.Add(new ColorDifferenceBatchDto(batch.Id, batch.Label, ToleranceTierEnum.Approved, delta));
            }
            catch (Exception ex)
            {
                logger.LogWarning(ex,
                    "Failed to build color difference batch data. BatchId={BatchId}, IlluminantObserver={IlluminantObserver}, SpecularComponent={SpecularComponent}",
                    batch.Id, illObsv, component);
            }
        }

        return new ColorDifferenceComponentPlotDto(
            component,
            new LabCoordinatesDto(standardCoords.L, standardCoords.A, standardCoords.B),
            new PointDto(-standardCoords.A, -standardCoords.B),
            [],
            limitsL,
            batchDtos);
    }

    /// <summary>
    /// Builds the composite ΔLab child. It draws a box-shaped hull from the ΔL, Δa and Δb bounds
    /// and classifies each batch directly from its three channel deltas, without calling the
    /// attribute calculator.
    /// </summary>
    private ColorDifferenceComponentPlotDto BuildDeltaLabComponentPlot(
        PlotContext context,
        IlluminantObserverEnum illObsv,
        SpecularComponentEnum? component,
        ToleranceIlluminantLimitConfiguration deltaL,
        ToleranceIlluminantLimitConfiguration deltaA,
        ToleranceIlluminantLimitConfiguration deltaB,
        ColorCoordinates standardCoords,
        IReadOnlyList<ToleranceLDto> limitsL)
    {
        // Turns the three channel configurations into one LabParametersDto. A missing lower bound
        // becomes 0, the same default that ClassifyDeltaLabTier applies, so the drawn box and the
        // classification agree.
        ParametersDto TierParameters(
            ToleranceIlluminantLimitConfiguration l,
            ToleranceIlluminantLimitConfiguration a,
            ToleranceIlluminantLimitConfiguration b,
            Func<ToleranceIlluminantLimitConfiguration, double?> lower,
            Func<ToleranceIlluminantLimitConfiguration, double> upper) =>
            new LabParametersDto(lower(l) ?? 0, upper(l), lower(a) ?? 0, upper(a), lower(b) ?? 0, upper(b));

        var standard = new ColorDiffLabChDto(standardCoords.L, standardCoords.A, standardCoords.B, standardCoords.C,
            standardCoords.H);

        // One hull per configured tier: Approved is the inner (smaller) tolerance box; BorderLine is added only when a
        // wider outer box is configured; Rejected is everything outside both.
        var hullPoints = BuildLabHull(
            TierParameters(deltaL, deltaA, deltaB, l => l.LowerInner, l => l.UpperInner), standard, standardCoords.L);
        var toleranceHulls = new List<ToleranceHullDto>
        {
            new(ToleranceTierEnum.Approved, hullPoints)
        };
        // The test uses HasBorderLineLTier on each channel, so a wider lower bound on any one
        // channel is enough to add the outer box.
        if (HasBorderLineLTier(deltaL) || HasBorderLineLTier(deltaA) || HasBorderLineLTier(deltaB))
        {
            var outerHullPoints = BuildLabHull(
                TierParameters(deltaL, deltaA, deltaB, l => l.LowerOuter, l => l.UpperOuter), standard, standardCoords.L);
            toleranceHulls.Add(new ToleranceHullDto(ToleranceTierEnum.BorderLine, outerHullPoints));
        }
        // BuildLabHull repeats the first point at the end. Dropping that last point keeps the
        // centroid from counting the first point twice. An empty or one-point hull leaves nothing
        // to average, so Average throws and AddPlot drops this component.
        var hullCentroidPoints = hullPoints.Take(hullPoints.Count - 1).ToList();
        var centroid = new PointDto(
            hullCentroidPoints.Average(p => p.A),
            hullCentroidPoints.Average(p => p.B));

        var batchDtos = new List<ColorDifferenceBatchDto>();

        // Every batch that has this component is placed from its coordinates. The batch's
        // measurement is not used.
        foreach (var (batch, _, _) in context.Batches.Where(w => w.Components.Contains(component)))
        {
            try
            {
                var delta = GetDelta(batch, illObsv, component, standardCoords);
                // A failure to resolve coordinates for one batch drops only that batch, through
                // the catch below.
                var tier = ClassifyDeltaLabTier(delta, deltaL, deltaA, deltaB);
                batchDtos.Add(new ColorDifferenceBatchDto(batch.Id, batch.Label, tier, delta));
            }
            catch (Exception ex)
            {
                logger.LogWarning(ex,
                    "Failed to build color difference batch data. BatchId={BatchId}, IlluminantObserver={IlluminantObserver}, SpecularComponent={SpecularComponent}",
                    batch.Id, illObsv, component);
            }
        }

        return new ColorDifferenceComponentPlotDto(
            component,
            new LabCoordinatesDto(standardCoords.L, standardCoords.A, standardCoords.B),
            centroid,
            toleranceHulls,
            limitsL,
            batchDtos);
    }

    /// <summary>
    /// Works out the batch-minus-standard Lab difference. Example: batch L 52, standard L 50 gives
    /// ΔL = 2. It throws when no coordinates can be resolved, and each caller catches that for the
    /// batch.
    /// </summary>
    private LabCoordinatesDto GetDelta(
        PlottableBatchData batch,
        IlluminantObserverEnum illObsv,
        SpecularComponentEnum? component,
        ColorCoordinates standardCoords)
    {
        var batchCoords = ResolveCoordinates(batch.PrecomputedCoordinatesOverWhite, batch.SpectraOverWhite, illObsv, component)
                          ?? throw new InvalidOperationException(
                              $"No color coordinates for illuminant/observer '{illObsv}' and specular component '{component}' for batch '{batch.Id}'.");

        return new LabCoordinatesDto(
            batchCoords.L - standardCoords.L,
            batchCoords.A - standardCoords.A,
            batchCoords.B - standardCoords.B);
    }

    // Classify Approved / BorderLine / Rejected off the per-channel delta coordinates the plot already carries.
    private static ToleranceTierEnum ClassifyDeltaLabTier(
        LabCoordinatesDto delta,
        ToleranceIlluminantLimitConfiguration l,
        ToleranceIlluminantLimitConfiguration a,
        ToleranceIlluminantLimitConfiguration b)
    {
        // The bounds are inclusive at both ends. A null lower bound means 0, so a negative delta
        // fails when no lower bound is set. Example: UpperInner 1, LowerInner null, ΔL -0.5 is
        // outside.
        bool Within(double value, ToleranceIlluminantLimitConfiguration limit, bool inner)
        {
            var upper = inner ? limit.UpperInner : limit.UpperOuter;
            var lower = inner ? limit.LowerInner : limit.LowerOuter;

            return value <= upper && value >= (lower ?? 0);
        }

        // All three channels must be inside. Example: inner bounds [-1, 1] on each channel with
        // delta (0.5, -0.2, 0.1) is Approved, but a Δa of 1.2 fails the inner test.
        bool WithinAll(bool inner) => Within(delta.L, l, inner) && Within(delta.A, a, inner) && Within(delta.B, b, inner);

        if (WithinAll(true))
        {
            return ToleranceTierEnum.Approved;
        }

        // The outer test runs even when no BorderLine tier is configured. When the outer bounds
        // equal the inner ones, anything that failed above is Rejected.
        return WithinAll(false) ? ToleranceTierEnum.BorderLine : ToleranceTierEnum.Rejected;
    }

    /// <summary>
    /// Samples a Lab hull with the ΔE size defaulting to 1, because the box size comes from the
    /// parameters, and then closes the ring.
    /// </summary>
    private IReadOnlyList<PointDto> BuildLabHull(
        ParametersDto parameters,
        ColorDiffLabChDto standard,
        double batchL,
        double deltaE = 1d)
    {
        var points = BuildHull(DeltaTypeEnum.Lab, parameters, standard, batchL, deltaE);
        // With fewer than two points there is no ring to close, so the points are returned
        // unchanged.
        if (points.Count < 2)
        {
            return points;
        }

        // The last sample is replaced by the first point, not added to the end. Example: p0…p99
        // becomes p0…p98, p0, so the count stays the same.
        var closedPoints = new List<PointDto>();
        closedPoints.AddRange(points.Take(points.Count - 1));
        closedPoints.Add(points[0]);

        return closedPoints;
    }

    /// <summary>
    /// Samples one tolerance hull in the a/b plane around the standard. The standard's L is passed
    /// as the lightness of the cut.
    /// </summary>
    private IReadOnlyList<PointDto> BuildHull(
        DeltaTypeEnum deltaType,
        ParametersDto parameters,
        ColorDiffLabChDto standard,
        double batchL,
        double deltaE)
    {
        // The third out value is discarded. Only the a and b arrays are used.
        colorDiffWrapperService.GetLimitHullForAAndB(deltaType, parameters, HullSteps, standard, batchL, deltaE, out var a, out var b, out _, true);
        var points = new List<PointDto>();

        // Zip pairs a[i] with b[i] and stops at the shorter array, so arrays of unequal length
        // lose their extra tail.
        points.AddRange(a.Zip(b, (a, b) => new PointDto(a, b)));

        return points;
    }

    /// <summary>
    /// Builds the ΔL limit tiers that are attached to every child plot for this
    /// illuminant/observer. The result is empty when no ΔL-type limit is configured.
    /// </summary>
    private static IReadOnlyList<ToleranceLDto> BuildLimitsL(ToleranceIlluminantLimit illuminantLimit)
    {
        // Only the first configuration that the mapper treats as ΔL is used.
        var deltaLimitConfig = illuminantLimit.LimitConfigurations
            .FirstOrDefault(lc => ColorDifferenceToleranceTypeMapper.IsDeltaL(lc.LimitAttributeType));

        if (deltaLimitConfig is null)
        {
            return [];
        }

        var tiers = new List<ToleranceLDto>
        {
            new(ToleranceTierEnum.Approved, deltaLimitConfig.UpperInner, deltaLimitConfig.LowerInner)
        };

        // BorderLine is added whenever either bound is wider on the outer tier, not only when the
        // upper bound is.
        if (HasBorderLineLTier(deltaLimitConfig))
        {
            tiers.Add(new ToleranceLDto(
                ToleranceTierEnum.BorderLine,
                deltaLimitConfig.UpperOuter,
                deltaLimitConfig.LowerOuter));
        }

        return tiers;
    }

    /// <summary>
    /// Looks at upper bounds only, because the outer hull is sized from UpperOuter alone.
    /// </summary>
    private static bool HasBorderLineHull(ToleranceIlluminantLimitConfiguration configuration) =>
        configuration.UpperOuter > configuration.UpperInner;

    /// <summary>
    /// True when the outer tier is wider on either side. Example: UpperInner = UpperOuter = 1,
    /// LowerInner -1, LowerOuter -2 gives true. An outer lower bound with no inner lower bound also
    /// counts as wider.
    /// </summary>
    private static bool HasBorderLineLTier(ToleranceIlluminantLimitConfiguration configuration) =>
        configuration.UpperOuter > configuration.UpperInner ||
        (configuration.LowerOuter is not null && configuration.LowerInner is not null &&
         configuration.LowerOuter.Value < configuration.LowerInner.Value) ||
        (configuration.LowerOuter is not null && configuration.LowerInner is null);

    /// <summary>
    /// Classifies each batch for a single-channel or ΔE plot. It uses the attribute calculator on
    /// spectra when the standard has them, and otherwise compares coordinate differences against
    /// the limits.
    /// </summary>
    private IReadOnlyList<ColorDifferenceBatchDto> BuildBatches(
        PlotContext context,
        IlluminantObserverEnum illObsv,
        SpecularComponentEnum? component,
        ColorCoordinates standardCoords,
        ToleranceIlluminantLimitConfiguration deltaEEntry)
    {
        var standard = context.Standard;
        // Only batches that have this component are evaluated. The others are left out of this
        // child.
        var batchesToEvaluate = context.Batches.Where(b => b.Components.Contains(component)).ToList();

        if (batchesToEvaluate.Count == 0)
        {
            return [];
        }

        var hasSpectrum = HasSpectrum(standard);
        // A standard that has spectra but whose measurement failed makes this throw. AddPlot then
        // drops the whole component.
        var standardMeasurement = hasSpectrum
            ? context.StandardMeasurement ??
              throw new InvalidOperationException(
                  $"Standard measurement for '{standard.Id}' could not be built for color difference evaluation.")
            : null;
        // A tolerance without an evaluable attribute type throws here, before any batch is looked
        // at.
        var attribType = AttributeMapper.GetAttributeDetails(deltaEEntry.LimitAttributeType).AttribType ??
                         throw new InvalidOperationException(
                             $"ΔE-family tolerance '{deltaEEntry.LimitAttributeType}' has no evaluable attribute type.");

        // Three bands are built from 0, UpperInner, UpperOuter and double.MaxValue and indexed 0
        // to 2. These indexes are the values the tier switch below maps to Approved, BorderLine
        // and Rejected.
        var tolerances = LimitToleranceDto.Create(0, new[]
        {
            ToleranceValueDto.Create(0d, 0, deltaEEntry.UpperInner),
            ToleranceValueDto.Create(deltaEEntry.UpperInner, 1, deltaEEntry.UpperOuter),
            ToleranceValueDto.Create(deltaEEntry.UpperOuter, 2, double.MaxValue)
        });

        var batchDtos = new List<ColorDifferenceBatchDto>();

        foreach (var (batch, batchMeasurement, _) in batchesToEvaluate)
        {
            // When the standard has spectra, a batch whose measurement failed is skipped without a
            // new warning, because its build failure was already logged.
            if (hasSpectrum && batchMeasurement is null)
            {
                continue;
            }

            try
            {
                var delta = GetDelta(batch, illObsv, component, standardCoords);

                // A null standard measurement here can only mean the standard has no spectra. The
                // non-null path is reached only when both measurements exist.
                if (standardMeasurement is null)
                {
                    // No spectra: classify from the LabCh coordinates against the configured limit.
                    batchDtos.Add(new ColorDifferenceBatchDto(
                        batch.Id,
                        batch.Label,
                        ClassifyTierFromLabCh(batch, illObsv, component, standardCoords, deltaEEntry, attribType),
                        delta));
                    continue;
                }

                // Tolerance tier comes from evaluating the attribute of the batch against the standard with the
                // configured inner/outer limits of this illuminant/observer.
                var attributeEvaluationSettings = new AttributeEvaluationSettingsDto
                {
                    IlluminantObserver1 = (Selratia.Compute.Abstractions.Enums.IlluminantObserver)illObsv,
                    IlluminantObserver2 = (Selratia.Compute.Abstractions.Enums.IlluminantObserver)illObsv,
                    EvaluationKind =
                        MeasurementDtoBuilder.GetEvaluationKind(component, batch.SpectraOverWhite, standard.Measurement.ReflectanceSpectrumOverWhite)
                };
                // Both illuminant/observer slots are set to the plot's illuminant/observer,
                // converted by a numeric enum cast. The evaluation kind depends on the component
                // and on the spectra of both the batch and the standard.
                var evaluationRequest = AttributeEvaluationRequestDto.CreateSimpleWithTarget(attribType, attributeEvaluationSettings, standardMeasurement, tolerances);

                // Single() expects exactly one attribute result for the one request. A missing
                // tier index throws for this batch only.
                var tierIndex = attributeCalculator
                    .Evaluate(batchMeasurement, [evaluationRequest]).Attributes.Single().EvaluationIndex
                        ?? throw new InvalidOperationException(
                            $"No tolerance-tier evaluation for batch '{batch.Id}'.");

                // An index outside 0–2 throws, and the catch drops the batch.
                var tier = tierIndex switch
                {
                    0 => ToleranceTierEnum.Approved,
                    1 => ToleranceTierEnum.BorderLine,
                    2 => ToleranceTierEnum.Rejected,
                    _ => throw new InvalidOperationException(
                        $"Unexpected tolerance-tier index '{tierIndex}' for batch '{batch.Id}'.")
                };

                batchDtos.Add(new ColorDifferenceBatchDto(
                    batch.Id,
                    batch.Label,
                    tier,
                    delta));
            }
            catch (Exception ex)
            {
                logger.LogWarning(ex,
                    "Failed to build color difference batch data. BatchId={BatchId}, StandardId={StandardId}, IlluminantObserver={IlluminantObserver}, SpecularComponent={SpecularComponent}",
                    batch.Id, standard.Id, illObsv, component);
            }
        }

        return batchDtos;
    }

    // Tolerance tier straight from the configured limit: a LabCh difference against the standard within
    // UpperInner is Approved, within UpperOuter is BorderLine, anything further is Rejected.
    private ToleranceTierEnum ClassifyTierFromLabCh(
        PlottableBatchData batch,
        IlluminantObserverEnum illObsv,
        SpecularComponentEnum? component,
        ColorCoordinates standardCoords,
        ToleranceIlluminantLimitConfiguration limit,
        AttributeTypeCore attribType)
    {
        // The batch coordinates are resolved again here, the same way GetDelta does.
        var batchCoords = ResolveCoordinates(batch.PrecomputedCoordinatesOverWhite, batch.SpectraOverWhite, illObsv, component)
                          ?? throw new InvalidOperationException(
                              $"No color coordinates for illuminant/observer '{illObsv}' and specular component '{component}' for batch '{batch.Id}'.");

        // A null result means this attribute has no coordinate-only formula. That throws and drops
        // the batch.
        var labChDifference = labChDifferenceCalculator.TryCalculate(attribType.AttributeOid, standardCoords, batchCoords);

        if (labChDifference is null)
        {
            throw new InvalidOperationException(
                $"Tolerance attribute '{attribType.AttributeOid}' cannot be evaluated from LabCh coordinates.");
        }

        var delta = labChDifference.Value;
        // NaN and infinity are rejected, because they would compare false against both limits and
        // fall through to Rejected.
        if (!double.IsFinite(delta))
        {
            throw new InvalidOperationException(
                $"LabCh difference for batch '{batch.Id}' is not a finite number.");
        }

        // Both limits are inclusive. Example: with UpperInner 1.0 and UpperOuter 2.0, a difference
        // of 1.0 is Approved, 1.7 is BorderLine and 2.3 is Rejected.
        if (delta <= limit.UpperInner)
        {
            return ToleranceTierEnum.Approved;
        }

        return delta <= limit.UpperOuter ? ToleranceTierEnum.BorderLine : ToleranceTierEnum.Rejected;
    }

    /// <summary>
    /// Means at least one over-white spectrum. This check selects between the spectral and
    /// coordinate-only paths throughout the class.
    /// </summary>
    private static bool HasSpectrum(TargetColor standard) =>
        standard.Measurement.ReflectanceSpectrumOverWhite.Count > 0;

    /// <summary>
    /// Stores a batch together with its measurement, which is null when the build failed, and the
    /// components taken from its own spectra. The component list is what filters each child plot.
    /// </summary>
    private sealed record PlottedBatch(
        PlottableBatchData Data,
        MeasurementDto? Measurement,
        IReadOnlyList<SpecularComponentEnum?> Components);

    /// <summary>
    /// Shared by every plot of one GeneratePlotData call. StandardMeasurement is null when the
    /// standard has no spectra or when its build failed.
    /// </summary>
    private sealed record PlotContext(
        TargetColor Standard,
        MeasurementDto? StandardMeasurement,
        IReadOnlyList<PlottedBatch> Batches);

    // Hull sampling for an Approved/BorderLine tolerance tier goes through ColorDiffWrapperService.GetLimitHullForAAndB with
    // either the tier's inner or outer bounds (see BuildComponentPlot/BuildDeltaLabComponentPlot), then Zip's that
    // tier's returned a/b coordinate arrays into one list per hull.
}
