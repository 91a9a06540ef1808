/*
 * Shows a modal folder picker limited to the given folder types and returns the chosen folder's
 * id. The id is also kept in a static field so it can be read once more through
 * GetAndResetSelectedFolder. Guid.Empty means the dialog was not confirmed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using DevExpress.XtraEditors;

namespace Selratia.DataBrowser.SelectionForms
{
	public class FolderSelection
	{
        private static Guid selectedFolder = Guid.Empty;

		public static Guid SelectFolder(IWin32Window parent,FolderType[] folderTypes)
		{
            // Cleared first so that a cancelled dialog does not leave the previous call's folder
            // behind.
            selectedFolder = Guid.Empty;

            FolderSelectionForm selectFolderForm = new FolderSelectionForm();
            selectFolderForm.CtrlDataBrowser.BrowseOnly(folderTypes);
            // Any folder, empty or not, is accepted, but the root itself is refused.
            selectFolderForm.FolderShouldBeEmpty = false;
			selectFolderForm.NotRootFolder = true;
			selectFolderForm.ShowDialog(parent);
            if (selectFolderForm.DialogResult == DialogResult.OK)
            {
                selectedFolder = selectFolderForm.FolderGuid;
            }
            
            return selectedFolder;
		}

        /// <summary>
        /// Fetch selected folder. If user pushed Cancel, Guid.Empty is returned.
        /// </summary>
        public static Guid GetAndResetSelectedFolder()
        {
            Guid gd = selectedFolder;
            selectedFolder = Guid.Empty;
            return gd;
        }
	}
}
