/*
 * Wraps the WinForms SaveFileDialog behind ISaveFileDialog. Initialize stores the title, filter,
 * suggested file name and restore-directory flag. AskForFilePath applies them to a fresh dialog.
 * Initialize has to run first, or the dialog is shown with null settings.
 */
using System.Windows.Forms;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Forms.Dialogs
{
    public class WinFormsSaveFileDialog : ISaveFileDialog
    {
        private string title;
        private string filter;
        private string fileName;
        private bool restoreDirectory;

        public void Initialize(string aTitle, string aFilter, string aFileName, bool aRestoreDirectory)
        {
            this.title = aTitle;
            this.filter = aFilter;
            this.fileName = aFileName;
            this.restoreDirectory = aRestoreDirectory;
        }

        public string AskForFilePath()
        {
            // If the user does not confirm with OK, the result stays an empty string rather than
            // null.
            string filePath = string.Empty;

            // A new dialog is created and disposed on every call. Only the stored fields carry
            // state between calls.
            using(SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = this.title;
                saveFileDialog.Filter = this.filter;
                saveFileDialog.FileName = this.fileName;
                saveFileDialog.RestoreDirectory = this.restoreDirectory;

                if(saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    filePath = saveFileDialog.FileName;
                }

                return filePath;
            }
        }
    }
}
