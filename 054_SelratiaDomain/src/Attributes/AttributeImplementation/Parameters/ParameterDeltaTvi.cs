using System;
using System.Globalization;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters;

/// <summary>
/// Holds the reference used for delta tone value increase, plus the digit count for a manually
/// entered nominal. The readable text picks its localized format from Reference. It then fills the
/// format with the name found in References and with the digit count.
/// </summary>
public class ParameterDeltaTvi : IAttributeParameters
{
    public enum DeltaReferenceEnum
    {
        Target,

        ManualNominal,

        Nominal_ISO12647_2,
        Cie,
    }

    public class DeltaReference
    {
        public DeltaReference(DeltaReferenceEnum tviReference, string name)
        {
            TviReference = tviReference;
            Name = name;
        }

        public DeltaReferenceEnum TviReference { get; }
        public string Name { get; }
    }

    public ParameterDeltaTvi(DeltaReferenceEnum reference)
    {
        // Three entries are listed: Target, ManualNominal and Nominal_ISO12647_2.
        References = new ImprovedObservableCollection<DeltaReference>
        {
            new(DeltaReferenceEnum.Target, LiteralsResx.TARGET),
            new(DeltaReferenceEnum.ManualNominal, LiteralsResx.ManualNominal),
            new(DeltaReferenceEnum.Nominal_ISO12647_2, LiteralsResx.NominalISO126472)
        };

        Reference = reference;
    }

    [TransientAttribute]
    public ImprovedObservableCollection<DeltaReference> References { get; }

    public DeltaReferenceEnum Reference { get; set; }


    public int GetNumDecimalsForNominalTviOrDefault()
    {
        return NumDecimalsForNominalTvi ?? 2;
    }

    public int? NumDecimalsForNominalTvi
    {
        // The first read of a null field stores 2, so the value is never null.
        get => numDecimalsForNominalTvi ??= 2;
        set => numDecimalsForNominalTvi = value;
    }

    public Guid AttributeTypeOid => AttributeType.DeltaToneValueIncrease.AttributeOid;

    public string GetHeaderAppendix(AttributeType attributeType, int decimals)
    {
        return "";
    }

    public string ToReadableContent()
    {
        // Only ManualNominal uses the format that also shows the nominal digit count, since the
        // digits only matter for a manual nominal.
        var format = Reference == DeltaReferenceEnum.ManualNominal ? LiteralsResx.DeltaTviReference0AndDigitsForNominalTvi1 : LiteralsResx.DeltaTviReference0;
        return ToReadableContent(format, CultureInfo.CurrentCulture);
    }

    public string ToReadableContent(string format, IFormatProvider provider)
    {
        // Both arguments are always passed. string.Format ignores the digit count when the format
        // only uses placeholder {0}.
        return string.Format(provider, format,
            GetName(Reference),
            GetNumDecimalsForNominalTviOrDefault());
    }

    private string GetName(DeltaReferenceEnum method)
    {
        // First throws InvalidOperationException when the given reference has no entry in
        // References.
        return References.First(x => x.TviReference == method).Name;
    }

    private int? numDecimalsForNominalTvi;
}
