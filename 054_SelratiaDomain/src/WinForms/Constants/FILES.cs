// used by DbConnectionFileService; ImageLoader and the classic client (AboutBox, standard search) use further FILES members.
namespace Selratia.Domain.WinForms.Constants;

/// <summary>
/// Names of the desktop's own files.
/// </summary>
public static class FILES
{
    // The old XML database preferences file (a DatabaseDS) is named nowhere in the code; this is the plainest name, after UIForms.xml and DataBrowserSettings.xml.
    public const string DATABASE_PREFERENCES_FILE = "DatabasePreferences.xml";

    // A picture in the program folder that replaces the built-in background image.
    public const string BACKGROUND_IMG_FILE = "background.png";

    // The Quick Notes drawing kept in the program folder, drawn over the background image.
    public const string QUICK_NOTES_IMG_FILE = "QuickNotes.png";

    // The standard search's last criteria (a SampleSearchDS written as XML by the search
    // form, read by the data browser), kept per user beside UIForms.xml and DataBrowserSettings.xml.
    public static string StandardSearchSettingsFile =>
        System.IO.Path.Combine(Selratia.Domain.WinForms.Services.ColibriPaths.Instance.UserConfigurationPath, "StandardSearchSettings.xml");

    // The About box's credits page, an RTF document in the program folder; without it the page stays empty.
    public const string CREDITS_FILE = "Credits.rtf";
}
