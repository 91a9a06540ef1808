/*
 * Immutable record of a two-letter language code and its display name, compared by value.
 */
namespace Selratia.Ui.CustomPropertyEditor.Models;

public record ColibriLanguageUiModel(string Iso639TwoLetterCode, string DisplayName);
