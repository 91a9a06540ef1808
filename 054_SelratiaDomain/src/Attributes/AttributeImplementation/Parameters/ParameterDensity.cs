/*
 * Holds the chosen density type, such as Status E, Status T or DIN, together with a selectable
 * list of types. Its readable text and header suffix are both empty.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters;

using System;

public class ParameterDensity : IAttributeParameters
{
    /// <summary>
    /// Both overloads return an empty string, whatever format and provider are given.
    /// </summary>
    public string ToReadableContent() => string.Empty;
    public string ToReadableContent(string format, IFormatProvider provider) => string.Empty;

    public enum DensityTypeEnum
    {
        StatusE,
        StatusT,
        DIN,
        StatusTAbsolute,
    }

    public class DensityType
    {
        public DensityType(DensityTypeEnum densityReference, string name)
        {
            DensityReference = densityReference;
            Name = name;
        }

        public DensityTypeEnum DensityReference { get; }
        public string Name { get; }
    }

    public Guid AttributeTypeOid => AttributeType.DeltaDensity.AttributeOid;

    /// <summary>
    /// No header suffix is added.
    /// </summary>
    public string GetHeaderAppendix(AttributeType attributeType, int decimals)
    {
        return "";
    }

    /// <summary>
    /// Density types
    /// </summary>
    [TransientAttribute]
    public ImprovedObservableCollection<DensityType> Types { get; }

    /// <summary>
    /// Density type
    /// </summary>
    public DensityTypeEnum Type { get; set; }

    public ParameterDensity(DensityTypeEnum type)
    {
        // The DIN entry uses a fixed, unlocalized name, while the other two come from localized
        // resources.
        Types = new ImprovedObservableCollection<DensityType>
        {
            new (DensityTypeEnum.StatusE, LiteralsResx.StatusE),
            new (DensityTypeEnum.StatusT, LiteralsResx.StatusT),
            new (DensityTypeEnum.DIN, "DIN"),
        };

        Type = type;
    }
}
