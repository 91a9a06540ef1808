/*
 * Pastes a QC job from clipboard text into a QC job folder. The text is expected to be a type
 * marker, a '|', and then compressed XML. Execute checks the folder and the marker before storing
 * the job. UpdateEnabling enables the command only when the clipboard holds text of that shape.
 */
using System;
using System.ComponentModel;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Client;

using Selratia.DataBrowser;
using Selratia.Domain.Constants;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandPasteQC : CommandQC
		{
		/// <summary>
		/// Protected, so derived commands can change the folder type that Execute accepts.
		/// </summary>
		protected FolderType folderType = FolderType.QcJobFolder;
		/// <summary>
		/// Must equal the text before the first '|' for a paste or enabling to happen.
		/// </summary>
		protected string clipboardType = "{94A0501C-74FA-4653-9084-8816E6542BAF}";

		public CommandPasteQC(string name) : base(name)
			{
			}

        public static string? ClipboardString
			{
			get
				{
				// Returns null when the clipboard has no text format; otherwise it returns the
				// text with surrounding whitespace trimmed.
				System.Windows.Forms.IDataObject iData = Clipboard.GetDataObject();
				if (iData != null && iData.GetDataPresent(DataFormats.Text))
					{
					return ((string) Clipboard.GetDataObject()?.GetData(DataFormats.Text))?.Trim();
					}
				return null;
				}
			}

		public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
			{
			try
				{
				IFolder folder = ColibriBusinessObjectFactory.GetFolderIfExists(actualNode.OID);
				if (folder == null)
					{
					// Returns false only when the node's OID names no existing folder or a folder
					// of another type. A clipboard that does not match, or a failure shown to the
					// user, still returns true.
					return false;
					}

				if (folder.FolderType != folderType)
					{
					return false;
					}

				string clipboardString = ClipboardString;
				if (!string.IsNullOrEmpty(clipboardString))
					{
					string[] parts = clipboardString.Split('|');
					if (parts.Length >= 2)
						{
						if (parts[0] == clipboardType)
							{
							// Everything after the first '|' is the payload, so a '|' inside the
							// data survives: "M|a|b" gives "a|b".
							string data = clipboardString.Substring(clipboardString.IndexOf('|') + 1);
							ExportQCJob export = new ExportQCJob();
							export.SetCompressedXml(data, null);
							// Passes false here, while QcJobPaste passes true.
							export.Store(folder, false);
							}
						}
					}
				}
			catch (Exception ex)
				{
				MessageBoxHelper.Instance.FatalError(ex);
				}

			return true;
			}

		public void UpdateEnabling()
			{
			string? cs = ClipboardString;

            // Cleared first, so a missing clipboard text or a different marker leaves the command
            // disabled.
            Enabled = false;

            if (cs != null)
				{
				string[] parts = cs.Split('|');
                Enabled = (parts.Length >= 2) && (parts[0] == clipboardType);
                }
			}
		}
}
