using Selratia.Domain.Localization;

namespace Selratia.Ui.ImportExport.Smnx;

/// <summary>
///     Represents an item in a language selection list, containing an identifier and a display name.
/// </summary>
public record LanguageItem(string Id, string DisplayName);
