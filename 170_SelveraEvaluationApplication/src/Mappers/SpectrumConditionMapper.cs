using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Application.Dtos.Enumerations;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using CommonGeometryEnum = Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations.CommonGeometryEnum;
using CommonFilterEnum = Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations.CommonFilterEnum;
using CommonSensorPositionEnum = Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations.CommonSensorPositionEnum;
using AspecularAngleEnum = Selratia.Compute.Abstractions.Enums.AspecularAngleEnum;
using SpecularComponentEnum = Selvera.Evaluation.Domain.Models.Enumerations.SpecularComponentEnum;
using TorvadexGeometryTypeEnum = Selvera.Evaluation.Application.Dtos.Enumerations.TorvadexGeometryTypeEnum;
using TorvadexFilterTypeEnum = Selvera.Evaluation.Application.Dtos.Enumerations.TorvadexFilterTypeEnum;
using TorvadexSensorPositionEnum = Selvera.Evaluation.Application.Dtos.Enumerations.TorvadexSensorPositionEnum;

namespace Selvera.Evaluation.Application.Mappers;

/// <summary>
/// Converts imported and device measurement conditions to domain geometry and filter values, and on
/// to compute measurement conditions.
/// </summary>
public static class SpectrumConditionMapper
{

    /// <summary>
    /// Only the two D8 geometries have a specular component; every other geometry, including
    /// D8SciSce and a null input, gives null.
    /// </summary>
    public static SpecularComponentEnum? ToSpecularComponent(CommonGeometryEnum? geometry) => geometry switch
    {
        CommonGeometryEnum.D8Sci => SpecularComponentEnum.Sci,
        CommonGeometryEnum.D8Sce => SpecularComponentEnum.Sce,
        _ => null
    };

    public static SpecularComponentEnum? ToSpecularComponent(TorvadexGeometryTypeEnum geometry) => geometry switch
    {
        TorvadexGeometryTypeEnum.D8Sci => SpecularComponentEnum.Sci,
        TorvadexGeometryTypeEnum.D8Sce => SpecularComponentEnum.Sce,
        _ => null
    };

    /// <summary>
    /// Unmapped values fall back to Unknown rather than throwing, so an import with new geometry
    /// values still loads.
    /// </summary>
    public static GeometryTypeEnum ToGeometryTypeEnum(CommonGeometryEnum geometry) => geometry switch
    {
        CommonGeometryEnum.Unknown => GeometryTypeEnum.Unknown,
        CommonGeometryEnum.FortyFive0 => GeometryTypeEnum.ZeroFortyFive,
        CommonGeometryEnum.D8Sci => GeometryTypeEnum.D8Sci,
        CommonGeometryEnum.D8Sce => GeometryTypeEnum.D8Sce,
        CommonGeometryEnum.GeomZeroFortyFive => GeometryTypeEnum.GeomZeroFortyFive,
        CommonGeometryEnum.D8SciSce => GeometryTypeEnum.D8SciSce,
        CommonGeometryEnum.Transmittance => GeometryTypeEnum.Transmittance,
        CommonGeometryEnum.GeomFortyFive0Diffuse => GeometryTypeEnum.GeomFortyFive0Diffuse,
        CommonGeometryEnum.GeomSemispherical0Diffuse => GeometryTypeEnum.GeomSemispherical0Diffuse,
        CommonGeometryEnum.GeomSemisphericalDiffuse0 => GeometryTypeEnum.GeomSemisphericalDiffuse0,
        CommonGeometryEnum.GeomSemisphericalDiffuse45 => GeometryTypeEnum.GeomSemisphericalDiffuse45,
        CommonGeometryEnum.GeomSemisphericalDiffuse8 => GeometryTypeEnum.GeomSemisphericalDiffuse8,
        CommonGeometryEnum.GeomZeroFortyFiveDiffuse => GeometryTypeEnum.GeomZeroFortyFiveDiffuse,
        _ => GeometryTypeEnum.Unknown
    };

    /// <summary>
    /// M0 maps to calibration off, M1 to calibration on, the M2 cut-offs to the matching UV values
    /// and M3 to User; anything unrecognised becomes None.
    /// </summary>
    public static MeasuringModeEnum ToMeasuringModeEnum(CommonFilterEnum filter) => filter switch
    {
        CommonFilterEnum.M0 => MeasuringModeEnum.ConsCalOff,
        CommonFilterEnum.M1 => MeasuringModeEnum.ConsCalOn,
        CommonFilterEnum.M2_400 => MeasuringModeEnum.UV400,
        CommonFilterEnum.M2_420 => MeasuringModeEnum.UV420,
        CommonFilterEnum.M2_460 => MeasuringModeEnum.UV460,
        CommonFilterEnum.M3 => MeasuringModeEnum.User,
        CommonFilterEnum.None => MeasuringModeEnum.None,
        _ => MeasuringModeEnum.None
    };

    /// <summary>
    /// This device enum has fewer geometries than the common one; anything outside the five listed
    /// becomes Unknown.
    /// </summary>
    public static GeometryTypeEnum ToGeometryTypeEnum(TorvadexGeometryTypeEnum geometry) => geometry switch
    {
        TorvadexGeometryTypeEnum.FortyFiveZero => GeometryTypeEnum.ZeroFortyFive,
        TorvadexGeometryTypeEnum.D8Sci => GeometryTypeEnum.D8Sci,
        TorvadexGeometryTypeEnum.D8Sce => GeometryTypeEnum.D8Sce,
        TorvadexGeometryTypeEnum.D8SciSce => GeometryTypeEnum.D8SciSce,
        TorvadexGeometryTypeEnum.Transmittance => GeometryTypeEnum.Transmittance,
        _ => GeometryTypeEnum.Unknown
    };

