/*
 * Converts measurement-condition values from a Torvadex source into two other enum families. One
 * is the common geometry and filter enums; the other is the engine's geometry, illumination,
 * bandpass and aspecular enums. ToMeasurementConditionsDto chains the engine mappings to build a
 * complete conditions DTO. Every unsupported value throws
 * UnsupportedMeasurementConditionException, except in the aspecular mapping, which falls back to
 * Diffuse.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Enumerations;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
using System.Collections.Generic;

namespace Selvera.Evaluation.Application.Mappers;

public static class TorvadexMeasurementConditionMapper
{
    // Geometry and filter to facts enumerations
    public static CommonGeometryEnum ToCommonGeometryEnum(TorvadexGeometryTypeEnum geometry)
    {
        // Undefined is treated as a wildcard rather than rejected. D8SciSce and Transmittance are
        // both accepted here, with Transmittance renamed to Transmission.
        return geometry switch
        {
            TorvadexGeometryTypeEnum.Undefined => CommonGeometryEnum.Wildcard,
            TorvadexGeometryTypeEnum.FortyFiveZero => CommonGeometryEnum.FortyFiveZero,
            TorvadexGeometryTypeEnum.D8Sci => CommonGeometryEnum.D8Sci,
            TorvadexGeometryTypeEnum.D8Sce => CommonGeometryEnum.D8Sce,
            TorvadexGeometryTypeEnum.D8SciSce => CommonGeometryEnum.D8SciSce,
            TorvadexGeometryTypeEnum.Transmittance => CommonGeometryEnum.Transmission,
            _ => throw new UnsupportedMeasurementConditionException($"geometry type '{geometry}'")
        };
    }

    public static CommonFilterEnum ToCommonFilterEnum(TorvadexFilterTypeEnum filter)
    {
        // Undefined and Wildcard both become the common Wildcard, so the two cannot be told apart
        // after mapping. The M2 subvariants keep their own members.
        return filter switch
        {
            TorvadexFilterTypeEnum.Undefined => CommonFilterEnum.Wildcard,
            TorvadexFilterTypeEnum.Wildcard => CommonFilterEnum.Wildcard,
            TorvadexFilterTypeEnum.M0 => CommonFilterEnum.M0,
            TorvadexFilterTypeEnum.M1 => CommonFilterEnum.M1,
            TorvadexFilterTypeEnum.M2 => CommonFilterEnum.M2,
            TorvadexFilterTypeEnum.M2_400 => CommonFilterEnum.M2_400,
            TorvadexFilterTypeEnum.M2_420 => CommonFilterEnum.M2_420,
            TorvadexFilterTypeEnum.M2_460 => CommonFilterEnum.M2_460,
            TorvadexFilterTypeEnum.M3 => CommonFilterEnum.M3,
            _ => throw new UnsupportedMeasurementConditionException($"filter type '{filter}'")
        };
    }

    // Geometry and filter to engine enumerations
    public static MeasGeometryTypeEnum ToMeasGeometryTypeEnum(TorvadexGeometryTypeEnum geometry)
    {
        // This mapping is stricter than the common one. Undefined and D8SciSce have no engine
        // member, so they throw here even though ToCommonGeometryEnum accepts them.
        return geometry switch
        {
            TorvadexGeometryTypeEnum.FortyFiveZero => MeasGeometryTypeEnum.FortyfiveZero,
            TorvadexGeometryTypeEnum.D8Sci => MeasGeometryTypeEnum.D8Sci,
            TorvadexGeometryTypeEnum.D8Sce => MeasGeometryTypeEnum.D8Sce,
            TorvadexGeometryTypeEnum.Transmittance => MeasGeometryTypeEnum.Transmittance,
            _ => throw new UnsupportedMeasurementConditionException($"geometry type '{geometry}'")
        };
    }

    public static MeasIlluminationTypeEnum ToMeasIlluminationTypeEnum(TorvadexFilterTypeEnum filter)
    {
        // The three M2 subvariants collapse to plain M2, so the detail they carry is lost at this
        // step. Undefined and Wildcard throw, because the engine has no wildcard illumination.
        return filter switch
        {
            TorvadexFilterTypeEnum.M0 => MeasIlluminationTypeEnum.M0,
            TorvadexFilterTypeEnum.M1 => MeasIlluminationTypeEnum.M1,
            TorvadexFilterTypeEnum.M2 => MeasIlluminationTypeEnum.M2,
            TorvadexFilterTypeEnum.M2_400 => MeasIlluminationTypeEnum.M2,
            TorvadexFilterTypeEnum.M2_420 => MeasIlluminationTypeEnum.M2,
            TorvadexFilterTypeEnum.M2_460 => MeasIlluminationTypeEnum.M2,
            TorvadexFilterTypeEnum.M3 => MeasIlluminationTypeEnum.M3,
            _ => throw new UnsupportedMeasurementConditionException($"filter type '{filter}'")
        };
    }

    /// <summary>
    /// The cases map one-to-one by name. A value outside the three listed members throws rather
    /// than defaulting to Unknown.
    /// </summary>
    public static BandpassCorrectedState ToBandpassCorrectedState(TorvadexBandpassCorrectedStateEnum bandpass)
    {
        return bandpass switch
        {
            TorvadexBandpassCorrectedStateEnum.Unknown => BandpassCorrectedState.Unknown,
            TorvadexBandpassCorrectedStateEnum.NotCorrected => BandpassCorrectedState.NotCorrected,
            TorvadexBandpassCorrectedStateEnum.Corrected => BandpassCorrectedState.Corrected,
            _ => throw new UnsupportedMeasurementConditionException($"bandpass state '{bandpass}'")
        };
    }

    // Build conditions DTO from facts
    public static MeasurementConditionsDto ToMeasurementConditionsDto(TorvadexFactsConditionDto facts)
    {
        // Geometry is mapped first because the aspecular angle is derived from the engine
        // geometry, not from the raw facts. Any unsupported geometry, filter or bandpass value
        // throws before a DTO is built. For example, FortyFiveZero, M2_420 and Corrected give
        // FortyfiveZero, M2, Corrected and A45.
        var geometry = ToMeasGeometryTypeEnum(facts.GeometryType);
        var illumination = ToMeasIlluminationTypeEnum(facts.FilterType);
        var bandpass = ToBandpassCorrectedState(facts.BandpassCorrected);
        var aspecular = ToAspecularAngleEnum(geometry);

        // The spectrum type and the spectrometer model are fixed at Reflectance and Wildcard
        // whatever the facts say. Only the serial number passes through unchanged, and the
        // processing dictionary starts out empty.
        return new MeasurementConditionsDto(
            SpectrumTypeEnum.Reflectance,
            geometry,
            illumination,
            aspecular,
            SpectrometerModelEnum.Wildcard,
            facts.InstrumentSerialNumber,
            bandpass,
            new Dictionary<SpectrumProcessingTypeEnum, object>());
    }

    /// <summary>
    /// Only FortyfiveZero gives A45. Every other geometry, including values the explicit arms do
    /// not list, falls back to Diffuse instead of throwing.
    /// </summary>
    internal static AspecularAngleEnum ToAspecularAngleEnum(MeasGeometryTypeEnum geometry)
    {
        return geometry switch
        {
            MeasGeometryTypeEnum.FortyfiveZero => AspecularAngleEnum.A45,
            MeasGeometryTypeEnum.D8Sci => AspecularAngleEnum.Diffuse,
            MeasGeometryTypeEnum.D8Sce => AspecularAngleEnum.Diffuse,
            MeasGeometryTypeEnum.Transmittance => AspecularAngleEnum.Diffuse,
            _ => AspecularAngleEnum.Diffuse
        };
    }
}
