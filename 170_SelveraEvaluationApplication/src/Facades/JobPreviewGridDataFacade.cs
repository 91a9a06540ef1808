/*
 * Builds the string rows behind the preview grid for one target or one batch measurement. Each
 * public entry point maps the requested attribute ids and decides whether spectral colour
 * differences are possible. It builds the measurement DTOs once, then emits one dictionary for
 * each pair of illuminant observer and evaluation component. Each row passes through GenerateRow,
 * which fills coordinate, info and index columns one attribute at a time, then fills all
 * colour-difference columns together. Coordinates come from stored values where they match, else
 * from the spectrum, else by converting stored Lab/Ch values. The facade keeps only its injected
 * services, so calls share no mutable state.
 */
using System.Globalization;
using System.Text.Json;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Interfaces;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Common.Helpers;
using Selvera.Evaluation.Domain.Models.BatchAggregate;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.Extensions;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Microsoft.Extensions.Logging;
using DomainColorCoordinates = Selvera.Evaluation.Domain.Models.JobAggregate.ColorCoordinates;

namespace Selvera.Evaluation.Application.Facades;

/// <summary>
/// Assembles the column-per-attribute row dictionaries that back the unified Preview grids on
/// the Job and Batch edit views. Keys are attribute TypeOid strings (lowercase-dashed GUIDs).
///
/// Evaluation and mapping failures are downgraded to a single warning per row/attribute so that
/// one bad measurement cannot suppress the whole grid.
/// </summary>
public class JobPreviewGridDataFacade
{
    /// <summary>
    /// Serves both index columns and spectral colour-difference columns. Each use calls Evaluate
    /// with a measurement DTO and a list of requests, then finds the value in the result by
    /// attribute type.
    /// </summary>
    private readonly IAttributeCalculator _attributeCalculator;
    /// <summary>
    /// Only the pass/fail info column uses this. It receives the target, the tolerance limits for
    /// the row's illuminant observer, the batch measurement and the row's evaluation kind.
    /// </summary>
    private readonly IAttributeEvaluator _attributeEvaluator;
    /// <summary>
    /// ResolveCoordinates uses this for two jobs: computing coordinates from a spectrum, or
    /// converting a stored Lab/Ch set to the requested illuminant observer when no spectrum is
    /// available.
    /// </summary>
    private readonly ICoordinateCalculator _coordinateCalculator;
    /// <summary>
    /// Computes colour-difference columns directly from two coordinate sets when the spectral path
    /// cannot be used. Attributes it does not report as supported stay N/A.
    /// </summary>
    private readonly ILabChDifferenceCalculator _labChDifferenceCalculator;
    private readonly ILogger<JobPreviewGridDataFacade> _logger;

    /// <summary>
    /// Shown in every cell that cannot be filled. This covers caught exceptions, missing
    /// coordinates or DTOs, unmapped attribute types and info attributes matched by no branch.
    /// </summary>
    private static string NaValue => "N/A";
    /// <summary>
    /// Geometry and filter cells show this instead of the enum name when the spectrum carries the
    /// wildcard value.
    /// </summary>
    private static string WildcardValue => "*";
    private static string SpecularIncluded => "SCI"; //SpecularComponentEnum included
    private static string SpecularExcluded => "SCE"; //SpecularComponentEnum excluded

    /// <summary>
    /// Formats a nullable measurement value; absent or non-finite values (degenerate calculations)
    /// render as N/A rather than NaN/Infinity.
    /// </summary>
    private static string FormatMeasuredValue(double? value) =>
        value is not { } v || !double.IsFinite(v)
            ? NaValue
            : v.ToString("F1", CultureInfo.InvariantCulture);


    public JobPreviewGridDataFacade(IAttributeCalculator attributeCalculator
                                  , IAttributeEvaluator attributeEvaluator
                                  , ICoordinateCalculator coordinateCalculator 
                                  , ILabChDifferenceCalculator labChDifferenceCalculator
                                  , ILogger<JobPreviewGridDataFacade> logger)
    {
        _attributeCalculator = attributeCalculator;
        _attributeEvaluator = attributeEvaluator;
        _coordinateCalculator = coordinateCalculator;
        _labChDifferenceCalculator = labChDifferenceCalculator;
        _logger = logger;
    }

    /// <summary>
    /// Keeps the caller's attribute order. Everything outside the colour-difference group is
    /// evaluated one by one inside GenerateRow's per-attribute try block.
    /// </summary>
    private IEnumerable<AttributeMapper.AttributeDetails> NonColorDifferenceAttributes(
        IReadOnlyList<AttributeMapper.AttributeDetails> attributeDetails)
        => attributeDetails.Where(a => a.AttribGroupType != AttributeGroupTypeEnum.ColorDifference);

