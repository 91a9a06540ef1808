/*
 * Holds the layout options for importing recipe files as an immutable record, given directly or
 * taken from UserSettings.
 */
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Constants;

namespace Selratia.ImportExportUI;

public record XsltSettings(
    IMPORT_FORMATS ImportFormat,
    string LineSeparator,
    string ElementSeparator,
    string MainElements,
    int IgnoreLines,
    bool UseFirstLine,
    int NumberOfLines
)
{
    /// <summary>
    /// Values are read once here; the record does not follow later setting changes.
    /// </summary>
    public XsltSettings(UserSettings userSettings) : this(
        userSettings.ImportRecipeFormat,
        userSettings.ImportRecipeLineSeparator,
        userSettings.ImportRecipeElementSeparator,
        userSettings.ImportRecipeMainElements,
        userSettings.ImportRecipeIgnoreLines,
        userSettings.ImportRecipeUseFirstLine,
        userSettings.ImportRecipeNumberOfLines)
    {
    }
}
