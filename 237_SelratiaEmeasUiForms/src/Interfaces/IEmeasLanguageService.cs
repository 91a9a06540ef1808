/*
 * Sets and saves the user's language, or restores a saved one.
 */
namespace Selratia.Emeas.Ui.Forms.Interfaces;

public interface IEmeasLanguageService
{
    void SetUserLanguageAndSaveIt(string languageCode);
    void SetLanguageFromSavedLanguageIfDefined();
}