    /// <summary>
    /// Colour-difference attributes are split off so that a row can evaluate them in one calculator
    /// call against the target DTO.
    /// </summary>
    private IEnumerable<AttributeMapper.AttributeDetails> ColorDifferenceAttributes(
        IReadOnlyList<AttributeMapper.AttributeDetails> attributeDetails)
        => attributeDetails.Where(a => a.AttribGroupType == AttributeGroupTypeEnum.ColorDifference);

    /// <summary>
    /// Builds one dictionary per (illuminant observer × SCI/SCE spectrum) combination for a job target.
    /// Colour-difference attributes compare the target with itself; without a spectrum they fall
    /// back to Lab/Ch differences.
    /// </summary>
    public IReadOnlyList<IReadOnlyDictionary<string, string>> GenerateTargetGridData(
        TargetColor target,
        IReadOnlyList<IlluminantObserverEnum> illuminantObservers,
        IReadOnlyList<Guid> displayAttributes)
    {
        // An empty illuminant list or an empty attribute list yields no rows at all, rather than
        // rows without columns.
        if (illuminantObservers.Count == 0 || displayAttributes.Count == 0)
            return Array.Empty<IReadOnlyDictionary<string, string>>();

        // Mapped once per call and reused for every row the loops below produce.
        var attributeDetails = displayAttributes.Select(AttributeMapper.GetAttributeDetails).ToList();
        // A spectrum counts as present only when the over-white list is non-empty. Without one,
        // the target's rows use the Lab/Ch path and no DTO is built.
        var canComputeColorDifference = HasSpectrum(target.Measurement.ReflectanceSpectrumOverWhite);

        // A failed build returns null rather than throwing. Every spectral colour-difference cell
        // on this target's rows then becomes N/A, while the Lab/Ch path stays off.
        var targetMeasurementDto = canComputeColorDifference
            ? TryBuildColorDifferenceMeasurement(target.Measurement.ReflectanceSpectrumOverWhite,
                target.Measurement.ReflectanceSpectrumOverBlack,
                target.Measurement.SerialNumber,
                target.Measurement.Gloss, target.Id)
            : null;

        // One row is produced per illuminant observer per component, in observer-major order. For
        // example, two illuminant observers and two returned components give four rows: the first
        // observer with each component, then the second.
        var evaluationComponents = MeasurementDtoBuilder.GetEvaluationComponents(
            target.Measurement.ReflectanceSpectrumOverWhite);

        var rows = new List<IReadOnlyDictionary<string, string>>();
        foreach (var illObsv in illuminantObservers)
        {
            foreach (var component in evaluationComponents)
            {
                // The flag is passed inverted, so the Lab/Ch path is taken exactly when the target
                // has no over-white spectrum.
                rows.Add(GenerateTargetRow(target, targetMeasurementDto, !canComputeColorDifference,
                    illObsv, component, attributeDetails));
            }
        }

        return rows;
    }

    /// <summary>
    /// Builds one dictionary per (illuminant observer × SCI/SCE spectrum) combination for a batch measurement.
    /// </summary>
    public IReadOnlyList<IReadOnlyDictionary<string, string>> GenerateBatchGridData(
        Guid batchId,
        DateTime batchCreationDate,
        TargetColor target,
        BatchMeasurement batchMeasurement,
        string batchLabel,
        int ordinal,
        IReadOnlyList<IlluminantObserverEnum> illuminantObservers,
        IReadOnlyList<ToleranceIlluminantLimit> tolerances,
        IReadOnlyList<Guid> displayAttributes)
    {
        // Same early exit as for targets: with no observers or no attributes, the batch
        // contributes no rows.
        if (illuminantObservers.Count == 0 || displayAttributes.Count == 0)
            return Array.Empty<IReadOnlyDictionary<string, string>>();

        var attributeDetails = displayAttributes.Select(AttributeMapper.GetAttributeDetails).ToList();
        var targetHasSpectrum = HasSpectrum(target.Measurement.ReflectanceSpectrumOverWhite);
        var batchHasSpectrum = HasSpectrum(batchMeasurement.ReflectanceSpectrumOverWhite);
        // Spectral comparison needs spectra on both sides. If either the target or the batch
        // measurement lacks one, every row of this batch falls back to Lab/Ch differences.
        var useLabChDifference = !targetHasSpectrum || !batchHasSpectrum;

        // The target DTO is built once per call and shared by all rows. target.Id serves only for
        // the warning logged if the build fails.
        var targetMeasurementDto = !useLabChDifference
            ? TryBuildColorDifferenceMeasurement(target.Measurement.ReflectanceSpectrumOverWhite,
                target.Measurement.ReflectanceSpectrumOverBlack,
                target.Measurement.SerialNumber,
                target.Measurement.Gloss, target.Id)
            : null;

        // The batch DTO is logged under batchId, because this method receives no separate id for
        // the measurement.
        var batchMeasurementDto = !useLabChDifference
            ? TryBuildColorDifferenceMeasurement(batchMeasurement.ReflectanceSpectrumOverWhite,
                batchMeasurement.ReflectanceSpectrumOverBlack,
                batchMeasurement.SerialNumber,
                batchMeasurement.Gloss, batchId)
            : null;

        // Components come from the batch measurement's spectra here, not the target's, so the
        // batch decides how many rows each observer gets.
        var evaluationComponents = MeasurementDtoBuilder.GetEvaluationComponents(
            batchMeasurement.ReflectanceSpectrumOverWhite);

        var rows = new List<IReadOnlyDictionary<string, string>>();
        foreach (var illObsv in illuminantObservers)
        {
            foreach (var component in evaluationComponents)
            {
                // ordinal becomes the row's measurement index, and batchLabel becomes its sample
                // name.
                rows.Add(GenerateBatchRow(batchId, target, batchMeasurement, targetMeasurementDto, batchMeasurementDto,
                    useLabChDifference, batchCreationDate, batchLabel, ordinal,
                    illObsv, component, tolerances, attributeDetails));
            }
        }

        return rows;
    }

