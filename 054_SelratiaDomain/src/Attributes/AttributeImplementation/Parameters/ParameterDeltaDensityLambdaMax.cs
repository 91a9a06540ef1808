/*
 * Holds the density reference for the lambda-max delta density attribute. It has the same shape as
 * the delta density parameters but uses its own nested enum and reference types. It keeps a
 * separate digit count, and its readable text is always empty.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters;

public class ParameterDeltaDensityLambdaMax : IAttributeParameters
{
    /// <summary>
    /// Both overloads return an empty string, so format and provider are ignored.
    /// </summary>
    public string ToReadableContent() => string.Empty;
    public string ToReadableContent(string format, IFormatProvider provider) => string.Empty;

    public enum DensityReferenceEnum
    {
        Target,
        Manual,
        D65,
    }

    public class DeltaReference
    {
        public DeltaReference(DensityReferenceEnum densityReference, string name)
        {
            DensityReference = densityReference;
            Name = name;
        }

        public DensityReferenceEnum DensityReference { get; }
        public string Name { get; }
    }

    public ParameterDeltaDensityLambdaMax(DensityReferenceEnum reference)
    {
        // The selectable list holds Target and Manual. The constructor does not check that the
        // reference argument is among them.
        References = new ImprovedObservableCollection<DeltaReference>
        {
            new(DensityReferenceEnum.Target, LiteralsResx.TARGET),
            new(DensityReferenceEnum.Manual, LiteralsResx.MANUAL),
        };

        Reference = reference;
    }

    public Guid AttributeTypeOid => AttributeType.DeltaDensityLambdaMax.AttributeOid;

    /// <summary>
    /// This attribute adds no header suffix.
    /// </summary>
    public string GetHeaderAppendix(AttributeType attributeType, int decimals)
    {
        return "";
    }

    [TransientAttribute]
    public ImprovedObservableCollection<DeltaReference> References { get; }

    public DensityReferenceEnum Reference { get; set; }

    public int? NumDecimalsForManualDensityLambdaMax
    {
        // Reading stores and returns 2 when the field is null, so assigning null simply restores
        // the default of 2.
        get => numDecimalsForManualDensityLambdaMax ??= 2;
        set => numDecimalsForManualDensityLambdaMax = value;
    }

    public int GetNumDecimalsForManualDensityOrDefault()
    {
        return NumDecimalsForManualDensityLambdaMax ?? 2;
    }

    private int? numDecimalsForManualDensityLambdaMax;
}
