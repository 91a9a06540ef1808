using System.Text.Json.Serialization;
using Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// Two constructors: one derives DisplayText, one keeps the JSON value.
/// </summary>
public record IlluminantObserverDto {
    /// <summary>
    /// The illuminant-observer value.
    /// </summary>
    public IlluminantObserverEnum Value { get; init; }

    /// <summary>
    /// Display name of the illuminant-observer value.
    /// </summary>
    public string DisplayText { get; init; }

    /// <summary>
    /// Primary constructor used by C# code for API responses.
    /// </summary>
    public IlluminantObserverDto(IlluminantObserverEnum value) {
        Value = value;
        // The display name is looked up from the enum, so it always matches Value.
        DisplayText = IlluminantObserver.FromEnum(Value).DisplayName;
    }

    /// <summary>
    /// JSON deserialization constructor.
    /// </summary>
    [JsonConstructor]
    public IlluminantObserverDto(IlluminantObserverEnum value, string displayText) {
        Value = value;
        // The display text is taken as given, not looked up, so it can differ from Value.
        DisplayText = displayText;
    }
}