    private Dictionary<string, string> GenerateTargetRow(TargetColor target,
                                                         MeasurementDto? targetMeasurementDto,
                                                         bool useLabChDifference,
                                                         IlluminantObserverEnum illObsv,
                                                         SpecularComponentEnum? component,
                                                         IReadOnlyList<AttributeMapper.AttributeDetails> attributeDetails)
    {
        // The spectrum getter is a lambda, so it only runs when no stored coordinate set matches.
        // The row is built with no batch measurement and no tolerances, which makes info columns
        // read the target's own measurement. It also fixes the measurement index at 0 and sets
        // pass/fail to N/A.
        var coords = ResolveCoordinates(() => target.Measurement.GetSpectrumOverWhite(component),
                                        target.Measurement.GetColorCoordinatesOverWhite(),
                                        illObsv, target.Id, component);

        // A target row is its own reference, so target and batch coordinates coincide.
        return GenerateRow(coords, coords, target, null, targetMeasurementDto, targetMeasurementDto, useLabChDifference,
                           target.ColorName, measurementIndex: 0, date: target.CreationDate,
                           entityIdForLogging: target.Id, illObsv,
                           component: component,
                           tolerances: Array.Empty<ToleranceIlluminantLimit>(),
                           attributeDetails: attributeDetails);
    }

    private Dictionary<string, string> GenerateBatchRow(Guid batchId,
                                                        TargetColor target,
                                                        BatchMeasurement batchMeasurement,
                                                        MeasurementDto? targetMeasurementDto,
                                                        MeasurementDto? batchMeasurementDto,
                                                        bool useLabChDifference,
                                                        DateTime batchCreationDate,
                                                        string batchLabel,
                                                        int ordinal,
                                                        IlluminantObserverEnum illObsv,
                                                        SpecularComponentEnum? component,
                                                        IReadOnlyList<ToleranceIlluminantLimit> tolerances,
                                                        IReadOnlyList<AttributeMapper.AttributeDetails> attributeDetails)
    {
        // These are the batch coordinates. They feed coordinate and preview columns, and they are
        // the batch side of any Lab/Ch difference.
        var coords = ResolveCoordinates(() => batchMeasurement.GetSpectrumOverWhite(component),
                                        batchMeasurement.GetColorCoordinatesOverWhite(),
                                        illObsv, batchId, component);
        // Target coordinates are resolved only for the Lab/Ch path. On the spectral path the two
        // DTOs carry the comparison, so null is passed.
        var targetCoordsForDifference = useLabChDifference
            ? ResolveTargetCoordinates(target, illObsv, component)
            : null;

        // coords holds the batch's coordinates and targetCoordsForDifference the target's.
        // AddColorDifferenceValues later receives them in target-then-batch order.
        return GenerateRow(coords, targetCoordsForDifference, target, batchMeasurement, targetMeasurementDto,
                           batchMeasurementDto, useLabChDifference, batchLabel, ordinal, batchCreationDate, batchId, illObsv,
                           component,
                           tolerances,
                           attributeDetails);
    }

