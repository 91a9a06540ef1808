
namespace Selratia.CustomProperties.Domain.ValueTypes;

/// <summary>
/// Represents a translation text.
/// </summary>
public record TranslationText
    : EmptyString
{
    /// <summary>
    /// A null text becomes an empty string, so this type never holds null.
    /// </summary>
    public TranslationText(string text)
        : base(new EmptyString(text ?? string.Empty))
    {
    }
}
