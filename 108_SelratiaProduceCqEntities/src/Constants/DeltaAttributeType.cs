/*
 * A closed set of delta kinds, each pairing a chart delta enum value with a lazily read display
 * name and the core attribute types it covers. Every instance registers itself in a static lookup
 * as it is built, so FromEnum and GetAllValues see exactly the declared instances. FromEnum
 * returns Unknown for any enum value without an entry. GetAllValuesForCorrection offers a fixed
 * subset, and Default picks DeltaE.
 */
using System;
using System.Collections.Generic;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Produce.Cq.Localization;

namespace Selratia.Produce.Cq.Entities.Constants;

public class DeltaAttributeType
{
    // Declared before the instances: static initializers run in textual order, and each
    // instance's constructor registers itself here.
    private static readonly Dictionary<CieLabChartDeltaTypeEnum, DeltaAttributeType> Dictionary = new();

    /// <summary>
    /// None and Unknown pass no core attribute types, so their AttributeTypesCore is an empty
    /// array.
    /// </summary>
    public static readonly DeltaAttributeType None = new(CieLabChartDeltaTypeEnum.NONE, () => LiteralsResx.NONE);
    public static readonly DeltaAttributeType Unknown = new(CieLabChartDeltaTypeEnum.UNKNOWN, () => LiteralsResx.UNKNOWN);


    public static readonly DeltaAttributeType DeltaE = new(CieLabChartDeltaTypeEnum.DeltaE, () => LiteralsResx.Delta_dE,
        AttributeTypeCore.DeltaE);

    public static readonly DeltaAttributeType DeltaE2000 = new(CieLabChartDeltaTypeEnum.DeltaE2000,
        () => LiteralsResx.Delta_E00, AttributeTypeCore.DeltaE2000DeltaE);

    public static readonly DeltaAttributeType DeltaECmc = new(CieLabChartDeltaTypeEnum.DeltaECmc,
        () => LiteralsResx.Delta_CMC, AttributeTypeCore.DeltaECmc);


    public static readonly DeltaAttributeType DeltaE94 = new(CieLabChartDeltaTypeEnum.DeltaE94,
        () => LiteralsResx.Delta_E94, AttributeTypeCore.DeltaE94DeltaE);


    /// <summary>
    /// Multi-component deltas list one core type per axis, three here for L, a and b.
    /// </summary>
    public static readonly DeltaAttributeType DeltaLab =
        new(CieLabChartDeltaTypeEnum.DeltaLab, () => LiteralsResx.DeltaLab, AttributeTypeCore.DeltaL,
            AttributeTypeCore.DeltaA, AttributeTypeCore.DeltaB);

    public static readonly DeltaAttributeType DeltaLch =
        new(CieLabChartDeltaTypeEnum.DeltaLch, () => LiteralsResx.DeltaLch, AttributeTypeCore.DeltaL,
            AttributeTypeCore.DeltaC,
            AttributeTypeCore.DeltaH);

    public static readonly DeltaAttributeType DeltaEHunter = new(CieLabChartDeltaTypeEnum.Hunter,
        () => LiteralsResx.Delta_dE_Hunter,
        AttributeTypeCore.DeltaEHunterDeltaE);

    public static readonly DeltaAttributeType DeltaEFmc2 =
        new(CieLabChartDeltaTypeEnum.FMC2, () => LiteralsResx.Delta_FMC2,
            AttributeTypeCore.DeltaEFmc2);

    private DeltaAttributeType(CieLabChartDeltaTypeEnum cieLabChartDeltaType, Func<string> displayNameDelegate,
        params AttributeTypeCore[] attributeTypesCore)
    {
        CieLabChartDeltaType = cieLabChartDeltaType;
        DisplayNameDelegate = displayNameDelegate;
        AttributeTypesCore = attributeTypesCore;

        // Dictionary.Add throws on a repeated enum value, so two instances sharing one enum value
        // would make type initialization fail.
        Dictionary.Add(CieLabChartDeltaType, this);
    }

    public CieLabChartDeltaTypeEnum CieLabChartDeltaType { get; }

    private Func<string> DisplayNameDelegate { get; }

    public AttributeTypeCore[] AttributeTypesCore { get; }

    /// <summary>
    /// Invokes the delegate on every read, so the text comes from the resource property at that
    /// moment, not at construction.
    /// </summary>
    public string DisplayName => DisplayNameDelegate();

    public static DeltaAttributeType FromEnum(CieLabChartDeltaTypeEnum deltaType)
    {
        // Example: NONE maps to None, while an enum value with no declared instance falls back to
        // Unknown rather than null.
        return Dictionary.TryGetValue(deltaType, out DeltaAttributeType result) ? result : Unknown;
    }

    public static DeltaAttributeType[] GetAllValuesForCorrection()
    {
        return new[] { DeltaE2000, DeltaE };
    }

    public static IReadOnlyCollection<DeltaAttributeType> GetAllValues()
    {
        return Dictionary.Values;
    }

    public static DeltaAttributeType Default()
    {
        return DeltaE;
    }

    public override string ToString()
    {
        return CieLabChartDeltaType.ToString();
    }
}