    private Dictionary<string, string> GenerateRow(DomainColorCoordinates? coords,
                                                   DomainColorCoordinates? targetCoordsForDifference,
                                                   TargetColor target,
                                                   BatchMeasurement? batchMeasurement,
                                                   MeasurementDto? targetMeasurementDto,
                                                   MeasurementDto? batchMeasurementDto,
                                                   bool useLabChDifference,
                                                   string label,
                                                   int measurementIndex,
                                                   DateTime date,
                                                   Guid entityIdForLogging,
                                                   IlluminantObserverEnum illObsv,
                                                   SpecularComponentEnum? component,
                                                   IReadOnlyList<ToleranceIlluminantLimit> tolerances,
                                                   IReadOnlyList<AttributeMapper.AttributeDetails> attributeDetails)
    {
        // Columns are set through the indexer, so a duplicated attribute id in the display list
        // produces one column holding the last value written.
        var columnValues = new Dictionary<string, string>();
        // The batch spectrum is used when there is one, otherwise the target's. The result is
        // computed once per row and shared by the index, colour-difference and pass/fail
        // evaluations.
        var evaluationKind = MeasurementDtoBuilder.GetEvaluationKind(
            component,
            (batchMeasurement?.ReflectanceSpectrumOverWhite ?? target.Measurement.ReflectanceSpectrumOverWhite),
            target.Measurement.ReflectanceSpectrumOverWhite);
        // Both illuminant-observer slots receive the same value, because the preview compares
        // target and batch under one illuminant observer.
        var attributeEvaluationSettingsDto = new AttributeEvaluationSettingsDto
        {
            IlluminantObserver1 = (IlluminantObserver)illObsv,
            IlluminantObserver2 = (IlluminantObserver)illObsv,
            EvaluationKind = evaluationKind
        };

        // Each attribute has its own try block, so one throwing attribute blanks only its own cell
        // and the loop continues.
        foreach (var attribute in NonColorDifferenceAttributes(attributeDetails))
        {
            try
            {
                // An unsupported group throws into the catch below, so it also ends as an N/A cell
                // with a logged warning rather than failing the row.
                columnValues[attribute.TypeOid.ToString()] = attribute.AttribGroupType switch
                {
                    AttributeGroupTypeEnum.ColorCoordinate => GetColorCoordinateValue(attribute, coords),
                    AttributeGroupTypeEnum.Info => GetInfoValue(
                        new RowContext(target, batchMeasurement, illObsv, component, evaluationKind),
                        attribute, coords, tolerances, label, measurementIndex, date),
                    AttributeGroupTypeEnum.Index => GetIndexValue(attribute,
                        batchMeasurementDto, attributeEvaluationSettingsDto, useLabChDifference),

                    _ => throw new InvalidOperationException(
                        $"Attribute group '{attribute.AttribGroupType}' is not supported in the preview grid.")
                };

            }
            catch (Exception ex)
            {
                // The attribute and entity ids are logged so the failing cell can be traced back
                // to a specific target or batch.
                _logger.LogWarning(ex,
                    "Failed to compute preview grid attribute value. AttributeTypeOid={AttributeTypeOid}, EntityId={EntityId}",
                    attribute.TypeOid, entityIdForLogging);
                columnValues[attribute.TypeOid.ToString()] = NaValue;
            }
        }

        var colorDiffAttribs = ColorDifferenceAttributes(attributeDetails).ToList();
        // Colour-difference columns are written after all other columns. They are skipped entirely
        // when none were requested.
        if (colorDiffAttribs.Count > 0)
        {
            // On target rows both coordinate arguments are the same object, and both DTO arguments
            // are the same DTO.
            AddColorDifferenceValues(entityIdForLogging, targetMeasurementDto, batchMeasurementDto, useLabChDifference,
                targetCoordsForDifference, coords,
                attributeEvaluationSettingsDto, colorDiffAttribs,
                columnValues);
        }

        return columnValues;
    }

    private string GetIndexValue(AttributeMapper.AttributeDetails attribute,
                                 MeasurementDto? batchMeasurementDto,
                                 AttributeEvaluationSettingsDto attributeEvaluationSettingsDto,
                                 bool useLabChDifference)
    {
        // Index values need a spectral DTO. When the attribute has no calculator type, the row is
        // on the Lab/Ch path, or the DTO failed to build, the cell is N/A and the calculator is
        // not called.
        if (attribute.AttribType is null || useLabChDifference || batchMeasurementDto is null)
            return NaValue;

        // A plain request with no target measurement, because index attributes describe the batch
        // side alone.
        var request = AttributeEvaluationRequestDto.CreateSimple(attribute.AttribType,
            attributeEvaluationSettingsDto, null);
        // Each index attribute costs one calculator call per row.
        var evaluationResult = _attributeCalculator.Evaluate(batchMeasurementDto, new[] { request });
        // A result that is missing or is not a double attribute gives null here, which becomes N/A
        // below.
        var indexAttribute = evaluationResult.Attributes
            .FirstOrDefault(a => a.Type == attribute.AttribType) as IAttributeDouble;

        // Written at full precision in invariant culture. Measured info values, by contrast, are
        // rounded to one decimal.
        return indexAttribute?.ValueAsDouble is { } value && double.IsFinite(value)
            ? value.ToString(CultureInfo.InvariantCulture)
            : NaValue;
    }

