/*
 * Runs the data browser's menu commands. A bar item click goes to OnCommandItemClick, or first to
 * OnImportCommandItemClick, which loads a file's text into clipBoardString. OnCommandItemClick
 * runs the command's UserInterface step on the UI thread and then starts CommandWorker with the
 * item as its argument. CommandWorkerDoWork switches on the item's Name and executes it, sharing
 * clipBoardString, exportFileString, pastedFolderRow and pastedColorantSetRow with the rest of the
 * control. Progress reports rewrite the parent form's title, and completion ends the database-work
 * state begun at the start of DoWork. New-folder, QC template, refresh, expand and collapse
 * commands run directly on the UI thread without the worker.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Domain;
using DevExpress.XtraBars;
using Constants = Selratia.Domain.Constants;

namespace Selratia.DataBrowser
{
	public partial class CtrlDataBrowser
	{
		/// <summary>
		/// DoWork handler for CommandWorker. e.Argument is the clicked bar item passed to
		/// RunWorkerAsync, so every item routed here must derive from CommandBase and its Name must
		/// match one of the case labels exactly. An unmatched name runs nothing but still gets the
		/// begin and end work notifications. Branches that read the grid view run their Execute
		/// through CorrectDispatcher.Invoke and read its result only after Invoke returns; branches
		/// that use only the tree node or clipBoardString call Execute on the worker thread.
		/// </summary>
		private void CommandWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// In the designer no commands run, so the begin notification is skipped as well.
			if (this.DesignMode)
			{
				return;
			}

			try
			{
				this.SetCurrentThreadName("CommandWorker");
				// Waits for the main thread before any notification is sent to it;
				// OnDatabaseWorkBegin here pairs with OnDatabaseWorkEnd in
				// CommandWorkerRunWorkerCompleted.
				this.WaitOnMainThreadReady();
				TryInvoke(new EventHandler(this.OnDatabaseWorkBegin));

				// Only the base type is needed to pick a branch; each case then casts e.Argument
				// to its own command type, and a wrong pairing of name and type throws
				// InvalidCastException into the catch below.
				string itemName = ((Selratia.DataBrowser.DataBrowserCommands.CommandBase) e.Argument).Name;
				switch (itemName)
				{
					// Copy pattern used by all copy and clone branches: clear clipBoardString and
					// notify, then fill it and notify again, so listeners see an empty clipboard
					// while the command runs. This branch uses the cmdCopyColorantSet field rather
					// than e.Argument.
					case "CmdCopyColorantSet":
					{
						this.clipBoardString        = "";
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));

						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							this.clipBoardString        = this.cmdCopyColorantSet.ExecuteString(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));
					}
						break;

					case "CmdDeleteColorantSet":
					{
						DataBrowserCommands.CommandColorantSetDelete commandColorantSetDelete = (DataBrowserCommands.CommandColorantSetDelete) e.Argument;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							commandColorantSetDelete.Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.actualColorantSetObjectsList, this.CommandWorker);
						});
					}
						break;

					// A null row means nothing was pasted, and the tree is refreshed only when a
					// row came back.
					case "CmdPasteColorantSet":
					{
						// Reset first so that a paste that fails or throws does not leave the
						// previous pasted row in the field.
						this.pastedColorantSetRow   = null;

						this.pastedColorantSetRow   = ((Selratia.DataBrowser.DataBrowserCommands.CommandColorantSetPaste) e.Argument).Execute(this.clipBoardString, this.currentTreeNode, this.CommandWorker);
						if(this.pastedColorantSetRow != null)
						{
							TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
						}
					}
						break;

					// All folder types share CommandFolderDelete. The folder row and dataset come
					// from currentTreeNode, so a node must be selected.
					case "CmdDeleteFolderBacking":
					case "CmdDeleteFolderCatalog":
					case "CmdDeleteFolderCalibrationBacking":
					case "CmdDeleteFolderStandard":
					case "CmdDeleteFolderTemplate":
					case "CmdDeleteFolderQCMethod":
					case "CmdDeleteFolderQCJob":
					case "CmdDeleteFolderStandardTemplate":
					case "CmdDeleteFolderReportTemplate":
					case "CmdDeleteFolderProductionData":
					case "CmdDeleteFolderRecipe":
					case "CmdDeleteFolderCan":
					case "CmdDeleteFolderProductTemplate":
					case "CmdDeleteFolder":
					{
						// Execute returning true raises OnTreeNodeDeleted; false raises
						// OnTreeNodeRefresh so the tree shows what is still there.
						TryInvoke(((Selratia.DataBrowser.DataBrowserCommands.CommandFolderDelete)e.Argument).Execute(this.currentTreeNode.FolderRow, this.currentTreeNode.FolderDataSet, this.CommandWorker)
						                 ? new EventHandler(OnTreeNodeDeleted)
						                 : new EventHandler(OnTreeNodeRefresh));
					}
						break;

					case "CmdDeleteSampleBacking":
					case "CmdDeleteSampleCatalog":
					case "CmdDeleteSampleCalibrationBacking":
					case "CmdDeleteSampleStandard":
					case "CmdDeleteSampleStandardTemplate":
					{
						// The flag is written inside the dispatcher lambda and read after it. Both
						// outcomes raise OnTreeNodeRefresh.
						bool sampleDeleted = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							sampleDeleted = ((Selratia.DataBrowser.DataBrowserCommands.CommandSampleDelete) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (sampleDeleted)
						{
							TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
						}
						else
						{
							TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
						}
					}
						break;

					// Sample copy takes only the grid view; the copied text depends on the grid's
					// rows, not on the tree node.
					case "CmdCopySampleBacking":
					case "CmdCopySampleCatalog":
					case "CmdCopySampleCalibrationBacking":
					case "CmdCopySampleStandardTemplate":
					case "CmdCopySampleStandard":
					{
						this.clipBoardString        = "";
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));

						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							this.clipBoardString        = ((Selratia.DataBrowser.DataBrowserCommands.CommandSampleCopy) e.Argument).ExecuteString(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView);
						});
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));
					}
						break;

					case "CmdCloneSampleStandard":
					case "CmdCloneSampleBacking":
					case "CmdCloneSampleCatalog":
					case "CmdCloneSampleStandardTemplate":
					case "CmdCloneSampleCalibrationBacking":
					{
						this.clipBoardString        = "";
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));

						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							this.clipBoardString        = ((Selratia.DataBrowser.DataBrowserCommands.CommandSampleClone) e.Argument).ExecuteString(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView);
						});
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));
					}
						break;

					case "CmdPasteSampleStandard":
					case "CmdPasteSampleBacking":
					case "CmdPasteSampleCatalog":
					case "CmdPasteSampleStandardTemplate":
					case "CmdPasteSampleCalibrationBacking":
					{
						bool samplePasted = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							samplePasted = ((Selratia.DataBrowser.DataBrowserCommands.CommandSamplePaste) e.Argument).Execute(this.clipBoardString, this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						// This return leaves DoWork, not just the case, and skips the refresh;
						// nothing follows the switch, so the effect is the same as a break without
						// a refresh.
						if (!samplePasted)
						{
							return;
						}

						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					// Folder copy reads only currentTreeNode and runs Execute on the worker
					// thread, outside the dispatcher.
					case "CmdCopyFolderQCJob":
					case "CmdCopyFolderBacking":
					case "CmdCopyFolderCatalog":
					case "CmdCopyFolderRecipe":
					case "CmdCopyFolderCalibrationBacking":
					case "CmdCopyFolderStandardTemplate":
					case "CmdCopyFolderStandard":
					case "CmdCopyFolderTemplate":
					case "CmdCopyFolderReportTemplate":
					{
						this.clipBoardString        = "";
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));

						this.clipBoardString        =  ((Selratia.DataBrowser.DataBrowserCommands.CommandFolderCopy) e.Argument).Execute(this.currentTreeNode, this.CommandWorker);
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));
					}
						break;

					case "CmdCloneFolderRecipe":
					case "CmdCloneFolderStandard":
					case "CmdCloneFolderTemplate":
					case "CmdCloneFolderBacking":
					case "CmdCloneFolderCatalog":
					case "CmdCloneFolderStandardTemplate":
					case "CmdCloneFolderCalibrationBacking":
					case "CmdCloneFolderCan":
					{
						this.clipBoardString        = "";
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));

						this.clipBoardString = ((Selratia.DataBrowser.DataBrowserCommands.CommandFolderClone) e.Argument).Execute(this.currentTreeNode, this.CommandWorker);

						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));
					}
						break;

					// Sample searches for all four types use CommandSearchStandard with the
					// current node.
					case "CmdSearchSampleBacking":
					case "CmdSearchSampleCatalog":
					case "CmdSearchSampleCalibrationBacking":
					case "CmdSearchSampleStandard":
					{
						((Selratia.DataBrowser.DataBrowserCommands.CommandSearchStandard) e.Argument).Execute(this.currentTreeNode);
					}
						break;

					case "CmdSearchQCJob":
					{
						((Selratia.DataBrowser.DataBrowserCommands.CommandSearchQCJob) e.Argument).Execute(this.currentTreeNode, this.CommandWorker);
					}
						break;

					// The recipe search receives the application's main controller as well as the
					// current node.
					case "CmdSearchRecipes":
					{
						((Selratia.DataBrowser.DataBrowserCommands.CommandSearchRecipe) e.Argument).Execute(Client.ColibriMainForm.GetMainController(), this.currentTreeNode);
					}
						break;

					// Paste and import share CommandFolderPaste. Import items arrive through
					// OnImportCommandItemClick, which has already replaced clipBoardString with
					// the selected file's contents.
					case "CmdPasteFolderRecipe":
					case "CmdImportFolderQCJob":
					case "CmdPasteFolderQCJob":
					case "CmdPasteFolderStandard":
					case "CmdPasteFolderTemplate":
					case "CmdImportFolderBacking":
					case "CmdImportFolderCatalog":
					case "CmdImportFolderCalibrationBacking":
					case "CmdImportFolderStandard":
					case "CmdImportFolderTemplate":
					case "CmdPasteFolderBacking":
					case "CmdPasteFolderCatalog":
					case "CmdImportFolderRecipe":
					case "CmdPasteFolderStandardTemplate":
					case "CmdPasteFolderCalibrationBacking":
					case "CmdPasteFolderCan":
					case "CmdPasteFolderReportTemplate":
					{
						this.pastedFolderRow        = null;

						this.pastedFolderRow        = ((Selratia.DataBrowser.DataBrowserCommands.CommandFolderPaste) e.Argument).Execute(this.clipBoardString, this.currentTreeNode, this.CommandWorker);

						// A successful paste into a production data or template folder ends the
						// work without RefreshAll; any other folder type reloads everything.
						if(this.pastedFolderRow != null)
						{
							if (this.currentTreeNode.FolderType == Constants.FolderType.ProductionData)
							{
								return;
							}

							if ((this.currentTreeNode.FolderType == Constants.FolderType.Template) || (this.currentTreeNode.FolderType == Constants.FolderType.Template))
							{
								return;
							}

							// RefreshAll is called here directly from the worker thread rather
							// than through TryInvoke or BeginInvoke.
							RefreshAll();
						}
					}
						break;

					// The item's Name is written back onto the command before Execute. Unlike the
					// folder export branch below, no OnExportFileCreated notification is raised.
					case "CmdEnterpriseExportFolderRecipe":
					case "CmdEnterpriseExportFolderCatalog":
					case "CmdEnterpriseExportFolderStandard":
					{
						((Selratia.DataBrowser.DataBrowserCommands.CommandFolderExportEnterprise) e.Argument).Name = itemName;
						this.exportFileString       = ((Selratia.DataBrowser.DataBrowserCommands.CommandFolderExportEnterprise) e.Argument).Execute(this.currentTreeNode, this.commandWorker);
					}
						break;

					// CmdEnterpriseImportFolderRecipe reaches this branch without a file dialog,
					// since OnImportCommandItemClick passes it straight on.
					case "CmdEnterpriseImportFolderRecipe":
					case "CmdEnterpriseImportStandard":
					case "CmdEnterpriseImportCatalog":
					case "CmdEnterpriseImportQcJob":
					{
						this.pastedFolderRow        = null;
						this.pastedFolderRow        = ((Selratia.DataBrowser.DataBrowserCommands.CommandImportEnterprise) e.Argument).Execute(this.currentTreeNode, this.CommandWorker);

						// RefreshAll is queued with BeginInvoke whether or not a row came back, so
						// the worker does not wait for the reload.
						UsefulDelegates.VoidVoidCallback reload = this.RefreshAll;
						this.BeginInvoke(reload);
					}
						break;

					// Same copy pattern as above, with CommandResultCopy over the grid and the
					// current node.
					case "CmdCopyTemplate":
					case "CmdCopyRecipe":
					{
						this.clipBoardString        = "";
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));

						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							this.clipBoardString        = ((Selratia.DataBrowser.DataBrowserCommands.CommandResultCopy) e.Argument).ExecuteString(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));
					}
						break;

					case "CmdCloneRecipe":
					case "CmdCloneTemplate":
					{
						this.clipBoardString        = "";
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));

						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							this.clipBoardString        = ((Selratia.DataBrowser.DataBrowserCommands.CommandResultClone) e.Argument).ExecuteString(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));
					}
						break;

					// Delete and paste of results return early when Execute reports false, so the
					// tree is refreshed only after a change.
					case "CmdDeleteRecipe":
					case "CmdDeleteTemplate":
					{
						bool resultDeleted = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							resultDeleted = ((Selratia.DataBrowser.DataBrowserCommands.CommandResultDelete) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!resultDeleted)
						{
							return;
						}

						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					case "CmdPasteRecipe":
					case "CmdPasteTemplate":
					{
						bool resultPasted = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							resultPasted = ((Selratia.DataBrowser.DataBrowserCommands.CommandResultPaste) e.Argument).Execute(this.clipBoardString, this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!resultPasted)
						{
							return;
						}

						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					// If the focused grid row is not a ResultRow, or the grid view is missing,
					// nothing is dispensed and no refresh follows.
					case "CmdDispenseRecipe":
					{
						// The command loads the focused recipe by its OID and hands it to tinting.
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							var gridView = this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView;
							if (gridView?.GetDataRow(gridView.FocusedRowHandle) is Selratia.Biz.Datasets.ResultDS.ResultRow resultRow)
							{
								((Selratia.DataBrowser.DataBrowserCommands.CommandResultDispense) e.Argument).Execute(resultRow.Result_OID);
							}
						});
					}
						break;

					case "CmdSaveRecipeCopy":
					{
						// The tree is refreshed only when the command reports that a copy was
						// saved.
						bool recipeCopySaved = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							// The copies were chosen in the command's dialog (UserInterface) before the
							// worker started.
							recipeCopySaved = ((Selratia.DataBrowser.DataBrowserCommands.CommandSaveRecipeCopy) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!recipeCopySaved)
						{
							return;
						}

						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					// Folder export runs on the worker thread; the text it returns is kept in
					// exportFileString, and OnExportFileCreated is raised even if that text is
					// null or empty.
					case "CmdExportFolderQCJob":
					case "CmdExportFolderBacking":
					case "CmdExportFolderCatalog":
					case "CmdExportFolderCalibrationBacking":
					case "CmdExportFolderStandard":
					case "CmdExportFolderTemplate":
					case "CmdExportFolderRecipe":
					{
						this.exportFileString = ((Selratia.DataBrowser.DataBrowserCommands.CommandFolderExport)e.Argument).Execute(this.currentTreeNode, this.CommandWorker);
						TryInvoke(new EventHandler(this.OnExportFileCreated));
					}
						break;

					// Colorant set export reads the grid, so it runs through the dispatcher before
					// OnExportFileCreated is raised.
					case "CmdExportColorantSet":
					{
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							this.exportFileString = ((Selratia.DataBrowser.DataBrowserCommands.CommandColorantSetExport)e.Argument).ExecuteString(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						TryInvoke(new EventHandler(this.OnExportFileCreated));
					}
						break;

					// Import reuses CommandColorantSetPaste on the file text that
					// OnImportCommandItemClick loaded into clipBoardString, and refreshes only
					// when a row comes back.
					case "CmdImportColorantSet":
					{
						this.pastedColorantSetRow   = null;

						this.pastedColorantSetRow   = ((Selratia.DataBrowser.DataBrowserCommands.CommandColorantSetPaste) e.Argument).Execute(this.clipBoardString, this.currentTreeNode, this.CommandWorker);
						if (this.pastedColorantSetRow != null)
						{
							TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
						}
					}
						break;

					// Saving a sample as a result needs only the worker. On false the method
					// returns without a refresh.
					case "CmdSaveSampleAsResult":
					{
						if (!((Selratia.DataBrowser.DataBrowserCommands.CommandSampleSaveAsRecipe) e.Argument).Execute(this.CommandWorker))
						{
							return;
						}
						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					// Two menu names share CommandSampleExport; the cast fails if either item is a
					// different command type.
					case "CmdExportRecipe":
					case "CmdUploadSample":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							executed = ((Selratia.DataBrowser.DataBrowserCommands.CommandSampleExport) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!executed)
						{
							return;
						}
						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					// Report, export and template-delete branches from here on share one shape:
					// run through the dispatcher, return on false, otherwise raise
					// OnTreeNodeRefresh.
					case "CmdResultReport":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						                               {
							                               executed = ((Selratia.DataBrowser.DataBrowserCommands.CommandSampleReport) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						                               });
						if (!executed)
						{
							return;
						}
						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					case "CmdResultReportFromTemplate":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							executed = ((Selratia.DataBrowser.DataBrowserCommands.CommandSampleReportFromTemplate) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!executed)
						{
							return;
						}
						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					case "CmdExportSampleCatalog":
					case "CmdExportSampleStandard":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							executed = ((Selratia.DataBrowser.DataBrowserCommands.CommandSampleExport) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!executed)
						{
							return;
						}
						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					case "CmdExportStandardDravavo":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							executed = ((Selratia.DataBrowser.DataBrowserCommands.CommandExternalSampleDravavoExport) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!executed)
						{
							return;
						}
						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					case "CmdReportSampleStandard":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							executed = ((Selratia.DataBrowser.DataBrowserCommands.CommandSampleReport) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!executed)
						{
							return;
						}
						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					case "CmdReportFromTemplateSampleStandard":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							executed = ((Selratia.DataBrowser.DataBrowserCommands.CommandSampleReportFromTemplate) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!executed)
						{
							return;
						}
						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					case "CmdDeleteReportTemplate":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							executed = ((Selratia.DataBrowser.DataBrowserCommands.CommandReportTemplateDelete) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!executed)
						{
							return;
						}
						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					// Same copy pattern, filling clipBoardString from CommandReportTemplateCopy.
					case "CmdCopyReportTemplate":
					{
						this.clipBoardString        = "";
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));

						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							this.clipBoardString        = ((Selratia.DataBrowser.DataBrowserCommands.CommandReportTemplateCopy) e.Argument).ExecuteString(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));
					}
						break;

					case "CmdPasteReportTemplate":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							executed = ((Selratia.DataBrowser.DataBrowserCommands.CommandReportTemplatePaste) e.Argument).Execute(this.clipBoardString, this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!executed)
						{
							return;
						}
						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					// This label and CommandCanClone are matched by their exact names, which start
					// with Command rather than Cmd; an item must use the same spelling.
					case "CommandCanDelete":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							executed = ((DataBrowserCommands.CommandCanDelete) e.Argument).Execute(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!executed)
						{
							return;
						}

						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					case "CommandCanClone":
					{
						this.clipBoardString        = "";
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));

						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							this.clipBoardString        = ((DataBrowserCommands.CommandCanClone) e.Argument).ExecuteString(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						TryInvoke(new EventHandler(this.OnClipBoardStringChanged));
					}
						break;

					case "CmdCanPaste":
					{
						bool executed = false;
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							executed = ((DataBrowserCommands.CommandCanPaste) e.Argument).Execute(this.clipBoardString, this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView, this.currentTreeNode, this.CommandWorker);
						});
						if (!executed)
						{
							return;
						}

						TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
					}
						break;

					// The product template copy, cut and export commands hand their data to their
					// own clipboard methods; clipBoardString is not touched and no clipboard
					// notification is raised.
					case "CmdCopyProductTemplate":
					{
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							((DataBrowserCommands.CommandProductTemplateCopy) e.Argument).CopyToClipboard(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView);
						});
					}
						break;

					case "CmdCutProductTemplate":
					{
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							((DataBrowserCommands.CommandProductTemplateCut) e.Argument).CutToClipboard(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView);
						});
					}
						break;

					case "CmdExportProductTemplateToClipboard":
					{
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(() =>
						{
							((DataBrowserCommands.CommandProductTemplateExportToClipboard) e.Argument).ExportToClipboard(this.gridDb.DefaultView as DevExpress.XtraGrid.Views.Grid.GridView);
						});
					}
						break;

					// Paste runs on the worker thread with CancellationToken.None, a token that is
					// never cancelled, so CancelBackgroundWorker cannot stop it once it has
					// started. The tree is refreshed only when the paste reports true.
					case "CmdPasteProductTemplate":
					{
						if(((DataBrowserCommands.CommandProductTemplatePaste) e.Argument).PasteFromClipboard(this.currentTreeNode, System.Threading.CancellationToken.None))
						{
							TryInvoke(new EventHandler(this.OnTreeNodeRefresh));
						}
					}
						break;
				}
			}
			catch (Exception ex)
			{
				// Every exception from any branch ends here and is shown as a fatal error, so
				// RunWorkerCompleted sees no error and still ends the work state.
				Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError(ex);
			}

		}

		/// <summary>
		/// Shows the worker's progress in the parent form's title. The first report records the
		/// original title in formTitel. A percentage of zero restores that title, and any other
		/// value appends it: a title of "Browser" at 40 becomes "Browser –- 40%".
		/// </summary>
		private void CommandWorkerProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Cached only once. If no parent form exists yet, the field stays null and the next
			// report tries again.
			if (this.formTitel == null)
			{
				Form parentForm = this.FindForm();
				if (parentForm != null)
				{
					this.formTitel = parentForm.Text;
				}
			}
			// Zero is treated as the reset value, so a command that reports 0 at the end clears
			// the percentage from the title.
			if (e.ProgressPercentage == 0)
			{
				Form parentForm = this.FindForm();
				if (parentForm != null)
				{
					parentForm.Text     = this.formTitel;
				}
			}
			else
			{
				Form parentForm = this.FindForm();
				if (parentForm != null)
				{
					parentForm.Text     = this.formTitel + " –- " + e.ProgressPercentage + "%";
				}
			}
		}

		/// <summary>
		/// Ends the database-work state begun at the start of DoWork. Off the UI thread it goes
		/// through TryInvoke; on the UI thread the handler is called directly with null arguments.
		/// </summary>
		private void CommandWorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				TryInvoke(new EventHandler(this.OnDatabaseWorkEnd));

				return;
			}

			this.OnDatabaseWorkEnd(null, null);
		}

		/// <summary>
		/// Import entry point. For file-based imports it asks for a file, loads its full text into
		/// clipBoardString and only then starts the command, so the paste branches in DoWork read
		/// the file's content as if it had been pasted.
		/// </summary>
		private void OnImportCommandItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Enterprise recipe import takes no file and goes straight to the shared command path.
			if(e.Item.Name == "CmdEnterpriseImportFolderRecipe")
			{
				this.OnCommandItemClick(sender,e);
				return;
			}
			OpenFileDialog fileDialog   = new OpenFileDialog();
			fileDialog.Title            = Selratia.Localization.Abstractions.LiteralsResx.OpenImportFile;
			// Cleared before the dialog opens. A cancelled dialog starts no command but leaves any
			// previously copied text cleared.
			this.clipBoardString        = "";
			// The filter depends on the item name; a name without a case keeps the dialog's
			// default filter.
			switch (e.Item.Name)
			{
				case "CmdImportFolderCatalog": 
				{
					fileDialog.Filter   = Constants.FileDialogFilter.Catalog.Filter;
				}
					break;

				case "CmdImportFolderBacking": 
				{
					fileDialog.Filter   = Constants.FileDialogFilter.Backing.Filter;
				}
					break;
				
				case "CmdImportFolderCalibrationBacking": 
				{
					fileDialog.Filter   = Constants.FileDialogFilter.CalibrationBacking.Filter;
				}
					break;

				case "CmdImportFolderRecipe": 
				{
					fileDialog.Filter   = Constants.FileDialogFilter.Recipe.Filter;
				}
					break;

				case "CmdImportFolderTemplate": 
				{
					fileDialog.Filter   = Constants.FileDialogFilter.ColormatchTemplates.Filter;
				}
					break;

				case "CmdImportFolderStandard": 
				{
					fileDialog.Filter   = Constants.FileDialogFilter.Standard.Filter;
				}
					break;

				case "CmdImportColorantSet": 
				{
					fileDialog.Filter   = Constants.FileDialogFilter.ColorantSet.Filter;
				}
					break;
				case "CmdImportFolderQCJob":
				{
					fileDialog.Filter   = Constants.FileDialogFilter.QcJob.Filter;
				}
					break;
			}

			if (DialogResult.OK == fileDialog.ShowDialog())
			{
				// The whole file is read into memory as one string with the reader's default
				// encoding detection.
				using (StreamReader streamReader = new StreamReader(fileDialog.FileName))
				{
					this.clipBoardString    = streamReader.ReadToEnd();
				}
				// Reuses the same click event, so the command's UserInterface step and the busy
				// check below still run after the file is read.
				this.OnCommandItemClick(sender,e);
			}
		}

		/// <summary>
		/// Shared click handler that prepares a command and starts it on CommandWorker. The bar
		/// item itself is the command object, so it is cast to CommandBase and passed as the worker
		/// argument.
		/// </summary>
		private void OnCommandItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			((Selratia.DataBrowser.DataBrowserCommands.CommandBase) e.Item).UserInterface(this);

			// Commands that ask for it get the glass pane over the control before the worker
			// starts.
			if (((Selratia.DataBrowser.DataBrowserCommands.CommandBase) e.Item).PreventFurtherUserInput)
			{
				this.ActivateGlassPane(true);
			}

			// Any running command is asked to cancel first. RunWorkerAsync throws
			// InvalidOperationException on a busy BackgroundWorker, so if WaitForBackgroundWorker
			// returns true the user gets a busy message and nothing is started.
			CancelBackgroundWorker(this.CommandWorker);
			if(WaitForBackgroundWorker(this.CommandWorker))
			{
				Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.InformationWithCaption(
					Selratia.Localization.Abstractions.LiteralsResx.COLIBRI_BUSY_MESSAGE,
					Selratia.Localization.Abstractions.LiteralsResx.COLIBRI_BUSY_CAPTION);

				return;
			}


			this.CommandWorker.RunWorkerAsync(e.Item);
		}

		/// <summary>
		/// Creates a folder of the clicked type under the current node, synchronously on the UI
		/// thread through the matching pre-built command field. An item name without a case does
		/// nothing.
		/// </summary>
		private void CmdNewFolderItemClick(object sender, ItemClickEventArgs e)
		{
			// Only a root folder needs the RootFolderAccess permission. When currentTreeNode is
			// null, the ?. yields null, the comparison with true is false, and the switch still
			// runs.
			if (this.currentTreeNode?.GetIsRootFolder() == true && !Auth.Infrastructure.Extensions.ClaimsPrincipalExtensions.HasColibriPermission(Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Selratia.Domain.Interfaces.Biz.AppState.IUserState>().Principal, Permissions.Permission.RootFolderAccess))
			{
				Log?.Info("No root access allowed.");
				Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.Information(Selratia.Localization.Abstractions.LiteralsResx.NotAllowed);
				return;
			}
			switch (e.Item.Name)
			{
				case "CmdNewFolderColorantSet":
				{
					this.cmdNewFolderColorantSet.Execute(this.treeDb, this.currentTreeNode);
				}
					break;

				case "CmdNewFolderBacking": 
				{
					this.cmdNewFolderBacking.Execute(this.treeDb, this.currentTreeNode);
				}
					break;
				
				case "CmdNewFolderCalibrationBacking": 
				{
					this.cmdNewFolderCalibrationBacking.Execute(this.treeDb, this.currentTreeNode);
				}
					break;

				case "CmdNewFolderCatalog": 
				{
					this.cmdNewFolderCatalog.Execute(this.treeDb, this.currentTreeNode);
				}
					break;

				case "CmdNewFolderStandard": 
				{
					this.cmdNewFolderStandard.Execute(this.treeDb, this.currentTreeNode);
				}
					break;

				case "CmdNewFolderStandardTemplate": 
				{
					this.cmdNewFolderStandardTemplate.Execute(this.treeDb, this.currentTreeNode);
				}
					break;

				case "CmdNewFolderReportTemplate":
				{
					this.cmdNewFolderReportTemplate.Execute(this.treeDb, this.currentTreeNode);
				}
					break;
				
				case "CmdNewFolderTemplate":
				{
					this.cmdNewFolderTemplate.Execute(this.treeDb, this.currentTreeNode);
				}
					break;

				case "CmdNewFolderRecipe":
				{
					this.cmdNewFolderRecipe.Execute(this.treeDb, this.currentTreeNode);
				}
				break;

				case "CmdNewFolderCan":
				{
					this.cmdNewFolderCan.Execute(this.treeDb, this.currentTreeNode);
				}
				break;

				case "CmdNewFolderProductionData":
				{
					this.cmdNewFolderProductionData.Execute(this.treeDb, this.currentTreeNode);
				}
				break;

				case "CmdNewFolderQCMethod":
				{
					this.cmdNewFolderQCMethod.Execute(this.treeDb, this.currentTreeNode);
				}
					break;

				case "CmdNewFolderQCJob":
				{
					this.cmdNewFolderQCJob.Execute(this.treeDb, this.currentTreeNode);
				}
					break;

				case "CmdNewFolderProductTemplate":
				{
					this.cmdNewFolderProductTemplate.Execute(this.treeDb, this.currentTreeNode);
				}
				break;
			}
		}

		/// <summary>
		/// Creates the QC template under the current node and then starts the QC method worker for
		/// that same node.
		/// </summary>
		private void CmdNewQcTemplateItemClick(object sender, ItemClickEventArgs e)
		{
			this.cmdNewQCTemplate.Execute(this.treeDb, this.currentTreeNode, this.CommandWorker);
			this.RunQcMethodWorker(this.currentTreeNode);
		}

		/// <summary>
		/// Reloads the browser for the current node, which must not be null.
		/// </summary>
		private	void CmdRefreshRootNodeItemClick(object sender, ItemClickEventArgs e)
		{
			// Stored before RefreshAll so the fields hold the node that was current when the
			// command was clicked.
			this.folderToSelect         = this.currentTreeNode.OID;
			this.folderTypeToSelect     = this.currentTreeNode.FolderType;
			// For a spectrometer node, the driver's cache for that node's OID is cleared first,
			// but only when the current driver implements ISpectroWithCache; otherwise the refresh
			// runs alone.
			if (this.currentTreeNode is SpectrometerNode)
			{
				if (Selratia.Spectrometer.Legacy.Biz.CurrentSpectroDriverHelperClass.GetCurrentDriver() as Spectrometer.Abstractions.OnTheWayOut.Interfaces.ISpectroWithCache is { } cachedDriver)
				{
					cachedDriver.ClearCache(this.currentTreeNode.OID);
				}
			}

			this.RefreshAll();
		}
		
		private	void CmdExpandTreeNodeItemClick(object sender, ItemClickEventArgs e)
		{
			// Acts on currentTreeNode directly, so a selected node is required.
			this.currentTreeNode.Expand();
		}
		
		private	void CmdCollapseTreeNodeItemClick(object sender, ItemClickEventArgs e)
		{
			this.currentTreeNode.Collapse();
		}
	}
}
