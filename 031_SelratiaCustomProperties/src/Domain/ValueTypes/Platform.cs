namespace Selratia.CustomProperties.Domain.ValueTypes;

/// <summary>
/// Represents a specific Platform.
/// </summary>
public record Platform(
    string Id)
    : NonEmptyString(Id)
{
}