    /// <summary>
    /// Any exception during the build is logged and turned into null. Callers then treat a failed
    /// build like absent data.
    /// </summary>
    private MeasurementDto? TryBuildColorDifferenceMeasurement(IReadOnlyList<Spectrum> overWhite,
                                                               IReadOnlyList<Spectrum> overBlack,
                                                               string serialNumber,
                                                               double? gloss,
                                                               Guid entityIdForLogging)
    {
        try
        {
            return MeasurementDtoBuilder.Build(overWhite, overBlack, serialNumber, gloss);
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex,
                "Failed to build measurement for color difference evaluation. EntityId={EntityId}",
                entityIdForLogging);
            return null;
        }
    }

    private void AddColorDifferenceValues(Guid entityIdForLogging,
                                          MeasurementDto? targetMeasurementDto,
                                          MeasurementDto? batchMeasurementDto,
                                          bool useLabChDifference,
                                          DomainColorCoordinates? targetCoords,
                                          DomainColorCoordinates? batchCoords,
                                          AttributeEvaluationSettingsDto attributeEvaluationSettingsDto,
                                          IReadOnlyList<AttributeMapper.AttributeDetails> colorDiffAttribs,
                                          Dictionary<string, string> columnValues)
    {
        // Attributes with no calculator type get N/A immediately and are left out of both
        // evaluation paths.
        var evaluable = new List<AttributeMapper.AttributeDetails>();
        foreach (var attribute in colorDiffAttribs)
        {
            if (attribute.AttribType is null)
            {
                columnValues[attribute.TypeOid.ToString()] = NaValue;
                continue;
            }
            evaluable.Add(attribute);
        }

        // Every requested colour-difference attribute was unmapped, so their cells are already
        // N/A.
        if (evaluable.Count == 0)
            return;

        // The Lab/Ch path ignores the DTOs entirely and works from the two coordinate sets.
        if (useLabChDifference)
        {
            AddLabChColorDifferenceValues(entityIdForLogging, targetCoords, batchCoords, evaluable, columnValues);
            return;
        }

        // The row is on the spectral path, but one DTO failed to build. Every evaluable cell
        // becomes N/A without calling the calculator.
        if (batchMeasurementDto is null || targetMeasurementDto is null)
        {
            foreach (var attribute in evaluable)
                columnValues[attribute.TypeOid.ToString()] = NaValue;

            return;
        }

        try
        {
            // One request per attribute, each comparing against the target DTO. All are sent in a
            // single call.
            var requests = evaluable
                .Select(attribute => AttributeEvaluationRequestDto.CreateSimpleWithTarget(attribute.AttribType!,
                    attributeEvaluationSettingsDto, targetMeasurementDto, null))
                .ToList();

            var result = _attributeCalculator.Evaluate(batchMeasurementDto, requests);

            foreach (var attribute in evaluable)
            {
                // Values are matched back by attribute type. A missing or non-double result leaves
                // N/A.
                var value = (result.Attributes.FirstOrDefault(a => a.Type == attribute.AttribType) as IAttributeDouble)
                            ?.ValueAsDouble;
                columnValues[attribute.TypeOid.ToString()] = value?.ToString() ?? NaValue;
            }
        }
        catch (Exception ex)
        {
            // If the combined call throws, each attribute is retried alone. One bad attribute then
            // blanks only its own cell, at the cost of one calculator call per attribute.
            _logger.LogWarning(ex,
                "Batch color difference evaluation failed; falling back to per-attribute retry. EntityId={EntityId}",
                entityIdForLogging);

            foreach (var attribute in evaluable)
            {
                try
                {
                    // The same request the combined call would have built, now evaluated by
                    // itself.
                    var request = AttributeEvaluationRequestDto.CreateSimpleWithTarget(attribute.AttribType!,
                        attributeEvaluationSettingsDto, targetMeasurementDto, null);

                    var result = _attributeCalculator.Evaluate(batchMeasurementDto, new[] { request });
                    var value = (result.Attributes.FirstOrDefault(a => a.Type == attribute.AttribType) as IAttributeDouble)
                                ?.ValueAsDouble;
                    columnValues[attribute.TypeOid.ToString()] = value?.ToString() ?? NaValue;
                }
                catch (Exception innerEx)
                {
                    // The warning names the attribute, since only this cell falls back to N/A.
                    _logger.LogWarning(innerEx,
                        "Failed to evaluate color difference attribute. AttributeTypeOid={AttributeTypeOid}, EntityId={EntityId}",
                        attribute.TypeOid, entityIdForLogging);
                    columnValues[attribute.TypeOid.ToString()] = NaValue;
                }
            }
        }
    }

    private void AddLabChColorDifferenceValues(Guid entityIdForLogging,
                                               DomainColorCoordinates? targetCoords,
                                               DomainColorCoordinates? batchCoords,
                                               IReadOnlyList<AttributeMapper.AttributeDetails> evaluable,
                                               Dictionary<string, string> columnValues)
    {
        // Each cell is first set to N/A. Every skip or caught failure below then leaves N/A
        // without a further write.
        foreach (var attribute in evaluable)
        {
            columnValues[attribute.TypeOid.ToString()] = NaValue;

            // Missing coordinates on either side mean there is nothing to compare.
            if (targetCoords is null || batchCoords is null)
                continue;

            // Attributes the calculator does not support stay N/A without a log entry.
            if (!_labChDifferenceCalculator.IsSupported(attribute.TypeOid))
                continue;

            try
            {
                // A null or non-finite result keeps the preset N/A. Only a finite value replaces
                // it.
                if (_labChDifferenceCalculator.TryCalculate(attribute.TypeOid, targetCoords, batchCoords) is { } value
                    && double.IsFinite(value))
                {
                    columnValues[attribute.TypeOid.ToString()] = value.ToString();
                }
            }
            catch (Exception ex)
            {
                // Only a warning is needed here, because the cell already holds N/A.
                _logger.LogWarning(ex,
                    "Failed to compute LabCh color difference attribute. AttributeTypeOid={AttributeTypeOid}, EntityId={EntityId}",
                    attribute.TypeOid, entityIdForLogging);
            }
        }
    }

    /// <summary>
    /// Only the over-white list is checked; the over-black list does not affect the choice of path.
    /// </summary>
    private static bool HasSpectrum(IReadOnlyList<Spectrum> overWhite) => overWhite.Count > 0;

    /// <summary>
    /// Resolves the target side the same way a target row does. It runs again for every batch row
    /// instead of being cached.
    /// </summary>
    private DomainColorCoordinates? ResolveTargetCoordinates(TargetColor target, IlluminantObserverEnum illObsv, SpecularComponentEnum? component) =>
        ResolveCoordinates(() => target.Measurement.GetSpectrumOverWhite(component),
                           target.Measurement.GetColorCoordinatesOverWhite(), illObsv, target.Id, component);

    // Reads a colour coordinate straight off the stored measurement fields.
    private static string GetColorCoordinateValue(AttributeMapper.AttributeDetails attribute, DomainColorCoordinates? coords)
    {
        // Throws rather than returning N/A, so GenerateRow logs a warning with the ids and then
        // writes N/A.
        if (coords is null)
            throw new InvalidOperationException(
                $"No color coordinates could be resolved for attribute '{attribute.TypeOid}'.");

        // Eleven coordinate attributes are matched by TypeOid, and the first match returns. Values
        // are written with parameterless ToString and no rounding.
        if (attribute.TypeOid == AttributeTypeCore.L.AttributeOid) return coords.L.ToString();
        if (attribute.TypeOid == AttributeTypeCore.A.AttributeOid) return coords.A.ToString();
        if (attribute.TypeOid == AttributeTypeCore.B.AttributeOid) return coords.B.ToString();
        if (attribute.TypeOid == AttributeTypeCore.C.AttributeOid) return coords.C.ToString();
        if (attribute.TypeOid == AttributeTypeCore.H.AttributeOid) return coords.H.ToString();
        if (attribute.TypeOid == AttributeTypeCore.X.AttributeOid) return coords.X.ToString();
        if (attribute.TypeOid == AttributeTypeCore.Y.AttributeOid) return coords.Y.ToString();
        if (attribute.TypeOid == AttributeTypeCore.Z.AttributeOid) return coords.Z.ToString();
        if (attribute.TypeOid == AttributeTypeCore.StandardRgbValueR.AttributeOid) return coords.RgbR.ToString();
        if (attribute.TypeOid == AttributeTypeCore.StandardRgbValueG.AttributeOid) return coords.RgbG.ToString();
        if (attribute.TypeOid == AttributeTypeCore.StandardRgbValueB.AttributeOid) return coords.RgbB.ToString();

        // Any other coordinate attribute throws, which GenerateRow turns into an N/A cell.
        throw new InvalidOperationException(
            $"Color coordinate '{attribute.TypeOid}' has no backing field on the stored measurement.");
    }

    /// <summary>
    /// Batch rows read the batch measurement's spectrum for the row's component, and target rows
    /// read the target's.
    /// </summary>
    private static Spectrum GetDisplaySpectrum(RowContext row)
        => row.BatchMeasurement is null
            ? row.Target.Measurement.GetSpectrumOverWhite(row.Component)
            : row.BatchMeasurement.GetSpectrumOverWhite(row.Component);

    private static string GetIlluminantObserverLabel(RowContext row)
    {
        // For example, a display name followed by " (SCI)" for the included component. A null
        // component leaves the plain display name.
        var label = ((IlluminantObserver)row.IllObsv).DisplayName;
        return row.Component switch
        {
            SpecularComponentEnum.Sci => label + " (" + SpecularIncluded + ")",
            SpecularComponentEnum.Sce => label + " (" + SpecularExcluded + ")",
            _ => label
        };
    }

    // Measurement-specific values (sample name, instrument, temperatures, gloss, ...) come from the
    // batch measurement, or from the target's measurement on target rows.
    private string GetInfoValue(RowContext row,
                                AttributeMapper.AttributeDetails attribute,
                                DomainColorCoordinates? coords,
                                IReadOnlyList<ToleranceIlluminantLimit> tolerances,
                                string measurementName,
                                int measurementIndex,
                                DateTime measurementDate)
    {
        var target = row.Target;
        var batchMeasurement = row.BatchMeasurement;

        // A chain of TypeOid comparisons where the first match returns. An info attribute that
        // matches none of them falls through to N/A at the end.
        if (attribute.TypeOid == AttributeTypeCore.IlluminantObserverDisplayString.AttributeOid)
            return GetIlluminantObserverLabel(row);

        if (attribute.TypeOid == AttributeTypeCore.SampleName.AttributeOid)
            return measurementName;

        // Only null becomes N/A here. The serial number below, by contrast, also treats empty and
        // whitespace as N/A.
        if (attribute.TypeOid == AttributeTypeCore.Instrument.AttributeOid)
            return (batchMeasurement is not null ? batchMeasurement.InstrumentType : target.Measurement.InstrumentType) ?? NaValue;

        if (attribute.TypeOid == AttributeTypeCore.InstrumentSerialNumber.AttributeOid)
        {
            var serialNumber = batchMeasurement is not null ? batchMeasurement.SerialNumber : target.Measurement.SerialNumber;
            return string.IsNullOrWhiteSpace(serialNumber) ? NaValue : serialNumber;
        }

        // Geometry, filter and specular component come from the display spectrum. Any exception
        // from reading it is caught by GenerateRow and shown as N/A.
        if (attribute.TypeOid == AttributeTypeCore.Geometry.AttributeOid)
        {
            var geometry = GetDisplaySpectrum(row).Geometry;
            return geometry != GeometryTypeEnum.Wildcard ? geometry.ToString() : WildcardValue;
        }

        if (attribute.TypeOid == AttributeTypeCore.Filter.AttributeOid)
        {
            var filter = GetDisplaySpectrum(row).Filter;
            return filter != MeasuringModeEnum.Wildcard ? filter.ToString() : WildcardValue;
        }

        // This is the spectrum's own specular component, not the row's. Any value other than SCI
        // or SCE shows N/A.
        if (attribute.TypeOid == AttributeTypeCore.SpecularComponent.AttributeOid)
        {
            return GetDisplaySpectrum(row).SpecularComponent switch
            {
                SpecularComponentEnum.Sci => SpecularIncluded,
                SpecularComponentEnum.Sce => SpecularExcluded,
                _ => NaValue
            };
        }

        // Rounded to one decimal in invariant culture, so 23.456 shows as "23.5". Null, NaN or
        // infinity show N/A.
        if (attribute.TypeOid == AttributeTypeCore.SurfaceTemperature.AttributeOid)
            return FormatMeasuredValue(batchMeasurement is not null ? batchMeasurement.SurfaceTemperature : target.Measurement.SurfaceTemperature);

        if (attribute.TypeOid == AttributeTypeCore.AmbientTemperature.AttributeOid)
            return FormatMeasuredValue(batchMeasurement is not null ? batchMeasurement.AmbientTemperature : target.Measurement.AmbientTemperature);

        if (attribute.TypeOid == AttributeTypeCore.Gloss.AttributeOid)
            return FormatMeasuredValue(batchMeasurement is not null ? batchMeasurement.Gloss : target.Measurement.Gloss);

        // Aperture is returned as stored, or N/A when null.
        if (attribute.TypeOid == AttributeTypeCore.Aperture.AttributeOid)
            return GetDisplaySpectrum(row).Aperture is { } aperture ? aperture : NaValue;

        // Always 0 on target rows, and the caller's ordinal on batch rows.
        if (attribute.TypeOid == EvaluationAttributeTypeEnum.MeasurementIndex.AttributeOid)
            return measurementIndex.ToString();

        // The Z is written as a literal character, and the DateTime is formatted as given, without
        // checking or converting its Kind.
        if (attribute.TypeOid == EvaluationAttributeTypeEnum.MeasurementDate.AttributeOid)
            return measurementDate.ToString("yyyy-MM-ddTHH:mm:ssZ");

        // Builds a hex colour from this row's sRGB values. Missing coordinates throw, and
        // GenerateRow turns that into N/A with a warning.
        if (attribute.TypeOid == EvaluationAttributeTypeEnum.MeasurementPreview.AttributeOid)
        {
            if (coords is null)
                throw new InvalidOperationException(
                    $"No color coordinates could be resolved for attribute '{attribute.TypeOid}'.");

            return EvaluationHelpers.ToHexColorString(coords.RgbR, coords.RgbG, coords.RgbB);
        }

        if (attribute.TypeOid == EvaluationAttributeTypeEnum.MeasurementPassFail.AttributeOid)
        {
            // Target rows have no batch measurement, so there is nothing to judge.
            if (batchMeasurement is null)
                return NaValue;

            // Only limits whose illuminant observer matches the row are passed. If none match, an
            // empty list is still passed to the evaluator.
            var limitsForIlluminant = tolerances.Where(t => t.IlluminantObserver == row.IllObsv).ToList();
            var evaluation =
                _attributeEvaluator.Evaluate(target, limitsForIlluminant, batchMeasurement, row.EvaluationKind);

            // Status names are camel-cased for the grid, so "BorderLine" becomes "borderLine" and
            // "Passed" becomes "passed". Any other status shows N/A.
            return evaluation.ToPassFailStatus() switch
            {
                PassFailStatusEnum.Passed => JsonNamingPolicy.CamelCase.ConvertName("Passed"),
                PassFailStatusEnum.BorderLine => JsonNamingPolicy.CamelCase.ConvertName("BorderLine"),
                PassFailStatusEnum.Failed => JsonNamingPolicy.CamelCase.ConvertName("Failed"),
                _ => NaValue
            };
        }

        return NaValue;
    }

    /// <summary>
    /// Tries sources in order: a stored coordinate set matching the observer and component; then
    /// coordinates computed from the spectrum; then the first stored set converted to the requested
    /// observer. Failing all three, it returns null.
    /// </summary>
    private DomainColorCoordinates? ResolveCoordinates(Func<Spectrum> getSpectrum,
                                                       IReadOnlyCollection<DomainColorCoordinates> precomputed,
                                                       IlluminantObserverEnum illObsv,
                                                       Guid entityIdForLogging,
                                                       SpecularComponentEnum? component = null)
    {
        try
        {
            var existing = precomputed.FindFor(illObsv, component);
            if (existing is not null)
                return existing;

            Spectrum spectrum;
            try
            {
                // The getter runs only here, after the stored lookup has missed.
                spectrum = getSpectrum();
            }
            catch (NoSpectrumDefinedException)
            {
                // The first stored set is used whatever illuminant observer it belongs to, because
                // it is converted to the requested one below.
                var labCh = precomputed.FirstOrDefault();
                // With no stored coordinates either, the rethrow reaches the outer catch, which
                // returns null without logging.
                if (labCh is null)
                    throw;

                return _coordinateCalculator.LabChToAnotherIlluminantObserver(labCh, illObsv);
            }

            return _coordinateCalculator.ComputeCoordinate(spectrum, illObsv);
        }
        catch (NoSpectrumDefinedException)
        {
            return null;
        }
        catch (Exception ex)
        {
            // The illuminant observer is logged because resolution can fail for one observer while
            // succeeding for others on the same entity.
            _logger.LogWarning(ex,
                "Failed to resolve color coordinates. EntityId={EntityId}, IlluminantObserver={IlluminantObserver}",
                entityIdForLogging, illObsv);
            return null;
        }
    }

    /// <summary>
    /// Per-dictionary evaluation context. <paramref name="EvaluationKind"/> is resolved once per
    /// row (SCI/SCE/None) and shared by every pass/fail evaluation on the row.
    /// </summary>
    private sealed record RowContext(
        TargetColor Target,
        BatchMeasurement? BatchMeasurement,
        IlluminantObserverEnum IllObsv,
        SpecularComponentEnum? Component,
        SpectrumEvaluationKind EvaluationKind);
}
