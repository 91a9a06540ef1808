/*
 * Stores one set of limits for a sample, mostly as nullable columns, and turns chosen columns into
 * tolerance sets for a requested attribute type. GetOneSidedToleranceSet builds an upper outer and
 * an upper inner bound from a pair of properties. GetTwoSidedToleranceSet builds upper outer,
 * upper inner, lower inner and lower outer bounds from four properties. In every mapping the
 * I-suffixed property is the inner bound, and an attribute type with no mapping throws
 * NotImplementedException. LimitsOrder and DefaultLimit are plain strings that read-only
 * properties parse into DELTA_TYPE values on every read, dropping or defaulting whatever fails to
 * convert.
 */
using System;
using System.Collections.Generic;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Framework.Collections;
using Selratia.Framework.Enum;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

namespace Selratia.Specify.Infrastructure.Persistence.Entities;

public class SampleLimit
{
    public Guid SampleLimitsOid { get; set; }
    public Guid SampleOid { get; set; }

    /// <summary>
    /// GetOneSidedToleranceSet uses DECielab, DE94, DE2000, DCmc, DFmc2 and DEHunter as the upper
    /// outer bound for their attribute types, and uses their I-suffixed twins further down as the
    /// upper inner bound.
    /// </summary>
    public double? DECielab { get; set; }
    public double? DE94 { get; set; }
    public double? DE2000 { get; set; }
    /// <summary>
    /// GetTwoSidedToleranceSet reads each L/U pair as the lower outer and upper outer bound of one
    /// attribute: LL/UL for DeltaL, La/Ua for DeltaA, Lb/Ub for DeltaB, LC/UC for DeltaC and Lh/Uh
    /// for DeltaH, with LX/UX, LY/UY and LZ/UZ for DeltaX, DeltaY and DeltaZ.
    /// </summary>
    public double? LL { get; set; }
    public double? UL { get; set; }
    public double? La { get; set; }
    public double? Ua { get; set; }
    public double? Lb { get; set; }
    public double? Ub { get; set; }
    public double? LC { get; set; }
    public double? UC { get; set; }
    public double? Lh { get; set; }
    public double? Uh { get; set; }
    public double? LX { get; set; }
    public double? UX { get; set; }
    public double? LY { get; set; }
    public double? UY { get; set; }
    public double? LZ { get; set; }
    public double? UZ { get; set; }
    public double? DCmc { get; set; }
    public double? DFmc2 { get; set; }
    public double? DEHunter { get; set; }
    public string Light { get; set; }
    public int? Observer { get; set; }
    public double? BorderlinePercent { get; set; }
    public double? DCmcL { get; set; }
    public double? DCmcC { get; set; }
    public double? DE94Kl { get; set; }
    public double? DE94Kc { get; set; }
    public double? DE94Kh { get; set; }
    public double? DE2000Kl { get; set; }
    public double? DE2000Kc { get; set; }
    public double? DE2000Kh { get; set; }
    public int? SpectrumCorrectionMode { get; set; }
    public string Name { get; set; }
    public int? TargetColorDepth { get; set; }
    public string MetamerismLight1 { get; set; }
    public string MetamerismLight2 { get; set; }

    public double? DeltaDotGain { get; set; }
    public double? DeltaDensityAnsiT { get; set; }
    public double? DeltaDensityDin { get; set; }
    public bool? IsDin61751 { get; set; }
    public double? DDin61752 { get; set; }
    public double? DDin61752Paintout { get; set; }
    public int? Sequence { get; set; }
    /// <summary>
    /// Comma-separated names read by LimitsOrderNameArray and LimitsOrderAsEnums; the order and any
    /// duplicates written here carry through to both.
    /// </summary>
    public string LimitsOrder { get; set; }
    public string DefaultLimit { get; set; }
    public bool? ApplySaunderson { get; set; }
    public bool? SubtractGlossStd { get; set; }
    public double? GlossSubtractionStd { get; set; }
    public bool? SubtractGlossSample { get; set; }
    public double? GlossSubtractionSample { get; set; }

    /// <summary>
    /// Each I-suffixed property is the inner twin of the same name without the I; the two
    /// tolerance-set methods wrap it as UpperInner or LowerInner according to its U or L prefix.
    /// </summary>
    public double? DECielabI { get; set; }
    public double? DE94I { get; set; }
    public double? DE2000I { get; set; }
    public double? LLI { get; set; }

    public double? ULI { get; set; }