    /// <summary>
    /// Mirrors the common filter mapping, so both import paths give the same measuring mode for the
    /// same M code.
    /// </summary>
    public static MeasuringModeEnum ToMeasuringModeEnum(TorvadexFilterTypeEnum filter) => filter switch
    {
        TorvadexFilterTypeEnum.M0 => MeasuringModeEnum.ConsCalOff,
        TorvadexFilterTypeEnum.M1 => MeasuringModeEnum.ConsCalOn,
        TorvadexFilterTypeEnum.M2_400 => MeasuringModeEnum.UV400,
        TorvadexFilterTypeEnum.M2_420 => MeasuringModeEnum.UV420,
        TorvadexFilterTypeEnum.M2_460 => MeasuringModeEnum.UV460,
        TorvadexFilterTypeEnum.M3 => MeasuringModeEnum.User,
        _ => MeasuringModeEnum.None
    };

    /// <summary>
    /// Several domain geometries, such as D8SciSce, GeomZeroFortyFive and GeomFortyFive0Diffuse,
    /// have no compute counterpart and throw here, although the import mappers can produce them.
    /// </summary>
    public static MeasGeometryTypeEnum ToMeasGeometryTypeEnum(GeometryTypeEnum geometry) => geometry switch
    {
        GeometryTypeEnum.Unknown => MeasGeometryTypeEnum.UnknownGeometry,
        GeometryTypeEnum.ZeroFortyFive => MeasGeometryTypeEnum.ZeroFortyFive,
        GeometryTypeEnum.D8Sci => MeasGeometryTypeEnum.D8Sci,
        GeometryTypeEnum.D8Sce => MeasGeometryTypeEnum.D8Sce,
        GeometryTypeEnum.Transmittance => MeasGeometryTypeEnum.Transmittance,
        GeometryTypeEnum.GeomSemisphericalDiffuse0 => MeasGeometryTypeEnum.GeomSemisphericalDiffuse0,
        GeometryTypeEnum.GeomSemisphericalDiffuse45 => MeasGeometryTypeEnum.GeomSemisphericalDiffuse45,
        GeometryTypeEnum.GeomSemisphericalDiffuse8 => MeasGeometryTypeEnum.GeomSemisphericalDiffuse8,
        GeometryTypeEnum.GeomZeroFortyFiveDiffuse => MeasGeometryTypeEnum.GeomZeroFortyFiveDiffuse,
        _ => throw new UnsupportedMeasurementConditionException($"geometry type '{geometry}'")
    };

    /// <summary>
    /// None is handled like ConsCalOff, and all three UV cut-offs collapse to the same virtual
    /// filter, so the cut-off wavelength is not passed on here.
    /// </summary>
    public static MeasIlluminationTypeEnum ToMeasIlluminationTypeEnum(MeasuringModeEnum filter) => filter switch
    {
        MeasuringModeEnum.None => MeasIlluminationTypeEnum.D65FilterCalibrationOff,
        MeasuringModeEnum.ConsCalOff => MeasIlluminationTypeEnum.D65FilterCalibrationOff,
        MeasuringModeEnum.ConsCalOn => MeasIlluminationTypeEnum.D65FilterCalibrationOn,
        MeasuringModeEnum.UV400 => MeasIlluminationTypeEnum.D65VirtualFilter,
        MeasuringModeEnum.UV420 => MeasIlluminationTypeEnum.D65VirtualFilter,
        MeasuringModeEnum.UV460 => MeasIlluminationTypeEnum.D65VirtualFilter,
        MeasuringModeEnum.User => MeasIlluminationTypeEnum.StandardDaylightFilterCalibrationOff,
        _ => throw new UnsupportedMeasurementConditionException($"filter type '{filter}'")
    };

    /// <summary>
    /// The spectrum type, spectrometer model and bandpass state are fixed, so transmittance
    /// geometry is still reported with a reflectance spectrum type.
    /// </summary>
    public static MeasurementConditionsDto ToMeasurementConditionsDto(Spectrum spectrum, string serialNumber)
    {
        // Geometry is mapped first because the aspecular angle is derived from the compute
        // geometry value, not from the domain one.
        MeasGeometryTypeEnum geometry = ToMeasGeometryTypeEnum(spectrum.Geometry);
        // Throws for filter values outside the listed modes, which stops the conditions from being
        // built.
        MeasIlluminationTypeEnum illumination = ToMeasIlluminationTypeEnum(spectrum.Filter);
        AspecularAngleEnum aspecularAngle = TorvadexMeasurementConditionMapper.ToAspecularAngleEnum(geometry);

        return new MeasurementConditionsDto(
            SpectrumTypeEnum.Reflectance,
            geometry,
            illumination,
            aspecularAngle,
            SpectrometerModelEnum.COLOR_i_9_USB,
            serialNumber ?? string.Empty,
            BandpassCorrectedState.Unknown,
            new System.Collections.Generic.Dictionary<SpectrumProcessingTypeEnum, object>());
    }
}
