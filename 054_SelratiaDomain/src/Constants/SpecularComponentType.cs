using Selratia.Framework.Architecture;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

/// <summary>Cumulative class for SpecularComponentType. Provides additional information and methods for SpecularComponentTypeEnum.</summary>
public class SpecularComponentType
{
    /// <summary>Gets a dictionary mapping <see cref="SpecularComponentTypeEnum" />s onto instances of this type.</summary>
    private static readonly Dictionary<SpecularComponentTypeEnum, SpecularComponentType> Dictionary = [];

    /// <summary>The Undefined <see cref="SpecularComponentTypeEnum" /> mapped instance.</summary>
    public static readonly SpecularComponentType Undefined = new(SpecularComponentTypeEnum.Undefined, () => LiteralsResx.UNDEFINED);

    /// <summary>The Specular Component Excluded <see cref="SpecularComponentTypeEnum" /> mapped instance.</summary>
    public static readonly SpecularComponentType Sce = new(SpecularComponentTypeEnum.Sce, () => LiteralsResx.SPEX);

    /// <summary>The Specular Component Included <see cref="SpecularComponentTypeEnum" /> mapped instance.</summary>
    public static readonly SpecularComponentType Sci = new(SpecularComponentTypeEnum.Sci, () => LiteralsResx.SPIN);

    /// <summary>Initialize a new instance of the <see cref="SpecularComponentType" /> class.</summary>
    private SpecularComponentType(
        SpecularComponentTypeEnum specularComponentTypeEnum,
        Func<string> displayNameDelegate)
    {
        // Rejects a missing delegate early, since DisplayName would otherwise fail only when first
        // read.
        Check.ArgumentNullCheck(displayNameDelegate, nameof(displayNameDelegate), ".ctor");

        DisplayNameDelegate = displayNameDelegate;
        Enum = specularComponentTypeEnum;

        // The dictionary is declared above the instances, so it already exists here; a duplicate
        // enum would throw.
        Dictionary.Add(Enum, this);
    }

    /// <summary> Gets the corresponding specular component type enum value.</summary>
    [Transient(PropertyAlias = "En")]
    public SpecularComponentTypeEnum Enum { get; }

    /// <summary> Gets delegate to get the multilingual <see cref="DisplayName" />.</summary>
    private Func<string> DisplayNameDelegate { get; }

    /// <summary> Gets the name used for representation in the UI.</summary>
    [Transient(PropertyAlias = "DiNa")]
    public string DisplayName => DisplayNameDelegate.Invoke();

    /// <summary>Gets the default <see cref="SpecularComponentType" />.</summary>
    /// <returns>
    ///   The <see cref="Undefined" /> SpecularComponentType.
    /// </returns>
    private static SpecularComponentType Default()
    {
        return Undefined;
    }
    /// <summary>Gets the <see cref="SpecularComponentType" /> for specified enum value.</summary>
    /// <returns>
    ///   SpecularComponentType or the <see cref="Undefined" /> SpecularComponentType if specularComponentTypeEnum
    ///   is null or the enum value is not defined.
    /// </returns>
    public static SpecularComponentType FromEnumOrDefault(SpecularComponentTypeEnum? specularComponentTypeEnum)
    {
        // Null is treated the same as an unknown value.
        return specularComponentTypeEnum is null
            ? Default()
            : FromEnumOrDefault(specularComponentTypeEnum.Value);
    }

    /// <summary>Gets the <see cref="SpecularComponentType" /> for specified enum value.</summary>
    /// <returns>
    ///   SpecularComponentType or the <see cref="Undefined" /> SpecularComponentType if specularComponentTypeEnum
    ///   is null or the enum value is not defined.
    /// </returns>
    private static SpecularComponentType FromEnumOrDefault(SpecularComponentTypeEnum specularComponentTypeEnum)
    {
        // Unregistered enum values fall back to Undefined, so this lookup never returns null.
        return Dictionary.TryGetValue(specularComponentTypeEnum, out var ret) ? ret : Default();
    }
}
