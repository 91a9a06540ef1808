/*
 * Runs the data browser's background loads and manages its grid column layouts. Worker methods
 * build a detail view, load folders, or load calibration-backing samples off the UI thread. They
 * wait for the main thread, store results in fields (detailViewControl, folderBo,
 * actualCalibrationBackingObjectsList), and raise UI handlers through TryInvoke.
 * FolderWorkerCompleted reads folderBo to fill the tree roots and then restores a selection. For
 * each folder type, LoadDisplaySettings applies a stored column layout, SetDefaultDisplaySettings
 * rebuilds one, and SetDispalySettings writes the visible columns back, but only while the
 * safeToSaveDisplaySettings flag set by the last load allows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Data;
using Selratia.Data.DataBrowser;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Windows;
using Selratia.Permissions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;
using C5;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.DataBrowser;

public partial class CtrlDataBrowser : DevExpress.XtraEditors.XtraUserControl, IDataBrowser, System.ComponentModel.ISupportInitialize
{
	/// <summary>
	/// Runs on a worker thread with a detail view control in e.Argument. Cancellation is checked
	/// before Init and again after it, because Init blocks while it runs on the dispatcher. Only a
	/// control that survives both checks replaces detailViewControl and triggers OnDetailChanged. A
	/// cancelled or failed control is disposed so it does not linger. A null argument just hides
	/// the detail area.
	/// </summary>
	private void DetailWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
	{
		try
		{
			Log?.Debug("DetailWorker_DoWork started");
			// The timestamp in the name tells successive detail workers apart in logs and the
			// debugger.
			SetCurrentThreadName("DetailWorker " + DateTime.Now);
			Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
			// Blocks until the main thread is ready, so the dispatcher and TryInvoke calls below
			// have a UI thread to run on.
			WaitOnMainThreadReady();
			Selratia.DataBrowser.DetailView.DetailViewControl newDetailViewControl = (Selratia.DataBrowser.DetailView.DetailViewControl)e.Argument;
			if (newDetailViewControl != null)
			{
				try
				{
					if (!OperationCancelled(sender, e))
					{
						// Invoke is synchronous, so Init has finished before the second
						// cancellation check decides whether to keep the control.
						Selratia.Framework.Architecture.SelratiaThreading.CorrectDispatcher.Invoke(new Action(delegate
						{
							newDetailViewControl.Init();
						}));
						if (!OperationCancelled(sender, e))
						{
							// The field is assigned on this worker thread, and the UI thread is
							// then told through TryInvoke to pick it up.
							detailViewControl = newDetailViewControl;
							TryInvoke(new EventHandler(OnDetailChanged));
						}
						else
						{
							newDetailViewControl.Dispose();
						}
					}
					else
					{
						newDetailViewControl.Dispose();
					}
				}
				catch (Exception)
				{
					newDetailViewControl.Dispose();
					HideDetails();
				}
			}
			else
			{
				HideDetails();
			}
			Log?.Debug("DetailWorker_DoWork Done");
		}
		catch (Exception exc)
		{
			// Errors are reported to the user here and not rethrown, so the BackgroundWorker
			// completion does not receive them as an error.
			Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError(exc);
		}
	}

	/// <summary>
	/// Loads folders of every type in folderTypes into folderBo for FolderWorkerCompleted.
	/// OnDatabaseWorkEnd sits in finally, so the begin/end pair stays balanced even when loading
	/// throws.
	/// </summary>
	private void FolderWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs eventArgs)
	{
		try
		{
			Log?.Debug("FolderWorker DoWork started");
			SetCurrentThreadName("FolderBackingWorker");
			WaitOnMainThreadReady();
			TryInvoke(new EventHandler(OnDatabaseWorkBegin));
			// If GetFolders throws, folderBo keeps its previous value. The completion handler then
			// rebuilds from that value, or returns if it is null.
			folderBo = Selratia.Data.DataBrowser.Folders.GetFolders(folderTypes);
			Log?.Debug("FolderWorker Done");
		}
		catch (Exception e)
		{
			Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError(e);
		}
		finally
		{
			TryInvoke(new EventHandler(OnDatabaseWorkEnd));
		}
	}

	/// <summary>
	/// Runs after FolderWorkerDoWork and fills each tree root from folderBo. It then selects a
	/// folder and scrolls to it.
	/// </summary>
	private void FolderWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs eventArgs)
	{
		// The control may have been closed while the worker was running; touching the tree then is
		// skipped.
		if (base.IsDisposed)
		{
			return;
		}
		if (folderBo == null)
		{
			return;
		}
		// onInit is a counter, so nested init sections balance. It is raised only around the root
		// Init calls, so the selection below runs at its prior value.
		onInit++;
		treeDb.BeginUpdate();
		// Deleted folders are removed first, so no root is built with them.
		folderBo.RemoveDeletedFolders();
		// Only types listed in folderTypes are initialized; a type with no case here is silently
		// skipped.
		foreach (FolderType folderType in folderTypes)
		{
			switch (folderType)
			{
				case FolderType.ColorantSetId:
					rootColorantSets.Init(folderBo);
					break;
				case FolderType.BackingId:
					rootBackings.Init(folderBo);
					break;
				case FolderType.CalibrationBackingId:
					rootCalibrationBackings.Init(folderBo);
					break;
				case FolderType.CatalogId:
					rootCatalogs.Init(folderBo);
					break;
				case FolderType.ResultId:
					rootRecipes.Init(folderBo);
					break;
				case FolderType.TemplateId:
					rootTemplates.Init(folderBo);
					break;
				case FolderType.StandardId:
					rootStandards.Init(folderBo);
					break;
				case FolderType.CanId:
					rootCans.Init(folderBo);
					break;
				case FolderType.ProductionDataId:
					rootProductionData.Init(folderBo);
					break;
				case FolderType.QcTemplateFolderId:
					rootQcMethod.Init(folderBo);
					break;
				case FolderType.QcJobFolderId:
					rootQcJob.Init(folderBo);
					break;
				case FolderType.StandardTemplateId:
					rootStandardTemplate.Init(folderBo);
					break;
				case FolderType.ReportTemplateId:
					rootReportTemplate.Init(folderBo);
					break;
				case FolderType.ProductTemplateId:
					rootProductTemplate.Init(folderBo);
					break;
			}
		}
		onInit--;
		// A just-pasted folder takes precedence over the remembered selection. The field is
		// cleared so it applies only once.
		if (pastedFolderRow != null)
		{
			SelectedTreeItem = pastedFolderRow;
			pastedFolderRow = null;
		}
		else
		{
			SelectRememberedFolder();
		}
		ScrollToSelectedTreeItem();
		treeDb.EndUpdate();
	}

	/// <summary>
	/// Loads the samples of the folder node passed in e.Argument, leaving out the default-excluded
	/// lifecycle statuses. A root node loads nothing. The result is published to
	/// actualCalibrationBackingObjectsList and announced on the UI thread only if the worker was
	/// not cancelled meanwhile.
	/// </summary>
	private void CalibrationBackingWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
	{
		try
		{
			Log?.Debug("CalibrationBackingWorker DoWork started");
			SetCurrentThreadName("CalibrationBackingWorker");
			WaitOnMainThreadReady();
			TryInvoke(new EventHandler(OnDatabaseWorkBegin));
			SelratiaNode node = (SelratiaNode)e.Argument;
			if (!node.IsRoot)
			{
				SampleBO samplesByFolder = Selratia.BusinessLayer.Samples.GetSamplesByFolder(node.OID, SampleLifeCycleStatus.DefaultExcludeSampleLifeCycleStatusList());
				if (!OperationCancelled(sender, e))
				{
					actualCalibrationBackingObjectsList = samplesByFolder;
					TryInvoke(new EventHandler(OnCalibrationBackingObjectsChanged));
				}
			}
			Log?.Debug("CalibrationBackingWorker Done");
		}
		catch (Exception exc)
		{
			Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError(exc);
		}
		finally
		{
			TryInvoke(new EventHandler(OnDatabaseWorkEnd));
		}
	}

	/// <summary>
	/// Picks the folder to select after the tree is filled. An explicit folderToSelect wins and is
	/// paired with folderTypeToSelect. Otherwise, if no usable type is set, the type with the most
	/// recent selection timestamp is chosen. For example, Backing at 10:00 and Catalog at 11:00
	/// gives Catalog. That type's last selected folder is then selected.
	/// </summary>
	private void SelectRememberedFolder()
	{
		if (!folderToSelect.HasValue)
		{
			if (folderTypeToSelect == FolderType.Unknown || !folderTypes.Contains(folderTypeToSelect))
			{
				// The strict comparison lets ties keep the earlier type in folderTypes order. A
				// timestamp equal to MinValue never wins, which leaves folderTypeToSelect
				// unchanged.
				DateTime latestSelectionTime = DateTime.MinValue;
				foreach (FolderType folderType in folderTypes)
				{
					DateTime lastSelectedFolderTimeStamp = OpenFoldersKeeper.Instance.GetLastSelectedFolderTimeStamp(folderType);
					if (lastSelectedFolderTimeStamp.CompareTo(latestSelectionTime) > 0)
					{
						latestSelectionTime = lastSelectedFolderTimeStamp;
						folderTypeToSelect = folderType;
					}
				}
			}
			Guid lastSelectedFolder = OpenFoldersKeeper.Instance.GetLastSelectedFolder(folderTypeToSelect);
			// An empty Guid counts as no remembered folder, so nothing is selected.
			if (!(lastSelectedFolder == Guid.Empty))
			{
				SelectFolderInTree(folderTypeToSelect, lastSelectedFolder);
			}
		}
		else
		{
			SelectFolderInTree(folderTypeToSelect, folderToSelect.Value);
		}
	}

	private void ScrollToSelectedTreeItem()
	{
		// Nothing is scrolled when no node is selected.
		if (treeDb.SelectedNode != null)
		{
			treeDb.SelectedNode.EnsureVisible();
		}
	}

	/// <summary>
	/// Each of these three handlers binds the list field of its kind to the object grid through
	/// SetSampleDataSouce.
	/// </summary>
	private void OnSpectroObjectsChanged(object sender, EventArgs e)
	{
		SetSampleDataSouce(actualSpectroObjectsList);
	}

	private void OnStandardObjectsChanged(object sender, EventArgs e)
	{
		SetSampleDataSouce(actualStandardObjectsList);
	}

	private void OnCatalogObjectsChanged(object sender, EventArgs e)
	{
		SetSampleDataSouce(actualCatalogObjectsList);
	}

	/// <summary>
	/// Uses the current tree node's folder type; currentTreeNode must be set before this is called.
	/// </summary>
	private void LoadDisplaySettings()
	{
		LoadDisplaySettings(currentTreeNode.FolderType);
	}

	/// <summary>
	/// Applies the stored layout for folderType to gridObjectsList. It hides every column, then
	/// shows the stored columns in stored order with stored widths. The flag starts true and drops
	/// to false when a stored name matches no column or several columns. That stops
	/// SetDispalySettings from overwriting the stored layout with a partial one.
	/// </summary>
	private void LoadDisplaySettings(FolderType folderType)
	{
		safeToSaveDisplaySettings = true;
		if (!DataBrowserDisplaySettings.ContainsDataBrowserGrid(currentTreeNode.FolderType))
		{
			SetDefaultDisplaySettings();
		}
		DataBrowserGrid dataBrowserGridByFolderType = DataBrowserDisplaySettings.GetDataBrowserGridByFolderType(folderType);
		// Column options are set even when no stored grid exists, so move and customization rights
		// always follow the current folder type.
		SetColumnOptions();
		if (dataBrowserGridByFolderType == null)
		{
			return;
		}
		foreach (GridColumn column in gridObjectsList.Columns)
		{
			column.Visible = false;
		}
		int visibleIndex = 0;
		// After sorting, visible indexes are renumbered 0, 1, 2 with no gaps. For example, stored
		// Name, Missing, Date gives Name 0 and Date 1.
		dataBrowserGridByFolderType.SortColumnsByVisibleIndex();
		// Grouping by Name lets a missing name and a duplicated name be told apart before Single
		// is called.
		System.Linq.ILookup<string, GridColumn> lookup = System.Linq.Enumerable.ToLookup(gridObjectsList.Columns, x => x.Name);
		foreach (DataBrowserGridColumn dataBrowserGridColumn in dataBrowserGridByFolderType.DataBrowserGridColumns)
		{
			string name = dataBrowserGridColumn.Name;
			if (!lookup.Contains(name))
			{
				safeToSaveDisplaySettings = false;
				Log?.Warn("Column named " + name + " in column display settings was not found");
				continue;
			}
			IEnumerable<GridColumn> gridColumns = lookup[name];
			int sameNameCount = System.Linq.Enumerable.Count(gridColumns);
			if (sameNameCount > 1)
			{
				safeToSaveDisplaySettings = false;
				Log?.Warn($"Multiple columns ({sameNameCount}) with name {name}");
				continue;
			}
			GridColumn gridColumn = System.Linq.Enumerable.Single(gridColumns);
			// In XtraGrid a VisibleIndex of zero or more also makes the column visible again.
			gridColumn.VisibleIndex = visibleIndex++;
			gridColumn.Width = dataBrowserGridColumn.Width;
		}
	}

	/// <summary>
	/// Writes the grid's visible columns into the stored layout for folderType. It does nothing
	/// when the last load flagged the layout unsafe. Columns are collected in collection order, not
	/// display order; LoadDisplaySettings sorts by visible index before applying them. The stored
	/// list is replaced only when at least one column is visible and a grid exists for folderType,
	/// so an all-hidden grid keeps the old layout.
	/// </summary>
	public void SetDispalySettings(FolderType folderType)
	{
		if (!safeToSaveDisplaySettings)
		{
			return;
		}
		if (!DataBrowserDisplaySettings.ContainsDataBrowserGrid(currentTreeNode.FolderType))
		{
			SetDefaultDisplaySettings();
		}
		DataBrowserGrid dataBrowserGridByFolderType = DataBrowserDisplaySettings.GetDataBrowserGridByFolderType(folderType);
		List<DataBrowserGridColumn> visibleColumns = new List<DataBrowserGridColumn>();
		for (int i = 0; i < gridObjectsList.Columns.Count; i++)
		{
			if (gridObjectsList.Columns[i].Visible)
			{
				visibleColumns.Add(new DataBrowserGridColumn(gridObjectsList.Columns[i]));
			}
		}
		if (dataBrowserGridByFolderType != null && visibleColumns.Count > 0)
		{
			dataBrowserGridByFolderType.DataBrowserGridColumns = visibleColumns;
		}
	}

	private void SetDefaultDisplaySettings()
	{
		// Uses the current tree node's folder type; currentTreeNode must be set.
		SetDefaultDisplaySettings(currentTreeNode.FolderType);
	}

	/// <summary>
	/// Rebuilds the default layout for folderType. It hides all grid columns, deletes the stored
	/// grid for the matching table type, and adds a new grid with a title and default columns. A
	/// folder type with no case only hides the columns and leaves the settings unchanged.
	/// </summary>
	private void SetDefaultDisplaySettings(FolderType folderType)
	{
		for (int i = 0; i < gridObjectsList.Columns.Count; i++)
		{
			gridObjectsList.Columns[i].Visible = false;
		}
		// Every add except the last posts an increment, so the indexes run 0 to n-1. For example,
		// Template gives Name 0, colorant set 1 and modification date 2.
		int visibleIndex = 0;
		DataBrowserGrid dataBrowserGrid = null;
		FolderType tableType = FolderType.Unknown;
		string title = "";
		switch (folderType)
		{
			case FolderType.ResultId:
				// The existing entry is deleted before the new one is added, so the defaults
				// replace it rather than sit beside it.
				DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(FolderType.Result);
				dataBrowserGrid = new DataBrowserGrid("Recipes", FolderType.Result);
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdShadePreview, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdShadePreview, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdResultSequence, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdColorantsetName2, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdModificationDate, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(gridColumnRecipeType, visibleIndex));
				break;
			case FolderType.TemplateId:
				DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(FolderType.Template);
				dataBrowserGrid = new DataBrowserGrid("Colormatch Template", FolderType.Template);
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdColorantsetName2, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdModificationDate, visibleIndex));
				break;
			case FolderType.QcJobFolderId:
			case FolderType.QcJobId:
				{
					tableType = ((folderType == FolderType.QcJob) ? FolderType.QcJob : FolderType.QcJobFolder);
					title = ((folderType == FolderType.QcJob) ? "Job" : "QC Jobs");
					DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(tableType);
					dataBrowserGrid = new DataBrowserGrid(title, tableType);
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdPassedFailed, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdShadePreview, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(gridColumnID, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdUserName, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdModificationDate, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(gridColumnStatusInfo, visibleIndex));
					break;
				}
			case FolderType.QcTemplateId:
			case FolderType.QcTemplateFolderId:
				{
					tableType = ((folderType == FolderType.QcTemplateFolder) ? FolderType.QcTemplateFolder : FolderType.QcTemplate);
					title = ((folderType == FolderType.QcTemplateFolder) ? "Qc Method" : "Job Template");
					DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(tableType);
					dataBrowserGrid = new DataBrowserGrid(title, tableType);
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdShadePreview, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(gridColumnID, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdUserName, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdModificationDate, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(gridColumnStatusInfo, visibleIndex));
					break;
				}
			case FolderType.StandardId:
			case FolderType.CatalogId:
			case FolderType.StandardTemplateId:
			case FolderType.SpectroMeterId:
				{
					// This inner switch picks only the table type and title; the four folder types
					// share one default column set.
					switch (folderType)
					{
						case FolderType.SpectroMeterId:
							tableType = FolderType.SpectroMeter;
							title = "SpectroMeter";
							break;
						case FolderType.CatalogId:
							tableType = FolderType.Catalog;
							title = "Catalogs";
							break;
						case FolderType.StandardId:
							tableType = FolderType.Standard;
							title = "Standards";
							break;
						case FolderType.StandardTemplateId:
							tableType = FolderType.StandardTemplate;
							title = "Standard Templates";
							break;
					}
					DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(tableType);
					dataBrowserGrid = new DataBrowserGrid(title, tableType);
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdShadePreview, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdModificationDate, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(gridColumnStatus, visibleIndex));
					break;
				}
			case FolderType.ReportTemplateId:
				DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(FolderType.ReportTemplate);
				dataBrowserGrid = new DataBrowserGrid("Report Templates", FolderType.ReportTemplate);
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(gridColumnReportType, visibleIndex));
				break;
			case FolderType.BackingId:
			case FolderType.CalibrationBackingId:
				{
					tableType = ((folderType == FolderType.Backing) ? FolderType.Backing : FolderType.CalibrationBacking);
					title = ((folderType == FolderType.Backing) ? "Substrate" : "Calibration Substrate");
					DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(tableType);
					dataBrowserGrid = new DataBrowserGrid(title, tableType);
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdShadePreview, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdBackingTechnology, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdModificationDate, visibleIndex++));
					dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(gridColumnStatus, visibleIndex));
					break;
				}
			case FolderType.BrandId:
				DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(FolderType.Brand);
				dataBrowserGrid = new DataBrowserGrid("Brands", FolderType.Brand);
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(gridColumnID, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdModificationDate, visibleIndex));
				break;
			case FolderType.CanId:
				DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(FolderType.Can);
				dataBrowserGrid = new DataBrowserGrid("Cans", FolderType.Can);
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdPrefilledAmount, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdTotalAmount, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdColorantSetName, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdPrefilledName, visibleIndex));
				break;
			case FolderType.ProductionDataId:
				DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(FolderType.ProductionData);
				dataBrowserGrid = new DataBrowserGrid("Produced", FolderType.ProductionData);
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdShadePreview, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdRecipeName, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdColorantsetName2, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdProducedDate, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdColibriUser, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdNumberOfCansString, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdCanName, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdRealTotalAmount, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdMachineName, visibleIndex));
				break;
			case FolderType.ColorantSetId:
				DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(FolderType.ColorantSet);
				dataBrowserGrid = new DataBrowserGrid("Colorant Set", FolderType.ColorantSet);
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(gridColumnMemo, visibleIndex));
				break;
			case FolderType.ProductTemplateId:
				DataBrowserDisplaySettings.DeleteDataBrowserGridByFolderType(FolderType.ProductTemplate);
				dataBrowserGrid = new DataBrowserGrid("Product Templates", FolderType.ProductTemplate);
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdName, visibleIndex++));
				dataBrowserGrid.DataBrowserGridColumns.Add(new DataBrowserGridColumn(grdModificationDate, visibleIndex));
				break;
		}
		// The grid stays null when folderType matched no case, and then nothing is added.
		if (dataBrowserGrid != null)
		{
			DataBrowserDisplaySettings.AddDataBrowserGrid(dataBrowserGrid);
		}
	}

	/// <summary>
	/// Decides which columns the user may move or show through the customization form for the
	/// current folder type. Every column is locked first. The allowed set is then the columns whose
	/// Name equals a custom property ID for the folder's table, plus a fixed list per folder type.
	/// Those columns are unlocked and take their widths from the stored layout. The name column is
	/// editable only in recipe folders for users with RecipeW.
	/// </summary>
	private void SetColumnOptions()
	{
		List<GridColumn> allowedColumns = new List<GridColumn>();
		// NONE means the folder's table has no custom properties, and the ID set stays empty.
		CustomPropertiesType customPropertiesType = FolderImpl.ContainingCustomPropertiesType(currentTreeNode.FolderType);
		ISet<string> customPropertyIds = new HashSet<string>();
		if (customPropertiesType != CustomPropertiesType.NONE)
		{
			IEnumerator<ICustomPropertyType> customPropertyTypeEnumForTable = ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForTable(customPropertiesType);
			while (customPropertyTypeEnumForTable.MoveNext())
			{
				ICustomPropertyType customPropertyType = customPropertyTypeEnumForTable.Current;
				customPropertyIds.Add(customPropertyType.ID);
			}
		}
		foreach (GridColumn column in gridObjectsList.Columns)
		{
			column.OptionsColumn.AllowMove = false;
			column.OptionsColumn.ShowInCustomizationForm = false;
			// A column counts as a custom property column only when its Name equals a property
			// type ID exactly.
			if (customPropertyIds.Contains(column.Name))
			{
				allowedColumns.Add(column);
			}
		}
		// False by default, so the name column is read-only in every folder type except ResultId.
		bool canEditName = false;
		switch (currentTreeNode.FolderType)
		{
			case FolderType.ResultId:
				canEditName = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeW);
				allowedColumns.AddRange(new GridColumn[] { gridColumnMemo, grdModificationDate, grdResultSequence, gridColumnA, gridColumnB, gridColumnC, gridColumnH, gridColumnL, grdColibriUser, gridColumnDE, gridColumnDL, gridColumnDa, gridColumnDb, gridColumnDC, gridColumnDH, grdResultCode, gridColumnAbsoluteCost, gridColumnNormalizedCost, gridColumnRelativeCost, grdName, grdColorantsetName2, gridColumnRecipeType, gridColumnMi1, gridColumnMi2, gridColumnTargetContrast, gridColumnRecipeContrast, gridColumnDeltaContrast });
				break;
			case FolderType.TemplateId:
				allowedColumns.AddRange(new GridColumn[] { gridColumnMemo, grdName, grdModificationDate, grdColibriUser, grdResultCode, gridColumnRecipeType });
				break;
			case FolderType.QcJobId:
			case FolderType.QcJobFolderId:
				allowedColumns.AddRange(new GridColumn[] { gridColumnMemo, gridColumnStatusInfo, grdName, grdModificationDate, grdCreationDate, grdPassedFailed, grdUserName, gridColumnID });
				break;
			case FolderType.QcTemplateId:
			case FolderType.QcTemplateFolderId:
				allowedColumns.AddRange(new GridColumn[] { gridColumnMemo, gridColumnStatusInfo, grdName, grdModificationDate, grdCreationDate, grdUserName, gridColumnID });
				break;
			case FolderType.StandardId:
			case FolderType.CatalogId:
			case FolderType.StandardTemplateId:
			case FolderType.SpectroMeterId:
				allowedColumns.AddRange(new GridColumn[] { gridColumnMemo, gridColumnStatus, grdName, grdModificationDate, grdCreationDate, gridColumnA, gridColumnB, gridColumnC, gridColumnH, gridColumnL, gridColumnID, gridColumnSampleCode, gridColumnContrast });
				break;
			case FolderType.ReportTemplateId:
				allowedColumns.AddRange(new GridColumn[] { grdName, gridColumnReportType });
				break;
			case FolderType.BackingId:
			case FolderType.CalibrationBackingId:
				allowedColumns.AddRange(new GridColumn[] { grdName, gridColumnStatus, grdModificationDate, grdCreationDate, grdBackingTechnology });
				break;
			case FolderType.BrandId:
				allowedColumns.AddRange(new GridColumn[] { grdName, grdModificationDate, grdCreationDate, gridColumnID });
				break;
			case FolderType.CanId:
				allowedColumns.AddRange(new GridColumn[] { grdName, grdPrefilledAmount, grdTotalAmount, grdColorantSetName, grdPrefilledName });
				break;
			case FolderType.ProductionDataId:
				allowedColumns.AddRange(new GridColumn[] { grdRecipeName, grdColorantsetName2, grdProducedDate, grdColibriUser, grdNumberOfCansString, grdCanName, grdRealTotalAmount, grdMachineName });
				break;
			case FolderType.ColorantSetId:
				allowedColumns.AddRange(new GridColumn[] { grdName, gridColumnMemo });
				break;
		}
		grdName.OptionsColumn.AllowFocus = canEditName;
		grdName.OptionsColumn.AllowEdit = canEditName;
		grdName.OptionsColumn.ReadOnly = !canEditName;
		// Widths come from the stored layout for the current node's folder type. The first stored
		// column with a matching name supplies the width, then the inner loop breaks.
		DataBrowserGrid dataBrowserGridByFolderType = DataBrowserDisplaySettings.GetDataBrowserGridByFolderType(currentTreeNode.FolderType);
		foreach (GridColumn column in allowedColumns)
		{
			column.OptionsColumn.AllowMove = true;
			column.OptionsColumn.ShowInCustomizationForm = true;
			foreach (DataBrowserGridColumn dataBrowserGridColumn in dataBrowserGridByFolderType.DataBrowserGridColumns)
			{
				if (!(column.Name == dataBrowserGridColumn.Name))
				{
					continue;
				}
				column.Width = dataBrowserGridColumn.Width;
				break;
			}
		}
	}

	/// <summary>
	/// Forwards null to the overload that takes an argument.
	/// </summary>
	private void ShowHideCustomProperties()
	{
		ShowHideCustomProperties(null);
	}
}
