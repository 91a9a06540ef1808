namespace Selratia.Domain.Abstractions;

/// <summary>
/// How a migrated property's value is worked out for rows stored before the property existed.
/// None means the property's fixed default value is used.
/// </summary>
public enum DefaultValueCalculationTypeEnum
{
    None,
    GetMaxDefaultStringValue,
    UtcNow
}
