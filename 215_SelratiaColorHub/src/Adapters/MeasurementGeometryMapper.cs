/*
 * Translates measurement geometry values between the compute engine's enum, the hub domain enum
 * and the hub DTO enum. It also parses geometry text and picks a default sequence index per
 * geometry. Each translation is a switch expression that throws ArgumentOutOfRangeException for
 * any value it does not list, so a new enum member needs an arm in every switch that should accept
 * it. The compute-side switches list four geometries, while the DTO and domain switches list nine.
 * MapFromString is the only text entry point and throws InvalidEnumArgumentException instead.
 */
using System;
using System.ComponentModel;
using Selratia.Compute.Abstractions.Enums;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.Adapters;

public static class MeasurementGeometryMapper
{
    /// <summary>
    /// Map the compute engine type to the color hub type
    /// </summary>
    /// <param name="measGeometryTypeEnum"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static MeasurementGeometryEnum Map(MeasGeometryTypeEnum measGeometryTypeEnum)
    {
        // Only the four geometries shared with the compute engine come back; any other compute
        // value, including an undefined integer cast to the enum, throws.
        return measGeometryTypeEnum switch
        {
            MeasGeometryTypeEnum.FortyfiveZero => MeasurementGeometryEnum.FortyfiveZero,
            MeasGeometryTypeEnum.D8Sci => MeasurementGeometryEnum.D8Sci,
            MeasGeometryTypeEnum.D8Sce => MeasurementGeometryEnum.D8Sce,
            MeasGeometryTypeEnum.Transmittance => MeasurementGeometryEnum.Transmittance,
            _ => throw new ArgumentOutOfRangeException(nameof(measGeometryTypeEnum), measGeometryTypeEnum, null)
        };
    }

    /// <summary>
    /// Map the color hub type to the compute engine type
    /// </summary>
    /// <param name="measurementGeometry"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static MeasGeometryTypeEnum MapToCompute(this MeasurementGeometryEnum measurementGeometry)
    {
        // Multi-angle domain values have no arm here and throw. D8SciSce collapses onto D8Sci, so
        // the round trip is lossy: D8SciSce becomes compute D8Sci, and Map on that returns domain
        // D8Sci, not D8SciSce.
        return measurementGeometry switch
        {
            MeasurementGeometryEnum.FortyfiveZero => MeasGeometryTypeEnum.FortyfiveZero,
            MeasurementGeometryEnum.D8Sci => MeasGeometryTypeEnum.D8Sci,
            MeasurementGeometryEnum.D8Sce => MeasGeometryTypeEnum.D8Sce,
            MeasurementGeometryEnum.Transmittance => MeasGeometryTypeEnum.Transmittance,
            // No support for SCI SCE measurements yet in Compute
            MeasurementGeometryEnum.D8SciSce => MeasGeometryTypeEnum.D8Sci,
            _ => throw new ArgumentOutOfRangeException(nameof(measurementGeometry), measurementGeometry, null)
        };
    }

    /// <summary>
    /// Map the color hub dto type to the color hub domain type
    /// </summary>
    /// <param name="measGeometryTypeEnum"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [Obsolete(":These methods are being factored out in favor of a specific adapter for each Dto")]
    public static MeasurementGeometryEnum Map(MeasurementGeometryDtoEnum measGeometryTypeEnum)
    {
        // The short DTO names Ma3Circular through Ma6 map to the spelled-out MultiAngle members;
        // every other arm keeps the same name on both sides.
        return measGeometryTypeEnum switch
        {
            MeasurementGeometryDtoEnum.FortyfiveZero => MeasurementGeometryEnum.FortyfiveZero,
            MeasurementGeometryDtoEnum.D8Sci => MeasurementGeometryEnum.D8Sci,
            MeasurementGeometryDtoEnum.D8Sce => MeasurementGeometryEnum.D8Sce,
            MeasurementGeometryDtoEnum.D8SciSce => MeasurementGeometryEnum.D8SciSce,
            MeasurementGeometryDtoEnum.Ma3Circular => MeasurementGeometryEnum.MultiAngle3Circular,
            MeasurementGeometryDtoEnum.Ma4Circular => MeasurementGeometryEnum.MultiAngle4Circular,
            MeasurementGeometryDtoEnum.Ma5 => MeasurementGeometryEnum.MultiAngle5,
            MeasurementGeometryDtoEnum.Ma6 => MeasurementGeometryEnum.MultiAngle6,
            MeasurementGeometryDtoEnum.Transmittance => MeasurementGeometryEnum.Transmittance,
            _ => throw new ArgumentOutOfRangeException(nameof(measGeometryTypeEnum), measGeometryTypeEnum, null)
        };
    }

