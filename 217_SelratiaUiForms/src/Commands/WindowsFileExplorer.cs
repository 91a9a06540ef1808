/*
 * Opens a path through Windows Explorer, either as if it were double-clicked or with the item
 * selected in its folder.
 */
using System.Diagnostics;
using Selratia.Domain.Commands;
using Selratia.Ui.Commands;

namespace Selratia.Ui.Forms.Commands
{
    public class WindowsFileExplorer : IFileManager
    {
        private const string FileExplorerProcessName = "explorer.exe";

        public void OpenWithDefaultProgram(string path)
        {
            // The returned Process is disposed at once. This releases the handle only and does not
            // wait for Explorer.
            using (Process.Start(FileExplorerProcessName, path))
            {
            }
        }

        public void RevealInExplorer(string path)
        {
            // The /select switch with a quoted path opens the parent folder with the item
            // highlighted.
            using (Process.Start(FileExplorerProcessName, "/select,\"" + path + "\""))
            {
            }
        }
    }
}
