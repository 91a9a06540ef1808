/*
 * Handles the data browser's menu commands and its tree and grid events. Most handlers cast the
 * grid's default view to a GridView, take its first selected row and branch on the row's type to
 * open an editor, a report designer or a QC form. After an edit they either save the DataSet
 * behind the view or call RefreshAll. The handlers share the control's state: gridDb, treeDb,
 * currentTreeNode, clipBoardString and whereIsFocus. Tree expand and collapse events record each
 * folder's open state in OpenFoldersKeeper and switch the node between its closed and open image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Windows.Interfaces.Ui;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Report;
using Selratia.Reporting.Reports;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraBars;

namespace Selratia.DataBrowser
{
	public partial class CtrlDataBrowser : DevExpress.XtraEditors.XtraUserControl, Selratia.Biz.Interfaces.IDataBrowser, System.ComponentModel.ISupportInitialize
	{
		/// <summary>
		/// Wrapping SelectRange in BeginSelection and EndSelection applies the whole range as one
		/// batch rather than as one change per row.
		/// </summary>
		private void CmdGridSelectAllItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{

			gridDb.DefaultView.BeginSelection();
			DevExpress.XtraGrid.Views.Grid.GridView v = (DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView;

			// Row handles run from 0 to RowCount - 1 in the view's current sort and filter order,
			// so a view with 5 visible rows selects 0..4.
			v.SelectRange(0, v.RowCount - 1);
			gridDb.DefaultView.EndSelection();
		}

		// backing sample types
		public static bool IsBacking(int sampleType)
		{
			// Both the plain backing type and the calibration backing type count as backing.
			// CmdPropertiesItemClick uses this to choose which tree worker to rerun after a sample
			// edit.
			return sampleType == (int) SampleType.Backing.EnumType || sampleType == (int) SampleType.CalibrationBacking.EnumType;
		}

		private void CmdGotoItemItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView v = (DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView;
			// Only the first selected row is used, so at least one row must be selected; with
			// none, s[0] throws IndexOutOfRangeException.
			int[] s = v.GetSelectedRows();

			// The "as" cast makes the command do nothing when the grid shows something other than
			// sample rows.
			Biz.Datasets.SampleDS.SampleRow row = v.GetDataRow(s[0]) as Biz.Datasets.SampleDS.SampleRow;
			if (row != null)
			{
				Guid oid = row.Sample_OID;
				// FolderOID is read through the column-name indexer and unboxed, so the column
				// must exist and hold a non-null Guid.
				Guid folderOid = (Guid) row["FolderOID"];

				// The sample is stored as the folder's last selected item, and then the folder
				// becomes the selected tree item.
				OpenFoldersKeeper.Instance.SetLastSelectedItem(folderOid, oid);
				SelectedTreeItem = folderOid;
			}
		}

		/// <summary>
		/// Opens the Properties dialogue that belongs to the row in the configured grid view.
		/// </summary>
		/// <param name="sender">The sender of this event.</param>
		/// <param name="e">The arguments of this event.</param>
		public void CmdPropertiesItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The wait cursor goes on the hosting form, not on this control, and is set back to
			// Default at the end of the method.
			Form parentForm = FindForm();

			if (parentForm != null)
			{
				parentForm.Cursor = Cursors.WaitCursor;
			}

			DevExpress.XtraGrid.Views.Grid.GridView v = (DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView;
			// The DataView is kept so that the save step below can reach the DataSet that owns the
			// row's table.
			DataView view = (DataView) v.DataSource;
			int[] s = v.GetSelectedRows();

			DataRow row = v.GetDataRow(s[0]);

			// A sample row only leads to a tree reload when EditSample returns true. A backing
			// sample reloads rootBackings and any other sample reloads rootStandards.
			if (row is Biz.Datasets.SampleDS.SampleRow sampleRow)
			{
				if (EditSample(sampleRow))
				{
					if (IsBacking(((Biz.Datasets.SampleDS.SampleRow) row).SampleType))
					{
						RunBackingWorker(rootBackings);
					}
					else
					{
						RunStandardWorker(rootStandards);
					}
				}
			}
			else if (row is Biz.Datasets.ReportSettingsDS.ReportSettingsRow reportSettingsRow)
			{
				// Report template rows need ReportTemplateEdit first. Each report type then needs
				// its own permission as well. The basic types open a configuration form without
				// blocking. The advanced types open the custom designer with a
				// SaveReportTemplateForm. A report type that matches no branch does nothing.
				if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit))
				{
					Biz.Datasets.ReportSettingsDS.ReportSettingsRow reportSettingsRow1 = reportSettingsRow;
					if (reportSettingsRow1.ReportType == (int) ReportTypeEnum.JobReport)
					{
						if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobReport))
						{
							// Each settings object is built from actualReportTemplateObjectsList
							// together with the selected row.
							new JobReportConfigurationForm(new JobReportSettingsImpl(actualReportTemplateObjectsList, reportSettingsRow1)).Show();
						}
					}
					else if (reportSettingsRow1.ReportType == (int) ReportTypeEnum.AdvancedJobReport)
					{
						if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedJobReport))
						{
							new AdvancedJobReport(new ReportSettingsImpl(actualReportTemplateObjectsList, reportSettingsRow1)).ShowCustomDesigner(new Selratia.DataBrowser.SelectionForms.SaveReportTemplateForm());
						}
					}
					else if (reportSettingsRow1.ReportType == (int) ReportTypeEnum.StandardReport)
					{
						if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.StandardReport))
						{
							var c = new Selratia.Report.StandardReportConfigurationForm(new StandardReportSettingsImpl(actualReportTemplateObjectsList, reportSettingsRow1));
							c.Show();
						}
					}
					else if (reportSettingsRow1.ReportType == (int) ReportTypeEnum.AdvancedStandardReport)
					{
						if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedStandardReport))
						{
							new AdvancedStandardReport(new Selratia.BusinessObject.ReportSettingsImpl(actualReportTemplateObjectsList, reportSettingsRow1)).ShowCustomDesigner(new Selratia.DataBrowser.SelectionForms.SaveReportTemplateForm());
						}
					}
					else if (reportSettingsRow1.ReportType == (int) ReportTypeEnum.RecipeReport)
					{
						if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeReport))
						{
							var c = new Selratia.Report.RecipeReportConfigurationForm(new RecipeReportSettingsImpl(actualReportTemplateObjectsList, reportSettingsRow1));
							c.Show();
						}
					}
					else if (reportSettingsRow1.ReportType == (int) ReportTypeEnum.AdvancedRecipeReport)
					{
						if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedRecipeReport))
						{
							// The advanced recipe report alone also receives a WinForms data
							// source provider typed to IRecipeData.
							new AdvancedRecipeReport(new ReportSettingsImpl(actualReportTemplateObjectsList, reportSettingsRow1), Selratia.Reporting.Windows.Reports.WinFormsDataSourceProvider.Factory<Selratia.Domain.Interfaces.Biz.Reporting.IRecipeData>()).ShowCustomDesigner(new Selratia.DataBrowser.SelectionForms.SaveReportTemplateForm());
						}
					}
				}
			}

			// save it when editable
			if (!row.RowState.Equals(DataRowState.Unchanged) && IsFromDatabase())
			{
				// The save runs only when the row has changed and the browser shows database data.
				// It saves the whole DataSet behind the view's table, so any other pending changes
				// in that DataSet are written too. Report settings rows have no branch here and
				// are never saved by this step.
				if (row is Biz.Datasets.SampleDS.SampleRow)
				{
					BusinessLayer.Samples.SaveSamples((Biz.Datasets.SampleDS) view.Table.DataSet);
				}
				else if (row is Biz.Datasets.FolderDS.FolderRow)
				{
					Selratia.Data.DataBrowser.Folders.SaveFolders((Biz.Datasets.FolderDS) view.Table.DataSet);
				}
				else if (row is Biz.Datasets.ResultDS.ResultRow)
				{
					BusinessLayer.Results.SaveResults((Biz.Datasets.ResultDS) view.Table.DataSet);
				}

				// Refreshing the data source makes the grid show the values as saved.
				v.GridControl.RefreshDataSource();
			}

			if (parentForm != null)
			{
				parentForm.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// This command only works when the grid is bound to an IList&lt;ProductTemplate&gt;; with
		/// any other data source it returns without a message. ProductTemplateViewUse is needed to
		/// open the editor at all. ProductTemplateEdit enables editing and deleting together. The
		/// remote and local calculation permissions are checked on their own.
		/// </summary>
		public void CmdProductTemplateItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView v = (DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView;
			if (v == null)
			{
				Log?.Debug("GridView was null in CmdProductTemplateItemClick.");
				return;
			}
			int[] s = v.GetSelectedRows();
			var productTemplates = v.DataSource as IList<ProductTemplate>;
			if (productTemplates == null)
			{
				return;
			}

			if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateViewUse))
			{
				Log?.Info("No permission to view/use ProductTemplates.");
				MessageBoxHelper.Instance.Information(LiteralsResx.NoPermissionToViewUseProductTemplates);
				return;
			}

			bool isReadOnly = true;
			bool isDeleteAllowed = false;
			if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateEdit))
			{
				isReadOnly = false;
				isDeleteAllowed = true;
			}

			bool isRemoteCalculationAllowed = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateRemoteCalculationAllowed);
			bool isLocalCalculationAllowed = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateLocalCalculationAllowed);

			var mainFormFactory = ServiceLocator.ObjectFactory.Create<IClassicMainFormFactory>();


			// The row handle is turned into an index into the underlying list because sorting or
			// filtering can reorder rows. For example, visible handle 0 may be list item 7 after a
			// sort.
			int index = v.GetDataSourceRowIndex(s[0]);
			Guid productTemplateOid = productTemplates[index].Oid;

			var ptService = ServiceLocator.ObjectFactory.Create<IProductTemplateBizService>();
			// LoadAsync runs on the thread pool and .Result blocks the UI thread until it
			// finishes. Starting it through Task.Run keeps its continuations off the WinForms
			// synchronization context, which the blocked UI thread could not service. A failure
			// surfaces here as an AggregateException.
			var productTemplateDetailed = Task.Run(() => ptService.LoadAsync(productTemplateOid, CancellationToken.None)).Result;


			Form productTemplateEditorWindow = mainFormFactory.CreateProductTemplateEditorWindow(productTemplateDetailed, isReadOnly, isDeleteAllowed, isRemoteCalculationAllowed, isLocalCalculationAllowed);
			// The window is sized from the stored form settings before it is shown, so it opens at
			// that size.
			Client.SizeAdjuster.SetSizeAccordingToFormKeeper(productTemplateEditorWindow);

			productTemplateEditorWindow.Icon = ImageLoader.Instance.GetProductTemplateIcon();

			productTemplateEditorWindow.Show();
		}

		private void PropertiesFormClosed(object sender, FormClosedEventArgs e)
		{
			// Reloads the whole browser once a properties form has closed, so edits made in it
			// become visible.
			RefreshAll();
		}

		private void CmdGroupAccessItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Runs the group access command on the tree node that is currently selected.
			cmdGroupAccess.Execute(currentTreeNode);
		}

		private void CmdGroupAccessQcItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Only the first selected job is used, and it must be a FolderImpl that also
			// implements IFolder. With no selected jobs, jobList[0] throws.
			var jobList = GetSelectedJobs();
			cmdGroupAccessQC.Execute(((FolderImpl) jobList[0]).FolderBO, (IFolder) jobList[0]);
		}

		private void CmdFolderPropertiesItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (currentTreeNode != null)
			{
				FolderEditForm form = new FolderEditForm();
				// The menu item must be a CommandFolderProperties. Its EditPermission name is
				// resolved to a permission, and without that permission the form opens read-only.
				string editPermission = ((DataBrowserCommands.CommandFolderProperties) e.Item).EditPermission;
				form.ReadOnly = !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.GetPermissionItem(editPermission));
				form.FolderOID = currentTreeNode.OID;

				Form frm = FindForm();
				if (frm != null)
				{
					// The form gets the same MDI parent as the hosting form, so it opens in the
					// same MDI container.
					form.MdiParent = frm.MdiParent;
				}

				form.Show();
			}
		}

		private List<IJob> GetSelectedJobs()
		{
			// Jobs are only built when the grid is bound to a BindingList<IFolder>; otherwise the
			// list is empty. Each selected folder's OID is loaded as a job. A row that fails to
			// load shows a fatal error dialog and is skipped, so the result can be shorter than
			// the selection.
			List<IJob> jobs = new List<IJob>();

			DevExpress.XtraGrid.Views.Grid.GridView v = (DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView;
			int[] s = v.GetSelectedRows();

			if (v.DataSource is BindingList<IFolder>)
			{
				foreach (int r in s)
				{
					try
					{
						jobs.Add(ColibriBusinessObjectFactory.GetJob(((IFolder) v.GetRow(r)).OID));
					}
					catch (Exception ex)
					{
						MessageBoxHelper.Instance.FatalError(ex);
					}
				}
			}

			return jobs;
		}

		public void CmdEditQcItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			var jobList = GetSelectedJobs();

			// Only the first selected job is opened. The application type decides whether the form
			// is made visible directly or shown through MyShow.
			if (jobList.Count > 0)
			{
				var f = Factory.SelratiaInstanceFactory.CreateInstanceQCMainForm();
				f.BO = jobList[0];

				if (ServiceLocator.ObjectFactory.Create<IAppType>().IsColibri)
				{
					((Form) f).Visible = true;
				}
				else
				{
					f.MyShow();
				}
			}
		}

		private void CmdNewQcItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			var jobList = GetSelectedJobs();
			if (jobList.Count == 0)
				return;

			// A template as the first selection opens a new job created from that template. Any
			// other selection opens a brand-new job template, and the selected job is not used.
			// Both paths then rerun the QC method worker on the current tree node.
			if (jobList[0].IsTemplate)
			{
				var f = Factory.SelratiaInstanceFactory.CreateInstanceQCMainForm();
				f.BO = jobList[0].CreateJobFromTemplate();

				if (ServiceLocator.ObjectFactory.Create<IAppType>().IsColibri)
				{
					((Form) f).Visible = true;
				}
				else
				{
					f.MyShow();
				}
				
				RunQcMethodWorker(currentTreeNode);
			}
			else
			{
				var f = Factory.SelratiaInstanceFactory.CreateInstanceQCMainForm();
				f.BO = ColibriBusinessObjectFactory.CreateJobTemplate();
				if (ServiceLocator.ObjectFactory.Create<IAppType>().IsColibri)
				{
					((Form) f).Visible = true;
				}
				else
				{
					f.MyShow();
				}

				RunQcMethodWorker(currentTreeNode);
			}
		}

		private void EnableCommandsByCheckingClipboard()
		{
			// Only text clipboard content counts, and it is trimmed. Non-text content or a null
			// result leaves clipBoardString empty.
			IDataObject objData = Clipboard.GetDataObject();

			if (objData != null && objData.GetDataPresent(DataFormats.Text))
			{
				clipBoardString = (string) objData.GetData(DataFormats.Text);
				clipBoardString = clipBoardString != null ? clipBoardString.Trim() : "";
			}
			else
			{
				clipBoardString = "";
			}

			// Every command of the current node is first enabled, and then each one may disable
			// itself according to the clipboard text. currentTreeNode must not be null here.
			foreach (BarItem barItem in currentTreeNode.Commands)
			{
				barItem.Enabled = true;
				((DataBrowserCommands.CommandBase) barItem).EnableByClipboardData(currentTreeNode, clipBoardString);
			}
		}

		/// <summary>
		/// Runs any CommandBase item against the grid view and the current tree node, and calls
		/// RefreshAll only when Execute returns true. Exceptions are shown as a fatal error, which
		/// lets the cursor reset below still run.
		/// </summary>
		private void SimpleExecute(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Form parentForm = FindForm();
			if (parentForm != null)
			{
				parentForm.Cursor = Cursors.WaitCursor;
			}

			if (e.Item is DataBrowserCommands.CommandBase cmd)
			{
				try
				{
					if (cmd.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, currentTreeNode, null))
					{
						RefreshAll();
					}
				}
				catch (Exception ex)
				{
					MessageBoxHelper.Instance.FatalError(ex);
				}
			}

			if (parentForm != null)
			{
				parentForm.Cursor = Cursors.Default;
			}
		}

		private void CmdRenameFolderItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The rename command is chosen by the bar item's Name, so these strings must match the
			// item names exactly. An unmatched name does nothing.
			switch (e.Item.Name)
			{
				case "CmdRenameFolderColorantSet":
					cmdRenameFolderColorantSet.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderBacking":
					cmdRenameFolderBacking.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameCalibrationBacking":
					cmdRenameFolderCalibrationBacking.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderCatalog":
					cmdRenameFolderCatalog.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderStandard":
					cmdRenameFolderStandard.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderStandardTemplate":
					cmdRenameFolderStandardTemplate.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderReportTemplate":
					cmdRenameFolderReportTemplate.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderRecipe":
					cmdRenameFolderRecipe.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderTemplate":
					cmdRenameFolderTemplate.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderCan":
					cmdRenameFolderCan.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderProductionData":
					cmdRenameFolderProductionData.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderQCMethod":
					cmdRenameFolderQCMethod.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderQCJob":
					cmdRenameFolderQCJob.Execute(treeDb, currentTreeNode);
					break;
				case "CmdRenameFolderProductTemplate":
					cmdRenameFolderProductTemplate.Execute(treeDb, currentTreeNode);
					break;
			}
		}

		private void CmdRenameSampleItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Sample renames receive the grid view and the current screen position of the mouse
			// cursor. As with folders, an unmatched item name does nothing.
			switch (e.Item.Name)
			{
				case "CmdRenameSampleBacking":
					cmdRenameSampleBacking.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, Cursor.Position, null);
					break;
				case "CmdRenameSampleCalibrationBacking":
					cmdRenameSampleCalibrationBacking.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, Cursor.Position, null);
					break;
				case "CmdRenameSampleCatalog":
					cmdRenameSampleCatalog.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, Cursor.Position, null);
					break;
				case "CmdRenameSampleStandard":
					cmdRenameSampleStandard.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, Cursor.Position, null);
					break;
				case "CmdRenameSampleStandardTemplate":
					cmdRenameSampleStandardTemplate.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, Cursor.Position, null);
					break;
				case "CmdRenameReportTemplate":
					cmdRenameReportTemplate.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, Cursor.Position, null);
					break;
				case "CmdRenameRecipe":
					cmdRenameRecipe.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, Cursor.Position, null);
					break;
				case "CmdRenameTemplate":
					cmdRenameTemplate.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, Cursor.Position, null);
					break;
			}
		}

		private void CmdRenameReportTemplateItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			cmdRenameReportTemplate.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, Cursor.Position, null);
		}

		private void CmdCanRenameItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			cmdCanRename.Execute((DevExpress.XtraGrid.Views.Grid.GridView) gridDb.DefaultView, Cursor.Position, null);
		}

		private void CmdCanNewLikeSelectedItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Biz.Datasets.TintingDS.CanDataRow canFromTemplate = null;

			// The first selected row is used as the template only if it is a CanDataRow.
			// RefreshAll runs even when no can was created.
			if (gridDb.DefaultView is DevExpress.XtraGrid.Views.Grid.GridView v && v.GetSelectedRows().Length > 0)
			{
				var canRow = v.GetSelectedRows()[0];
				canFromTemplate = v.GetDataRow(canRow) as Biz.Datasets.TintingDS.CanDataRow;
			}

			if (canFromTemplate != null)
			{
				Client.ColibriMainForm.GetMainController().ToCanNewFromTemplate(canFromTemplate);
			}

			RefreshAll();
		}

		private void CmdCanNewItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// When the current node is a folder node with a folder row, the new can is created in
			// that folder. Otherwise it is created without a folder.
			if (currentTreeNode is NodeColibriFolder && ((NodeColibriFolder) currentTreeNode).FolderRow != null)
			{
				Client.ColibriMainForm.GetMainController().ToCanNew(((NodeColibriFolder) currentTreeNode).FolderRow);
			}
			else
			{
				Client.ColibriMainForm.GetMainController().ToCanNew();
			}

			RefreshAll();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WhereIsFocusEnum WhereIsFocus
		{
			[DebuggerStepThrough]
			get => whereIsFocus;
			set
			{
				// Assigning the value it already has does nothing, so repeated Enter events raise
				// no events. A real change raises OnFocusChanged with a null payload and then
				// updates the status bar.
				if (whereIsFocus != value)
				{
					whereIsFocus = value;
					if (OnFocusChanged != null)
					{
						OnFocusChanged(this, new SelratiaObjectEventArgs((object) null));
					}

					UpdateStatusBar();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool PreferPredictedInPreview
		{
			[DebuggerStepThrough]
			get => preferPredictedInPreview;
			[DebuggerStepThrough]
			set => preferPredictedInPreview = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableLastItemSelection
		{
			get => enableLastItemSelection;
			set => enableLastItemSelection = value;
		}

		private void GridDbEnter(object sender, EventArgs e)
		{
			// Entering the grid or the tree sets WhereIsFocus, which drives the focus-change
			// notification.
			WhereIsFocus = WhereIsFocusEnum.FocusGrid;
		}

		private void TreeDbEnter(object sender, EventArgs e)
		{
			WhereIsFocus = WhereIsFocusEnum.FocusTree;
		}

		internal static bool IsFolderExpanded(Biz.Datasets.FolderDS.FolderRow folderRow)
		{
			// The open state is looked up by folder type together with the folder's OID, the same
			// key that UpdateOpenFolders writes.
			FolderType folderType = FolderType.GetFolderType(folderRow.FolderType);
			Guid guid = folderRow.Folder_OID;
			return OpenFoldersKeeper.Instance.IsFolderOpen(folderType, guid);
		}

		/// <summary>
		/// Mirrors the node's current expanded state into OpenFoldersKeeper, keyed by folder type
		/// and OID, so the tree can be rebuilt with the same folders open. Nodes that are not
		/// SelratiaNode are ignored.
		/// </summary>
		private static void UpdateOpenFolders(TreeViewEventArgs treeViewEventArgs)
		{
			if (treeViewEventArgs.Node is SelratiaNode colibriNode)
			{
				FolderType folderType = colibriNode.FolderType;
				Guid oid = colibriNode.MyOID;

				// Nodes with an empty OID are never recorded as open or closed.
				if (oid != Guid.Empty)
				{
					if (colibriNode.IsExpanded)
					{
						OpenFoldersKeeper.Instance.SetFolderOpen(folderType, oid);
					}
					else
					{
						OpenFoldersKeeper.Instance.SetFolderClose(folderType, oid);
					}
				}
			}
		}

		private void TreeDbAfterExpand(object sender, TreeViewEventArgs treeViewEventArgs)
		{
			// The image indices come in pairs: an even index is the closed image and the next odd
			// index is the open one. Expanding clears bit 0 and adds 1, so 6 becomes 7 and 7 stays
			// 7. Collapsing clears bit 0, so 7 becomes 6 and 6 stays 6. The 0xFFFE mask also drops
			// every bit above bit 15.
			UpdateOpenFolders(treeViewEventArgs);

			// increment image index, when the interval between normal and opened folder images is 1
			treeViewEventArgs.Node.ImageIndex = (treeViewEventArgs.Node.ImageIndex & 0xFFFE) + 1;
		}

		private void TreeDbAfterCollapse(object sender, TreeViewEventArgs treeViewEventArgs)
		{
			UpdateOpenFolders(treeViewEventArgs);

			// decrement image index, when the interval between normal and opened folder images is 1
			treeViewEventArgs.Node.ImageIndex = treeViewEventArgs.Node.ImageIndex & 0xFFFE;
		}
	}
}
