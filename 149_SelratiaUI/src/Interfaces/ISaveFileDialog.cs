/*
 * Takes title, filter, file name and restore settings; AskForFilePath returns a nullable path.
 */
namespace Selratia.Ui.Interfaces;

public interface ISaveFileDialog
{
    void Initialize(string aTitle, string aFilter, string aFileName, bool aRestoreDirectory);
    string? AskForFilePath();
}
