/*
 * Imports XML into the selected folder and picks the importer by the folder type. Template and
 * result folders go through XmLtoRecipe, standard and catalog folders through
 * XmLtoSampleWithAsking, and QC job folders through XmlToQcJob, and each result is shown in an
 * ImportExportReportForm. Any other folder type does nothing. The node overload returns null on
 * every path, and exceptions are shown as a fatal error. The grid overload returns true whatever
 * happened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Ui.Message.Windows;
using Selratia.Client;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportUI;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandImportEnterprise : CommandBase
		{
        public CommandImportEnterprise(string name) : base(name)
			{

			}

        public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)			
            {
            // The folder row returned by the call is discarded.
            Execute(actualNode, worker);
            return true;
			}

        public FolderDS.FolderRow Execute(SelratiaNode actualNode, BackgroundWorker worker)
            {
            try{
				FolderDS.FolderRow folder = actualNode.FolderRow;
				ImporterExporter importer = new ImporterExporter();
				switch (folder.FolderType)
					{
					case FolderType.TemplateId:
					case FolderType.ResultId:
						{
							// XmLtoRecipe reports in filesToDelete the files it read. The dialog's
							// delete option starts from the user setting.
							ImportExportReportForm form = new ImportExportReportForm(importer.XmLtoRecipe(folder, null, null, false, string.Empty, string.Empty, out List<string> filesToDelete))
								{
									DeleteFileAfterImport = UserSettings.Instance.ImportRecipeDeleteFileAfterImport
								};
							form.ShowDialog(ColibriMainForm.Instance);

							// The option is read back after the dialog closes, so the form's final
							// value decides whether files are deleted.
							if (form.DeleteFileAfterImport)
								{
								foreach (string filename in filesToDelete)
									{
									try
										{
										// A file that cannot be deleted is logged at debug level
										// and skipped, and the remaining files are still tried.
										File.Delete(filename);
										}
									catch (Exception exception)
										{
										ServiceLocator.ObjectFactory?.Create<IColibriLogger>()?.Debug(exception);
										}
									}
								}

							break;
						}

					// The older program's restriction, tolerance, ICC3-value and flightboard folders have no folder type here.
					case FolderType.StandardId:
					case FolderType.CatalogId:
						{
						// Unlike the recipe branch, this dialog has no owner window, and the
						// background worker is handed to the importer.
						new ImportExportReportForm(importer.XmLtoSampleWithAsking(folder, worker)).ShowDialog();
						break;
						}

                    case FolderType.QcJobFolderId:
                        {
					    new ImportExportReportForm(importer.XmlToQcJob(folder, worker)).ShowDialog();

                        break;
                        }
					}
				return null;
				}
			catch (Exception ex)
				{
				MessageBoxHelper.Instance.FatalError(ex);
				}

            return null;
            }
        }
}
