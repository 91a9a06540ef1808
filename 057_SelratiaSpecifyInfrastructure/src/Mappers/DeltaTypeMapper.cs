/*
 * Translates the persistence-layer DELTA_TYPE enum into two other vocabularies: the attribute
 * types that a delta type covers, and the matching compute-side DeltaTypeEnum value. Both
 * translations are explicit switch tables with no shared state, so each call stands alone. A
 * member added to DELTA_TYPE must be added to both switches, or either method throws
 * ArgumentOutOfRangeException for it.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Specify.Infrastructure.Mappers;

public static class DeltaTypeMapper
{
    /// <summary>
    /// A new list is built on every call, so callers may change the result without affecting later
    /// calls. Most delta types map to a single attribute, but the component types expand to three:
    /// for example, Lab gives DeltaL, DeltaA and DeltaB, and LCH gives DeltaL, DeltaC and DeltaH.
    /// </summary>
    public static List<AttributeTypeCore> MapToAttributeTypes(DELTA_TYPE deltaType)
    {
        // NONE and UNKNOWN both yield an empty list, so callers cannot tell them apart from the
        // result. Only a value outside the listed members, such as an integer cast to DELTA_TYPE,
        // reaches the throwing default arm.
        return deltaType switch
        {
            DELTA_TYPE.CIELab => [AttributeTypeCore.DeltaE],
            DELTA_TYPE.CMC => [AttributeTypeCore.DeltaECmc],
            DELTA_TYPE.E94 => [AttributeTypeCore.DeltaE94DeltaE],
            DELTA_TYPE.E2000 => [AttributeTypeCore.DeltaE2000DeltaE],
            DELTA_TYPE.Hunter => [AttributeTypeCore.DeltaEHunterDeltaE],
            DELTA_TYPE.FMC2 => [AttributeTypeCore.DeltaEFmc2],
            DELTA_TYPE.Lab => [AttributeTypeCore.DeltaL, AttributeTypeCore.DeltaA, AttributeTypeCore.DeltaB],
            DELTA_TYPE.LCH => [AttributeTypeCore.DeltaL, AttributeTypeCore.DeltaC, AttributeTypeCore.DeltaH],
            DELTA_TYPE.XYZ => [AttributeTypeCore.DeltaX, AttributeTypeCore.DeltaY, AttributeTypeCore.DeltaZ],
            DELTA_TYPE.dE_Limit_DIN6175_1 => [AttributeTypeCore.DeltaDin6175Part1],
            DELTA_TYPE.DIN6175_2 => [AttributeTypeCore.DeltaDin6175Part2],
            DELTA_TYPE.Gloss => [AttributeTypeCore.Gloss],
            DELTA_TYPE.DotGain => [AttributeTypeCore.ToneValueIncrease],
            DELTA_TYPE.DeltaDensityIsoE => [AttributeTypeCore.DeltaDensityIsoE],
            DELTA_TYPE.SpotColorToneValueIncrease => [AttributeTypeCore.SpotColorToneValueIncrease],
            DELTA_TYPE.DeltaSpotColorToneValue => [AttributeTypeCore.DeltaSpotColorToneValue],
            DELTA_TYPE.MidToneSpread => [AttributeTypeCore.MidToneSpread],
            DELTA_TYPE.ToneSpread => [AttributeTypeCore.ToneSpread],
            DELTA_TYPE.DensityIsoE => [AttributeTypeCore.DensityStatusEValue],
            DELTA_TYPE.BrillianceIndex => [AttributeTypeCore.BrillianceIndex],
            DELTA_TYPE.DeltaBrillianceIndex => [AttributeTypeCore.DeltaBrillianceIndex],
            DELTA_TYPE.SurfaceTemperature => [AttributeTypeCore.SurfaceTemperature],
            DELTA_TYPE.NONE => [],
            DELTA_TYPE.UNKNOWN => [],
            _ => throw new ArgumentOutOfRangeException(nameof(deltaType), deltaType, $"Unknown delta type")
        };
    }


    /// <summary>
    /// This extension method maps each member one-to-one onto the compute enum. Unlike
    /// MapToAttributeTypes, it keeps NONE and UNKNOWN distinct as DeltaTypeEnum.None and
    /// DeltaTypeEnum.Unknown.
    /// </summary>
    public static DeltaTypeEnum ToCompute(this DELTA_TYPE deltaType)
    {
        // The default arm throws with a null message, so the exception carries only the parameter
        // name and the offending value.
        return deltaType switch
        {
            DELTA_TYPE.CIELab => DeltaTypeEnum.CieLab,
            DELTA_TYPE.CMC => DeltaTypeEnum.CMC,
            DELTA_TYPE.E94 => DeltaTypeEnum.E94,
            DELTA_TYPE.E2000 => DeltaTypeEnum.E2000,
            DELTA_TYPE.Hunter => DeltaTypeEnum.Hunter,
            DELTA_TYPE.FMC2 => DeltaTypeEnum.Fmc2,
            DELTA_TYPE.Lab => DeltaTypeEnum.Lab,
            DELTA_TYPE.LCH => DeltaTypeEnum.Lch,
            DELTA_TYPE.XYZ => DeltaTypeEnum.Xyz,
            DELTA_TYPE.dE_Limit_DIN6175_1 => DeltaTypeEnum.DELimitDin61751,
            DELTA_TYPE.DIN6175_2 => DeltaTypeEnum.Din61752,
            DELTA_TYPE.Gloss => DeltaTypeEnum.Gloss,
            DELTA_TYPE.DotGain => DeltaTypeEnum.DotGain,
            DELTA_TYPE.DeltaDensityIsoE => DeltaTypeEnum.DeltaDensityIsoE,
            DELTA_TYPE.SpotColorToneValueIncrease => DeltaTypeEnum.SpotColorToneValueIncrease,
            DELTA_TYPE.DeltaSpotColorToneValue => DeltaTypeEnum.DeltaSpotColorToneValue,
            DELTA_TYPE.MidToneSpread => DeltaTypeEnum.MidToneSpread,
            DELTA_TYPE.ToneSpread => DeltaTypeEnum.ToneSpread,
            DELTA_TYPE.DensityIsoE => DeltaTypeEnum.DensityIsoE,
            DELTA_TYPE.BrillianceIndex => DeltaTypeEnum.BrillianceIndex,
            DELTA_TYPE.DeltaBrillianceIndex => DeltaTypeEnum.DeltaBrillianceIndex,
            DELTA_TYPE.SurfaceTemperature => DeltaTypeEnum.SurfaceTemperature,
            DELTA_TYPE.NONE => DeltaTypeEnum.None,
            DELTA_TYPE.UNKNOWN => DeltaTypeEnum.Unknown,
            _ => throw new ArgumentOutOfRangeException(nameof(deltaType), deltaType, null)
        };
    }
}
