/*
 * Positional record describing a property type for consumers, with labels keyed by CultureInfo and
 * non-nullable bounds, regex and default value. CustomPropertyReadWriteModel parses MinValue and
 * MaxValue as integer lengths.
 */
using System.Globalization;

namespace Selratia.CustomProperties.Abstractions.PublishedLanguage;

public record CustomPropertyTypeReadOnlyModel(
    string PropertyTypeId,
    string DefaultLabel,
    IReadOnlyDictionary<CultureInfo, string> TranslatedLabels,
    CustomPropertyDataTypeEnum DataType,
    string MinValue,
    string MaxValue,
    IReadOnlyCollection<CustomPropertyEntityTypeEnum> Entities,
    string RegEx,
    int SortOrder,
    bool Private,
    bool Mandatory,
    string DefaultValue,
    Guid ContainerOid,
    string? ParentId,
    IReadOnlyCollection<Guid> Groups,
    string? ParentValueRegEx,
    IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel> PropertyEnumerations);
