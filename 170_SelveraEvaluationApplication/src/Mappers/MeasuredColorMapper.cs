/*
 * Builds measured-color response DTOs from imported color coordinates, spectra and instrument
 * facts. ToResponseDto makes one component and ToSciSceResponseDto makes two. Each component comes
 * from ToComponent, and both methods then hand off to BuildResponse. BuildResponse also translates
 * the instrument's facts conditions into common measurement conditions. Each enum translation maps
 * values it does not list to null rather than throwing, so unknown instrument settings show up as
 * missing conditions.
 */
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;

namespace Selvera.Evaluation.Application.Mappers;

public static class MeasuredColorMapper
{
    public static ColorCoordinatesDto ToCoordinatesDto(ImportedColorCoordinates coords)
        => new(
            coords.L, coords.A, coords.B,
            coords.C, coords.H,
            coords.X, coords.Y, coords.Z,
            coords.IlluminantObserver,
            new ColorRgbDto(coords.RgbR, coords.RgbG, coords.RgbB));

    /// <summary>
    /// Translates instrument-specific enums into the common ones. Note that Transmittance maps to
    /// Transmission. Instrument type and serial number pass through unchanged.
    /// </summary>
    public static MeasurementConditionsDto ToCommonMeasurementConditionsDto(TorvadexFactsConditionDto facts)
    {
        // Any geometry not listed, including undefined numeric values, becomes null rather than
        // raising an exception.
        var geometry = facts.GeometryType switch
        {
            Dtos.Enumerations.TorvadexGeometryTypeEnum.FortyFiveZero => CommonGeometryEnum.FortyFiveZero,
            Dtos.Enumerations.TorvadexGeometryTypeEnum.D8Sci => CommonGeometryEnum.D8Sci,
            Dtos.Enumerations.TorvadexGeometryTypeEnum.D8Sce => CommonGeometryEnum.D8Sce,
            Dtos.Enumerations.TorvadexGeometryTypeEnum.D8SciSce => CommonGeometryEnum.D8SciSce,
            Dtos.Enumerations.TorvadexGeometryTypeEnum.Transmittance => CommonGeometryEnum.Transmission,
            _ => (CommonGeometryEnum?)null
        };

        // Aperture needs no translation and is passed on as received.
        var aperture = facts.Aperture;

        // Only the seven listed filters map; any other filter value yields null.
        var commonFilter = facts.FilterType switch
        {
            Dtos.Enumerations.TorvadexFilterTypeEnum.M0 => CommonFilterEnum.M0,
            Dtos.Enumerations.TorvadexFilterTypeEnum.M1 => CommonFilterEnum.M1,
            Dtos.Enumerations.TorvadexFilterTypeEnum.M2 => CommonFilterEnum.M2,
            Dtos.Enumerations.TorvadexFilterTypeEnum.M2_400 => CommonFilterEnum.M2_400,
            Dtos.Enumerations.TorvadexFilterTypeEnum.M2_420 => CommonFilterEnum.M2_420,
            Dtos.Enumerations.TorvadexFilterTypeEnum.M2_460 => CommonFilterEnum.M2_460,
            Dtos.Enumerations.TorvadexFilterTypeEnum.M3 => CommonFilterEnum.M3,
            _ => (CommonFilterEnum?)null
        };

        // This is a three-state result: true for Corrected, false for NotCorrected, and null for
        // any other state, meaning unknown.
        var isBandpassCorrected = facts.BandpassCorrected switch
        {
            Dtos.Enumerations.TorvadexBandpassCorrectedStateEnum.Corrected => (bool?)true,
            Dtos.Enumerations.TorvadexBandpassCorrectedStateEnum.NotCorrected => (bool?)false,
            _ => (bool?)null
        };

        return new MeasurementConditionsDto(
            facts.InstrumentType,
            facts.InstrumentSerialNumber,
            geometry,
            aperture,
            commonFilter,
            isBandpassCorrected);
    }

    /// <summary>
    /// Produces a single component with a null specular component, meaning the measurement has no
    /// SCI/SCE split.
    /// </summary>
    public static GetMeasuredColorDataResponseDto ToResponseDto(
        IReadOnlyList<ImportedColorCoordinates> coordinates,
        TorvadexFactsConditionDto factsCondition,
        SpectralDataDto spectrum,
        double? gloss60,
        double? surfaceTemperature,
        double? ambientTemperature,
        IReadOnlyList<ToleranceLimitDto>? toleranceLimits,
        MeasurementConditionsDto jobConditions)
        => BuildResponse(
            [ToComponent(null, coordinates, spectrum)],
            factsCondition, gloss60, surfaceTemperature, ambientTemperature, toleranceLimits, jobConditions);

    /// <summary>
    /// Produces two components in a fixed order, SCI first and SCE second, each with its own
    /// coordinates and spectrum.
    /// </summary>
    public static GetMeasuredColorDataResponseDto ToSciSceResponseDto(
        IReadOnlyList<ImportedColorCoordinates> coordinatesSci,
        IReadOnlyList<ImportedColorCoordinates> coordinatesSce,
        TorvadexFactsConditionDto factsCondition,
        SpectralDataDto spectrumSci,
        SpectralDataDto spectrumSce,
        double? gloss60,
        double? surfaceTemperature,
        double? ambientTemperature,
        IReadOnlyList<ToleranceLimitDto>? toleranceLimits,
        MeasurementConditionsDto jobConditions)
        => BuildResponse(
            [
                ToComponent(SpecularComponentEnum.Sci, coordinatesSci, spectrumSci),
                ToComponent(SpecularComponentEnum.Sce, coordinatesSce, spectrumSce)
            ],
            factsCondition, gloss60, surfaceTemperature, ambientTemperature, toleranceLimits, jobConditions);

    private static MeasuredColorComponentDto ToComponent(
        SpecularComponentEnum? component,
        IReadOnlyList<ImportedColorCoordinates> coordinates,
        SpectralDataDto spectrum)
    {
        // First throws InvalidOperationException if coordinates is empty, so callers must pass at
        // least one coordinate set. The component's RGB is taken from that first set; with sets
        // for two illuminants, for example, only the first one's RGB shows.
        var coordinatesList = coordinates.Select(ToCoordinatesDto).ToList();
        var first = coordinatesList.First();
        // The single spectrum is wrapped in a one-element list.
        return new MeasuredColorComponentDto(component, first.Rgb,
            coordinatesList,
            [spectrum]);
    }

    /// <summary>
    /// Id, Name and Notes are left null. StandardConditions are derived from the instrument facts,
    /// while JobConditions are passed through exactly as the caller gives them.
    /// </summary>
    private static GetMeasuredColorDataResponseDto BuildResponse(
        IReadOnlyList<MeasuredColorComponentDto> components,
        TorvadexFactsConditionDto factsCondition,
        double? gloss60,
        double? surfaceTemperature,
        double? ambientTemperature,
        IReadOnlyList<ToleranceLimitDto>? toleranceLimits,
        MeasurementConditionsDto jobConditions)
        => new(new MeasuredColorDetailDto(
            Id: null,
            Name: null,
            Components: components,
            ToleranceLimits: toleranceLimits,
            StandardConditions: ToCommonMeasurementConditionsDto(factsCondition),
            JobConditions: jobConditions,
            Gloss60: gloss60,
            SurfaceTemperature: surfaceTemperature,
            AmbientTemperature: ambientTemperature,
            Notes: null));
}