    /// <summary>
    /// Map the color hub domain type to the color hub dto type
    /// </summary>
    /// <param name="measurementGeometry"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    [Obsolete(":These methods are being factored out in favor of a oecific adapter for each Dto")]
    public static MeasurementGeometryDtoEnum Map(MeasurementGeometryEnum measurementGeometry)
    {
        // Inverse of the DTO-to-domain Map with the same nine arms, so any value accepted by one
        // switch round-trips unchanged through the other.
        return measurementGeometry switch
        {
            MeasurementGeometryEnum.FortyfiveZero => MeasurementGeometryDtoEnum.FortyfiveZero,
            MeasurementGeometryEnum.D8Sci => MeasurementGeometryDtoEnum.D8Sci,
            MeasurementGeometryEnum.D8Sce => MeasurementGeometryDtoEnum.D8Sce,
            MeasurementGeometryEnum.Transmittance => MeasurementGeometryDtoEnum.Transmittance,
            MeasurementGeometryEnum.D8SciSce => MeasurementGeometryDtoEnum.D8SciSce,
            MeasurementGeometryEnum.MultiAngle3Circular => MeasurementGeometryDtoEnum.Ma3Circular,
            MeasurementGeometryEnum.MultiAngle4Circular => MeasurementGeometryDtoEnum.Ma4Circular,
            MeasurementGeometryEnum.MultiAngle5 => MeasurementGeometryDtoEnum.Ma5,
            MeasurementGeometryEnum.MultiAngle6 => MeasurementGeometryDtoEnum.Ma6,
            _ => throw new ArgumentOutOfRangeException(nameof(measurementGeometry), measurementGeometry, null)
        };
    }

    /// <summary>
    /// FortyfiveZero, the three D8 variants and Transmittance all give 0. The multi-angle values
    /// give 1, 2, 2 and 3, so MultiAngle4Circular and MultiAngle5 share index 2 and the result
    /// alone does not identify the geometry. Unlisted values throw.
    /// </summary>
    public static int DefaultSequenceIndex(this MeasurementGeometryEnum measurementGeometry)
    {
        return measurementGeometry switch
        {
            MeasurementGeometryEnum.FortyfiveZero => 0,
            MeasurementGeometryEnum.D8Sci => 0,
            MeasurementGeometryEnum.D8Sce => 0,
            MeasurementGeometryEnum.Transmittance => 0,
            MeasurementGeometryEnum.D8SciSce => 0,
            MeasurementGeometryEnum.MultiAngle3Circular => 1,
            MeasurementGeometryEnum.MultiAngle4Circular => 2,
            MeasurementGeometryEnum.MultiAngle5 => 2,
            MeasurementGeometryEnum.MultiAngle6 => 3,
            _ => throw new ArgumentOutOfRangeException(nameof(measurementGeometry), measurementGeometry, null)
        };
    }

    /// <summary>
    /// Matching uses exact, case-sensitive string equality, so "d/8" with "spin", or " 45/0" with a
    /// leading space, throws. The specular text is read only when geometry is "d/8". For example,
    /// "45/0" gives FortyfiveZero whatever specular holds, while "d/8" with a specular other than
    /// SPEX or SPIN matches no later branch and throws. A null geometry fails every test and also
    /// throws.
    /// </summary>
    public static MeasurementGeometryEnum MapFromString(string geometry, string specular)
    {
        if (geometry == "45/0")
        {
            return MeasurementGeometryEnum.FortyfiveZero;
        }
        else if (geometry == "d/8" && specular == "SPEX")
        {
            return MeasurementGeometryEnum.D8Sce;
        }
        else if (geometry == "d/8" && specular == "SPIN")
        {
            return MeasurementGeometryEnum.D8Sci;
        }
        else if (geometry == "MultiAngle 3 Circular")
        {
            return MeasurementGeometryEnum.MultiAngle3Circular;
        }
        else if (geometry == "MultiAngle 4 Circular")
        {
            return MeasurementGeometryEnum.MultiAngle4Circular;
        }
        else if (geometry == "MultiAngle 5 Planar")
        {
            return MeasurementGeometryEnum.MultiAngle5;
        }
        else if (geometry == "MultiAngle 6 Planar")
        {
            return MeasurementGeometryEnum.MultiAngle6;
        }
        else if (geometry == "Transmission")
        {
            return MeasurementGeometryEnum.Transmittance;
        }
        else if (geometry == "d/8 SCI/SCE")
        {
            return MeasurementGeometryEnum.D8SciSce;
        }
        else
        {
            throw new InvalidEnumArgumentException("Geometry is not valid");
        }
    }
}
