/*
 * Two path-based file actions: open with the default program, or reveal in explorer.
 */
namespace Selratia.Ui.Commands
{
    public interface IFileManager
    {
        void OpenWithDefaultProgram(string path);
        void RevealInExplorer(string path);
    }
}
