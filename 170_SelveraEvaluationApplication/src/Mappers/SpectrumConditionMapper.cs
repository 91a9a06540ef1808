/*
 * Converts measurement-condition enums between the Common and Torvadex enum families, the domain
 * GeometryTypeEnum and MeasuringModeEnum, and the compute library's Meas* enums. Conversions into
 * the domain types are lenient: a value with no match becomes Wildcard, or null for the specular
 * component. Conversions from the domain into the Meas* types are strict and throw
 * UnsupportedMeasurementConditionException for values they do not list. ToMeasurementConditionsDto
 * chains the strict conversions for a Spectrum and adds the aspecular angle, so a domain value
 * accepted on the way in can still fail here.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Application.Dtos.Enumerations;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using CommonGeometryEnum = Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations.CommonGeometryEnum;
using CommonFilterEnum = Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations.CommonFilterEnum;
using AspecularAngleEnum = Selratia.Compute.Abstractions.Enums.AspecularAngleEnum;
using SpecularComponentEnum = Selvera.Evaluation.Domain.Models.Enumerations.SpecularComponentEnum;
using TorvadexGeometryTypeEnum = Selvera.Evaluation.Application.Dtos.Enumerations.TorvadexGeometryTypeEnum;
using TorvadexFilterTypeEnum = Selvera.Evaluation.Application.Dtos.Enumerations.TorvadexFilterTypeEnum;

namespace Selvera.Evaluation.Application.Mappers;

public static class SpectrumConditionMapper
{

    /// <summary>
    /// Only D8Sci and D8Sce yield a specular component; null input, D8, D8SciSce and every other
    /// geometry give null.
    /// </summary>
    public static SpecularComponentEnum? ToSpecularComponent(CommonGeometryEnum? geometry) => geometry switch
    {
        CommonGeometryEnum.D8Sci => SpecularComponentEnum.Sci,
        CommonGeometryEnum.D8Sce => SpecularComponentEnum.Sce,
        _ => null
    };

    /// <summary>
    /// The same rule applies to Torvadex geometries: only D8Sci and D8Sce map, and D8SciSce and the
    /// rest give null.
    /// </summary>
    public static SpecularComponentEnum? ToSpecularComponent(TorvadexGeometryTypeEnum geometry) => geometry switch
    {
        TorvadexGeometryTypeEnum.D8Sci => SpecularComponentEnum.Sci,
        TorvadexGeometryTypeEnum.D8Sce => SpecularComponentEnum.Sce,
        _ => null
    };

    /// <summary>
    /// Names map one to one; an undefined numeric enum value falls back to Wildcard instead of
    /// throwing.
    /// </summary>
    public static GeometryTypeEnum ToGeometryTypeEnum(CommonGeometryEnum geometry) => geometry switch
    {
        CommonGeometryEnum.Wildcard => GeometryTypeEnum.Wildcard,
        CommonGeometryEnum.FortyFiveZero => GeometryTypeEnum.FortyFiveZero,
        CommonGeometryEnum.D8Sci => GeometryTypeEnum.D8Sci,
        CommonGeometryEnum.D8Sce => GeometryTypeEnum.D8Sce,
        CommonGeometryEnum.D8 => GeometryTypeEnum.D8,
        CommonGeometryEnum.D8SciSce => GeometryTypeEnum.D8SciSce,
        CommonGeometryEnum.Transmission => GeometryTypeEnum.Transmission,
        CommonGeometryEnum.ZeroZero => GeometryTypeEnum.ZeroZero,
        CommonGeometryEnum.DZero => GeometryTypeEnum.DZero,
        CommonGeometryEnum.Ma3Circular => GeometryTypeEnum.Ma3Circular,
        CommonGeometryEnum.Ma4Circular => GeometryTypeEnum.Ma4Circular,
        CommonGeometryEnum.Ma5Planar => GeometryTypeEnum.Ma5Planar,
        CommonGeometryEnum.Ma6Planar => GeometryTypeEnum.Ma6Planar,
        _ => GeometryTypeEnum.Wildcard
    };

    /// <summary>
    /// The explicit Wildcard arm and the default arm give the same result, so no filter value
    /// throws here.
    /// </summary>
    public static MeasuringModeEnum ToMeasuringModeEnum(CommonFilterEnum filter) => filter switch
    {
        CommonFilterEnum.M0 => MeasuringModeEnum.M0,
        CommonFilterEnum.M1 => MeasuringModeEnum.M1,
        CommonFilterEnum.M2_400 => MeasuringModeEnum.M2_400,
        CommonFilterEnum.M2_420 => MeasuringModeEnum.M2_420,
        CommonFilterEnum.M2_460 => MeasuringModeEnum.M2_460,
        CommonFilterEnum.M3 => MeasuringModeEnum.M3,
        CommonFilterEnum.Wildcard => MeasuringModeEnum.Wildcard,
        _ => MeasuringModeEnum.Wildcard
    };

    /// <summary>
    /// Transmittance becomes the domain's Transmission; any Torvadex geometry not among the five
    /// listed becomes Wildcard.
    /// </summary>
    public static GeometryTypeEnum ToGeometryTypeEnum(TorvadexGeometryTypeEnum geometry) => geometry switch
    {
        TorvadexGeometryTypeEnum.FortyFiveZero => GeometryTypeEnum.FortyFiveZero,
        TorvadexGeometryTypeEnum.D8Sci => GeometryTypeEnum.D8Sci,
        TorvadexGeometryTypeEnum.D8Sce => GeometryTypeEnum.D8Sce,
        TorvadexGeometryTypeEnum.D8SciSce => GeometryTypeEnum.D8SciSce,
        TorvadexGeometryTypeEnum.Transmittance => GeometryTypeEnum.Transmission,
        _ => GeometryTypeEnum.Wildcard
    };

    public static MeasuringModeEnum ToMeasuringModeEnum(TorvadexFilterTypeEnum filter) => filter switch
    {
        TorvadexFilterTypeEnum.M0 => MeasuringModeEnum.M0,
        TorvadexFilterTypeEnum.M1 => MeasuringModeEnum.M1,
        TorvadexFilterTypeEnum.M2_400 => MeasuringModeEnum.M2_400,
        TorvadexFilterTypeEnum.M2_420 => MeasuringModeEnum.M2_420,
        TorvadexFilterTypeEnum.M2_460 => MeasuringModeEnum.M2_460,
        TorvadexFilterTypeEnum.M3 => MeasuringModeEnum.M3,
        _ => MeasuringModeEnum.Wildcard
    };

    /// <summary>
    /// Wildcard becomes Undefined, but D8, D8SciSce, ZeroZero and DZero are not listed and throw. A
    /// geometry taken in as ToGeometryTypeEnum(CommonGeometryEnum.D8) is therefore rejected here.
    /// </summary>
    public static MeasGeometryTypeEnum ToMeasGeometryTypeEnum(GeometryTypeEnum geometry) => geometry switch
    {
        GeometryTypeEnum.Wildcard => MeasGeometryTypeEnum.Undefined,
        GeometryTypeEnum.FortyFiveZero => MeasGeometryTypeEnum.FortyfiveZero,
        GeometryTypeEnum.D8Sci => MeasGeometryTypeEnum.D8Sci,
        GeometryTypeEnum.D8Sce => MeasGeometryTypeEnum.D8Sce,
        GeometryTypeEnum.Transmission => MeasGeometryTypeEnum.Transmittance,
        GeometryTypeEnum.Ma3Circular => MeasGeometryTypeEnum.Ma3Circular,
        GeometryTypeEnum.Ma4Circular => MeasGeometryTypeEnum.Ma4Circular,
        GeometryTypeEnum.Ma5Planar => MeasGeometryTypeEnum.Ma5,
        GeometryTypeEnum.Ma6Planar => MeasGeometryTypeEnum.Ma6,
        _ => throw new UnsupportedMeasurementConditionException($"geometry type '{geometry}'")
    };

    /// <summary>
    /// Wildcard is treated as M0, and all three M2 cut-offs collapse into a single M2, so M2_420
    /// and M2_460 cannot be told apart in the result; unlisted modes throw.
    /// </summary>
    public static MeasIlluminationTypeEnum ToMeasIlluminationTypeEnum(MeasuringModeEnum filter) => filter switch
    {
        MeasuringModeEnum.Wildcard => MeasIlluminationTypeEnum.M0,
        MeasuringModeEnum.M0 => MeasIlluminationTypeEnum.M0,
        MeasuringModeEnum.M1 => MeasIlluminationTypeEnum.M1,
        MeasuringModeEnum.M2_400 => MeasIlluminationTypeEnum.M2,
        MeasuringModeEnum.M2_420 => MeasIlluminationTypeEnum.M2,
        MeasuringModeEnum.M2_460 => MeasIlluminationTypeEnum.M2,
        MeasuringModeEnum.M3 => MeasIlluminationTypeEnum.M3,
        _ => throw new UnsupportedMeasurementConditionException($"filter type '{filter}'")
    };

    /// <summary>
    /// The spectrum type is always Reflectance, even for a Transmission geometry that maps to
    /// Transmittance. The model is Wildcard, the bandpass state is Unknown, there are no processing
    /// entries, and a null serial number becomes an empty string.
    /// </summary>
    public static MeasurementConditionsDto ToMeasurementConditionsDto(Spectrum spectrum, string serialNumber)
    {
        // The geometry is checked before the filter, so a spectrum with both values unsupported
        // fails on the geometry.
        MeasGeometryTypeEnum geometry = ToMeasGeometryTypeEnum(spectrum.Geometry);
        MeasIlluminationTypeEnum illumination = ToMeasIlluminationTypeEnum(spectrum.Filter);
        // The aspecular angle is derived from the already converted geometry, so the geometry step
        // must run first.
        AspecularAngleEnum aspecularAngle = TorvadexMeasurementConditionMapper.ToAspecularAngleEnum(geometry);

        return new MeasurementConditionsDto(
            SpectrumTypeEnum.Reflectance,
            geometry,
            illumination,
            aspecularAngle,
            SpectrometerModelEnum.Wildcard,
            serialNumber ?? string.Empty,
            BandpassCorrectedState.Unknown,
            new System.Collections.Generic.Dictionary<SpectrumProcessingTypeEnum, object>());
    }
}
