/*
 * Holds the density reference chosen for the delta density attribute, plus the digit count for
 * manual densities. The constructor fills References with the selectable reference entries, each
 * pairing an enum value with a localized name. The readable text then finds the entry for
 * Reference in that list.
 */
using System;
using System.Globalization;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters;

public class ParameterDeltaDensity : IAttributeParameters
{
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

    public ParameterDeltaDensity(DensityReferenceEnum reference)
    {
        // The list holds two entries, Target and Manual.
        References = new ImprovedObservableCollection<DeltaReference>
        {
            new(DensityReferenceEnum.Target, LiteralsResx.TARGET),
            new(DensityReferenceEnum.Manual, LiteralsResx.MANUAL),
        };
        
        Reference = reference;
    }
    public Guid AttributeTypeOid => AttributeType.DeltaDensity.AttributeOid;

    public string GetHeaderAppendix(AttributeType attributeType, int decimals)
    {
        // This attribute adds no header suffix.
        return "";
    }

    [TransientAttribute]
    public ImprovedObservableCollection<DeltaReference> References { get; }

    public DensityReferenceEnum Reference { get; set; }

    public int? NumDecimalsForManualDensity
    {
        // A null backing field is replaced by 2 on the first read, so the getter never returns
        // null.
        get => numDecimalsForManualDensity ??= 2;
        set => numDecimalsForManualDensity = value;
    }

    public int GetNumDecimalsForManualDensityOrDefault()
    {
        return NumDecimalsForManualDensity ?? 2;
    }

    public string ToReadableContent()
    {
        var format = "Density reference: {0}";
        // For example, with Reference set to Manual the text reads "Density reference: " followed
        // by the localized MANUAL literal.
        return ToReadableContent(format, CultureInfo.CurrentCulture);
    }

    public string ToReadableContent(string format, IFormatProvider provider)
    {
        return string.Format(provider, format,
            GetReferenceMethodName());
    }

    private string GetReferenceMethodName()
    {
        // First throws InvalidOperationException unless Reference matches one entry in References.
        return References.First(x => x.DensityReference == Reference).Name;
    }

    private int? numDecimalsForManualDensity;
}
