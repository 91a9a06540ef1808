/*
 * Menu entry for one language choice: it runs the language-change command like any other MenuItem,
 * but works out its check mark from that same command on every read instead of keeping a fixed
 * flag.
 */
using Selratia.Ui.Commands;

namespace Selratia.Ui.Main.Models;

// Custom MenuNode class for the menu with the list of language options.
// This allows us to customize the "IsChecked" property.
public class LanguageMenuItem : MenuItem
{
    public LanguageMenuItem(ChangeLanguageCommand command, bool externalLinkButton = false, string? keyboardShortcut = null, bool isRightAligned = false, string? imageCssClass = null, string? fontAwesomeCssClass = null, bool isChecked = false, bool isIncludedInLite = false)
        : base(command, externalLinkButton, keyboardShortcut, isRightAligned, imageCssClass, fontAwesomeCssClass, isChecked, isIncludedInLite: isIncludedInLite)
    {
        changeLanguageCommand = command;
    }

    private readonly ChangeLanguageCommand changeLanguageCommand;

    public override bool IsChecked
    {
        get
        {
            // A null current culture becomes an empty string, and both codes are lowercased, so
            // "de" from a de-DE culture matches a language code of "DE".
            var currentCultureTwoLetterCode = changeLanguageCommand.GetCurrentCulture()?.TwoLetterISOLanguageName.ToLowerInvariant() ?? "";
            var menuItemCulture = changeLanguageCommand.GetColibriLanguage().LanguageCode.ToLowerInvariant();
            return currentCultureTwoLetterCode.Equals(menuItemCulture);
        }
    }
}