    public double? LaI { get; set; }

    public double? UaI { get; set; }

    public double? LbI { get; set; }

    public double? UbI { get; set; }

    public double? LCI { get; set; }

    public double? UCI { get; set; }

    public double? LhI { get; set; }

    public double? UhI { get; set; }

    public double? LXI { get; set; }

    public double? UXI { get; set; }

    public double? LYI { get; set; }

    public double? UYI { get; set; }

    public double? LZI { get; set; }

    public double? UZI { get; set; }

    public double? DCmcI { get; set; }

    public double? DFmc2I { get; set; }

    public double? DEHunterI { get; set; }

    public double? DCmcLI { get; set; }

    public double? DCmcCI { get; set; }

    public double? DE94KlI { get; set; }

    public double? DE94KcI { get; set; }

    public double? DE94KhI { get; set; }

    public double? DE2000KlI { get; set; }

    public double? DE2000KcI { get; set; }

    public double? DE2000KhI { get; set; }

    public double? DDin61752I { get; set; }

    public double? DDin61752PaintoutI { get; set; }

    public bool UseExplicitInnerLimits { get; set; }

    public int? Angle { get; set; }

    public bool? Display { get; set; }
    public bool? Active { get; set; }
    public double? InstrumentOffset { get; set; }
    public double? InstrumentFactor { get; set; }

    /// <summary>
    /// Gloss bounds feed the Gloss case of GetTwoSidedToleranceSet; the density, brilliance index
    /// and surface temperature blocks below follow the same L/U and I-suffix layout for their own
    /// cases.
    /// </summary>
    public double? LGloss { get; set; }
    public double? UGloss { get; set; }
    public double? LGlossI { get; set; }
    public double? UGlossI { get; set; }

    public string LimitBlob { get; set; } = null;
    public double? LDeltaDensityIsoE { get; set; }

    public double? UDeltaDensityIsoE { get; set; }

    public double? LDeltaDensityIsoEI { get; set; }

    public double? UDeltaDensityIsoEI { get; set; }
    public double? MidToneSpread { get; set; }
    public double? MidToneSpreadI { get; set; }

    /// <summary>
    /// GetOneSidedToleranceSet reads this pair for SpotColorToneValueIncrease as the upper outer
    /// and upper inner bound, with no lower side.
    /// </summary>
    public double? DeltaSpotColorToneValue { get; set; }
    public double? DeltaSpotColorToneValueI { get; set; }

    public string FilterStandardStatus { get; set; }
    public bool? StatusRelativeMode { get; set; }
    public bool? DensityLambdaMaxRelativeMode { get; set; }
    public bool? DensityDinRelativeMode { get; set; }
    public bool? DensityIsoErelativeMode { get; set; }
    public bool? DensityIsoTrelativeMode { get; set; }
    /// <summary>
    /// These four feed the DensityStatusEValue case, while the Delta-prefixed group above feeds
    /// DeltaDensityIsoE, so the two groups must not be swapped.
    /// </summary>
    public double? LDensityIsoE { get; set; }

    public double? UDensityIsoE { get; set; }

    public double? LDensityIsoEI { get; set; }

    public double? UDensityIsoEI { get; set; }

    public double? LBrillianceIndex { get; set; }

    public double? UBrillianceIndex { get; set; }

    public double? LBrillianceIndexI { get; set; }

    public double? UBrillianceIndexI { get; set; }

    public double? LDeltaBrillianceIndex { get; set; }

    public double? UDeltaBrillianceIndex { get; set; }

    public double? LDeltaBrillianceIndexI { get; set; }

    public double? UDeltaBrillianceIndexI { get; set; }

    public double? LSurfaceTemperature { get; set; }
    public double? USurfaceTemperature { get; set; }

    public double? LSurfaceTemperatureI { get; set; }
    public double? USurfaceTemperatureI { get; set; }

    public virtual Sample SampleO { get; set; }

