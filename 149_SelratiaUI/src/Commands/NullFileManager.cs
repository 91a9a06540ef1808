/*
 * An IFileManager whose open and reveal calls ignore the given path and do nothing.
 */
namespace Selratia.Ui.Commands;

public class NullFileManager : IFileManager
{
    public void OpenWithDefaultProgram(string path)
    {
    }

    public void RevealInExplorer(string path)
    {
    }
}
