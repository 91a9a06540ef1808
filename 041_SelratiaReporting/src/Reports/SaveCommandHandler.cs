/*
 * Handles the report designer's save commands by writing the panel's current layout as XML bytes
 * into report settings and saving them. Save writes into the existing settings; it saves directly
 * when they already sit in a job or folder, and otherwise asks for a folder and name through the
 * dialog. SaveAs does the same on a clone, then points the original settings object at the clone's
 * data set and row. Both paths return without marking the panel saved when the dialog gives an
 * empty folder id.
 */
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using DevExpress.XtraReports.UserDesigner;
using System.IO;

namespace Selratia.Reporting.Reports
{
	public class SaveCommandHandler : ICommandHandler
	{
		private readonly XRDesignPanel panel;
		private readonly ReportSettingsImpl reportSettingsImpl;
		private readonly ISaveReportTemplateForm saveReportTemplateForm;

		public SaveCommandHandler(XRDesignPanel panel, ReportSettingsImpl reportSettingsImpl, ISaveReportTemplateForm saveReportTemplateForm)
		{
			this.panel = panel;
			this.reportSettingsImpl = reportSettingsImpl;
			this.saveReportTemplateForm = saveReportTemplateForm;

			// The same form instance is shown with ShowDialog by every Save and SaveAs call.
			this.saveReportTemplateForm.HideOnClose = true;
		}

		public virtual void HandleCommand(ReportCommand command, object[] args)
		{
			if (command == ReportCommand.SaveFile)
				Save();
			else if (command == ReportCommand.SaveFileAs)
				SaveAs();
		}

		public virtual bool CanHandleCommand(ReportCommand command, ref bool useNextHandler)
		{
			// Claims SaveFile, SaveFileAs and OpenFile and passes every other command to the next
			// handler. HandleCommand takes no action for OpenFile, yet OpenFile does not reach
			// later handlers.
			useNextHandler = (command != ReportCommand.SaveFile)
				&& (command != ReportCommand.SaveFileAs)
				&& (command != ReportCommand.OpenFile);
			return !useNextHandler;
		}

		private void Save()
		{
			MemoryStream memoryStream = new MemoryStream();
			panel.Report.SaveLayoutToXml(memoryStream);
			// ToArray returns only the bytes of the written layout.
			reportSettingsImpl.ReportSettingsRow.ReportDesign = memoryStream.ToArray();

			// Settings already placed in a job or folder are saved in place, with no dialog.
			if (reportSettingsImpl.IsInJobOrFolder())
			{
				reportSettingsImpl.Save();
			}
			else
			{
				saveReportTemplateForm.ReportTemplateName = reportSettingsImpl.Name;

				saveReportTemplateForm.ShowDialog();
				if (saveReportTemplateForm.FolderOid == System.Guid.Empty) return;//do not save

				System.Guid folderOid = saveReportTemplateForm.FolderOid;
				string name = saveReportTemplateForm.ReportTemplateName;

				IFolder folder = (IFolder)ColibriBusinessObjectFactory.GetFolderIfExists(folderOid);
				// Removing the settings from all folders before adding them leaves them in the
				// chosen folder only.
				reportSettingsImpl.RemoveFromAllFolders();
				reportSettingsImpl.AddToFolder(folder);
				reportSettingsImpl.Name = name;

				reportSettingsImpl.Save();
				OpenFoldersKeeper.Instance.SetLastSelectedItem(folder.OID, reportSettingsImpl.OID);
			}

			panel.ReportState = ReportState.Saved;
		}

		private void SaveAs()
		{
			MemoryStream memoryStream = new MemoryStream();
			panel.Report.SaveLayoutToXml(memoryStream);

			// Only the clone receives the new layout, so a cancelled dialog leaves the original
			// settings as they were.
			ReportSettingsImpl reportSettingsClone = reportSettingsImpl.Clone();
			reportSettingsClone.ReportSettingsRow.ReportDesign = memoryStream.ToArray();

			saveReportTemplateForm.ReportTemplateName = reportSettingsClone.Name;

			saveReportTemplateForm.ShowDialog();
			if (saveReportTemplateForm.FolderOid == System.Guid.Empty) return;//do not save

			System.Guid folderOid = saveReportTemplateForm.FolderOid;
			string name = saveReportTemplateForm.ReportTemplateName;

			IFolder folder = (IFolder)ColibriBusinessObjectFactory.GetFolderIfExists(folderOid);
			reportSettingsClone.RemoveFromAllFolders();
			reportSettingsClone.AddToFolder(folder);
			reportSettingsClone.Name = name;

			reportSettingsClone.Save();
			OpenFoldersKeeper.Instance.SetLastSelectedItem(folder.OID, reportSettingsImpl.OID);

			panel.ReportState = ReportState.Saved;
			// After a successful save, the original settings adopt the clone's data set and row,
			// so later Save calls write to the new copy.
			reportSettingsImpl.ReportSettingsDs = reportSettingsClone.ReportSettingsDs;
			reportSettingsImpl.ReportSettingsRow = reportSettingsClone.ReportSettingsRow;
		}
	}
}