    /// <summary>
    /// Tests the type against each supported value in turn, and the first match returns. The
    /// properties are wrapped as they stand, with no check that the inner bound lies below the
    /// outer one or that either is set. Example: for DeltaE2000DeltaE with DE2000 = 1.0 and DE2000I
    /// = 0.8, the set holds UpperOuter(1.0) and UpperInner(0.8).
    /// </summary>
    public OneSidedToleranceSet GetOneSidedToleranceSet(AttributeTypeCore attributeType)
    {
        if (attributeType == AttributeTypeCore.DeltaE)
        {
            return new OneSidedToleranceSet(new UpperOuter(DECielab), new UpperInner(DECielabI));
        }

        if (attributeType == AttributeTypeCore.DeltaECmc)
        {
            return new OneSidedToleranceSet(new UpperOuter(DCmc), new UpperInner(DCmcI));
        }

        if (attributeType == AttributeTypeCore.DeltaE2000DeltaE)
        {
            return new OneSidedToleranceSet(new UpperOuter(DE2000), new UpperInner(DE2000I));
        }

        if (attributeType == AttributeTypeCore.DeltaEHunterDeltaE)
        {
            return new OneSidedToleranceSet(new UpperOuter(DEHunter), new UpperInner(DEHunterI));
        }

        if (attributeType == AttributeTypeCore.DeltaE94DeltaE)
        {
            return new OneSidedToleranceSet(new UpperOuter(DE94), new UpperInner(DE94I));
        }

        if (attributeType == AttributeTypeCore.DeltaEFmc2)
        {
            return new OneSidedToleranceSet(new UpperOuter(DFmc2), new UpperInner(DFmc2I));
        }

        if (attributeType == AttributeTypeCore.SpotColorToneValueIncrease)
        {
            return new OneSidedToleranceSet(new UpperOuter(DeltaSpotColorToneValue),
                new UpperInner(DeltaSpotColorToneValueI));
        }

        // This type is singled out before the general fallback and throws with a fixed message
        // instead of its display name.
        if (attributeType == AttributeTypeCore.DeltaDin6175Part2)
        {
            throw new NotImplementedException("DeltaDin6175Part2");
        }

        // Any other type ends here, including every two-sided type that GetTwoSidedToleranceSet
        // handles; the display name shows which type was requested.
        throw new NotImplementedException(attributeType.DisplayName);
    }

    /// <summary>
    /// Always passes the bounds in the order upper outer, upper inner, lower inner, lower outer.
    /// Example: for DeltaL with UL = 2, ULI = 1.5, LLI = -1.5 and LL = -2, the set is built from 2,
    /// 1.5, -1.5 and -2. Nothing here checks that the four values are ordered or set. LowerInner
    /// and LowerOuter throw if their value is NaN.
    /// </summary>
    public TwoSidedToleranceSet GetTwoSidedToleranceSet(AttributeTypeCore attributeType)
    {
        if (attributeType == AttributeTypeCore.DeltaL)
        {
            return new TwoSidedToleranceSet(new UpperOuter(UL), new UpperInner(ULI), new LowerInner(LLI),
                new LowerOuter(LL));
        }

        if (attributeType == AttributeTypeCore.DeltaA)
        {
            return new TwoSidedToleranceSet(new UpperOuter(Ua), new UpperInner(UaI), new LowerInner(LaI),
                new LowerOuter(La));
        }

        if (attributeType == AttributeTypeCore.DeltaB)
        {
            return new TwoSidedToleranceSet(new UpperOuter(Ub), new UpperInner(UbI), new LowerInner(LbI),
                new LowerOuter(Lb));
        }

        if (attributeType == AttributeTypeCore.DeltaC)
        {
            return new TwoSidedToleranceSet(new UpperOuter(UC), new UpperInner(UCI), new LowerInner(LCI),
                new LowerOuter(LC));
        }

        if (attributeType == AttributeTypeCore.DeltaH)
        {
            return new TwoSidedToleranceSet(new UpperOuter(Uh), new UpperInner(UhI), new LowerInner(LhI),
                new LowerOuter(Lh));
        }

        if (attributeType == AttributeTypeCore.DeltaX)
        {
            return new TwoSidedToleranceSet(new UpperOuter(UX), new UpperInner(UXI), new LowerInner(LXI),
                new LowerOuter(LX));
        }

        if (attributeType == AttributeTypeCore.DeltaY)
        {
            return new TwoSidedToleranceSet(new UpperOuter(UY), new UpperInner(UYI), new LowerInner(LYI),
                new LowerOuter(LY));
        }

        if (attributeType == AttributeTypeCore.DeltaZ)
        {
            return new TwoSidedToleranceSet(new UpperOuter(UZ), new UpperInner(UZI), new LowerInner(LZI),
                new LowerOuter(LZ));
        }

        if (attributeType == AttributeTypeCore.DensityStatusEValue)
        {
            return new TwoSidedToleranceSet(new UpperOuter(UDensityIsoE), new UpperInner(UDensityIsoEI),
                new LowerInner(LDensityIsoEI), new LowerOuter(LDensityIsoE));
        }

        if (attributeType == AttributeTypeCore.DeltaDensityIsoE)
        {
            return new TwoSidedToleranceSet(new UpperOuter(UDeltaDensityIsoE), new UpperInner(UDeltaDensityIsoEI),
                new LowerInner(LDeltaDensityIsoEI), new LowerOuter(LDeltaDensityIsoE));
        }

        if (attributeType == AttributeTypeCore.BrillianceIndex)
        {
            return new TwoSidedToleranceSet(new UpperOuter(UBrillianceIndex), new UpperInner(UBrillianceIndexI),
                new LowerInner(LBrillianceIndexI), new LowerOuter(LBrillianceIndex));
        }

        if (attributeType == AttributeTypeCore.DeltaBrillianceIndex)
        {
            return new TwoSidedToleranceSet(new UpperOuter(UDeltaBrillianceIndex),
                new UpperInner(UDeltaBrillianceIndexI), new LowerInner(LDeltaBrillianceIndexI),
                new LowerOuter(LDeltaBrillianceIndex));
        }

        if (attributeType == AttributeTypeCore.Gloss)
        {
            return new TwoSidedToleranceSet(new UpperOuter(UGloss), new UpperInner(UGlossI), new LowerInner(LGlossI),
                new LowerOuter(LGloss));
        }

        if (attributeType == AttributeTypeCore.SurfaceTemperature)
        {
            return new TwoSidedToleranceSet(new UpperOuter(USurfaceTemperature),
                new UpperInner(USurfaceTemperatureI), new LowerInner(LSurfaceTemperatureI),
                new LowerOuter(LSurfaceTemperature));
        }

        // Unmapped types throw here, including each one-sided type from GetOneSidedToleranceSet.
        throw new NotImplementedException(attributeType.DisplayName);
    }

