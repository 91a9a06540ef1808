/*
 * Models the chart delta types as a fixed set of static instances. Each instance pairs a delta
 * attribute type, an enum value and a display name that is read on demand. Every constructor call
 * registers its instance in a static lookup keyed by the enum, so FromEnumOrDefault and
 * AllCieLabChartDeltaTypes see the full set once static initialization finishes. EnoughLimits and
 * GetAttributeTypes both read the core attribute types of the wrapped delta attribute type.
 */
using System;
using System.Collections.Generic;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Localization;

namespace Selratia.Produce.Cq.Entities.Constants;

public class CieLabChartDeltaType
{
    /// <summary>
    /// This must stay declared above the instance fields. Static initializers run in textual order
    /// and each constructor adds to this dictionary, so if it came later it would still be null.
    /// </summary>
    private static readonly Dictionary<CieLabChartDeltaTypeEnum, CieLabChartDeltaType> Dictionary = [];

    public static readonly CieLabChartDeltaType DeltaE =
        new(Entities.Constants.DeltaAttributeType.DeltaE, CieLabChartDeltaTypeEnum.DeltaE, () => LiteralsResx.Delta_dE);

    public static readonly CieLabChartDeltaType DeltaE2000 = new(Entities.Constants.DeltaAttributeType.DeltaE2000,
        CieLabChartDeltaTypeEnum.DeltaE2000, () => LiteralsResx.Delta_E00);

    public static readonly CieLabChartDeltaType DeltaECmc = new(Entities.Constants.DeltaAttributeType.DeltaECmc,
        CieLabChartDeltaTypeEnum.DeltaECmc, () => LiteralsResx.Delta_CMC);

    public static readonly CieLabChartDeltaType DeltaE94 = new(Entities.Constants.DeltaAttributeType.DeltaE94,
        CieLabChartDeltaTypeEnum.DeltaE94, () => LiteralsResx.Delta_E94);

    public static readonly CieLabChartDeltaType DeltaLab = new(Entities.Constants.DeltaAttributeType.DeltaLab,
        CieLabChartDeltaTypeEnum.DeltaLab, () => LiteralsResx.DeltaLab);

    public static readonly CieLabChartDeltaType DeltaLch = new(Entities.Constants.DeltaAttributeType.DeltaLch,
        CieLabChartDeltaTypeEnum.DeltaLch, () => LiteralsResx.DeltaLch);

    private static readonly CieLabChartDeltaType[] CieLabChartDeltaTypesFor3D = [DeltaE, DeltaE2000, DeltaECmc, DeltaE94];

    private DeltaAttributeType DeltaAttributeType { get; }
    public CieLabChartDeltaTypeEnum TypeEnum { get; }
    /// <summary>
    /// The constructor is private, so only the six static fields create instances. A second
    /// instance with the same enum value would make Dictionary.Add throw.
    /// </summary>
    private CieLabChartDeltaType(DeltaAttributeType deltaAttributeType, CieLabChartDeltaTypeEnum cieLabChartDeltaType, Func<string> displayNameDelegate)
    {
        DeltaAttributeType = deltaAttributeType;
        DisplayNameDelegate = displayNameDelegate;
        TypeEnum = cieLabChartDeltaType;
        Dictionary.Add(cieLabChartDeltaType, this);
    }

    private Func<string> DisplayNameDelegate { get; }
    /// <summary>
    /// The delegate runs on every read, so the text comes from the resource class at that moment,
    /// not at type initialization.
    /// </summary>
    public string DisplayName => DisplayNameDelegate();
    /// <summary>
    /// Returns true when every core attribute oid of this type appears among the given oids. Extra
    /// or repeated oids are ignored, and an empty core list gives true.
    /// </summary>
    public bool EnoughLimits(IEnumerable<Guid> attributeTypeOids)
    {
        var attributeTypeOidsHashSet = new HashSet<Guid>();
        foreach (var oid in attributeTypeOids)
        {
            attributeTypeOidsHashSet.Add(oid);
        }

        foreach (var typeCore in DeltaAttributeType.AttributeTypesCore)
        {
            if(!attributeTypeOidsHashSet.Contains(typeCore.AttributeOid))
                return false;
        }

        return true;
    }

    public static CieLabChartDeltaType FromEnumOrDefault(CieLabChartDeltaTypeEnum? cieLabChartDeltaTypeEnum)
    {
        // Both a null argument and an enum value with no registered instance fall back to DeltaE.
        // For example, passing null returns DeltaE.
        return cieLabChartDeltaTypeEnum != null &&
               Dictionary.TryGetValue(cieLabChartDeltaTypeEnum.Value, out var value)
            ? value
            : Default();
    }
    public static CieLabChartDeltaType Default() => DeltaE;
    public static IReadOnlyCollection<CieLabChartDeltaType> AllCieLabChartDeltaTypes() => Dictionary.Values;
    /// <summary>
    /// This is a fixed subset of four types; DeltaLab and DeltaLch are left out.
    /// </summary>
    public static IReadOnlyCollection<CieLabChartDeltaType> AllCieLabChartDeltaTypesFor3D() => CieLabChartDeltaTypesFor3D;
    public AttributeTypeCore[] GetAttributeTypes() => DeltaAttributeType.AttributeTypesCore;
}
