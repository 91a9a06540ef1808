// used by 138 (DbConnectionFileService); 134 (ImageLoader) and 159 (AboutBox, standard search) use further FILES members.
namespace Selratia.Domain.WinForms.Constants;

/// <summary>
/// Names of the desktop's own files.
/// </summary>
public static class FILES
{
    // The old XML database preferences file (a DatabaseDS) is named nowhere in the code; this is the plainest name, after UIForms.xml and DataBrowserSettings.xml.
    public const string DATABASE_PREFERENCES_FILE = "DatabasePreferences.xml";
}