    /// <summary>
    /// Converts the names from LimitsOrderNameArray in written order and builds a new read-only
    /// list on every read. Blank entries are skipped and an entry whose conversion throws is
    /// silently dropped, so the list can be shorter than the name array. Entries are not trimmed,
    /// and duplicates stay.
    /// </summary>
    public ReadOnlyList<DELTA_TYPE> LimitsOrderAsEnums
    {
        get
        {
            var list = new List<DELTA_TYPE>();
            foreach (var orderName in LimitsOrderNameArray)
            {
                try
                {
                    // RemoveEmptyEntries keeps whitespace-only pieces such as the middle one in
                    // "a, ,b", so they are caught here before conversion.
                    if (string.IsNullOrWhiteSpace(orderName))
                    {
                        continue;
                    }

                    // Conversion sits inside the try so that one bad name cannot stop the
                    // remaining names from being read.
                    var convert = EnumConverter<DELTA_TYPE, string>.Convert(orderName);
                    list.Add(convert);
                }
                catch (Exception)
                {
                    //ignore
                }
            }

            return new ReadOnlyList<DELTA_TYPE>(list);
        }
    }

    /// <summary>
    /// Splits LimitsOrder on commas and drops empty pieces. Example: "x,,y, " gives "x", "y" and "
    /// ", because the doubled comma yields nothing but the trailing space is not empty. A null
    /// LimitsOrder, or any exception, gives an empty array, and each read returns a new array.
    /// </summary>
    public string[] LimitsOrderNameArray
    {
        get
        {
            try
            {
                if (LimitsOrder == null)
                {
                    return [];
                }
                else
                {
                    return LimitsOrder.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                }
            }
            catch (Exception)
            {
                return [];
            }
        }
    }

    /// <summary>
    /// Passes DefaultLimit untrimmed to the converter. Null, blank or unconvertible text all give
    /// DELTA_TYPE.UNKNOWN, so a caller cannot tell a missing default from an unrecognised one.
    /// </summary>
    public DELTA_TYPE DefaultLimitAsDeltaType
    {
        get
        {
            if (string.IsNullOrWhiteSpace(DefaultLimit))
            {
                return DELTA_TYPE.UNKNOWN;
            }

            try
            {
                var convert = EnumConverter<DELTA_TYPE, string>.Convert(DefaultLimit);
                return convert;
            }
            catch (Exception)
            {
                return DELTA_TYPE.UNKNOWN;
            }
        }
    }
}
