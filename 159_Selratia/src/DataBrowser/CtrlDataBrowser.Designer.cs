using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain;
using Selratia.Domain.WinForms.Windows;
using Selratia.Framework;
using Selratia.Ui;
using Selratia.Ui.Validators;

using C5;

using DevExpress.Utils;
using DevExpress.XtraBars;


using ObjectViewer3D.UI;









using System.Windows;


using Selratia.Controls.UI;
using Selratia.XtraGrid;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using Selratia.Spectrometer.Abstractions;

namespace Selratia.DataBrowser
{
	public partial class CtrlDataBrowser : XtraUserControl, IDataBrowser, ISupportInitialize
	{
		#region Private Variables
		/// <summary>
		/// Builds the tree, grid, filter, details pane, status bar and progress panel; every
		/// BeginInit and SuspendLayout here must keep a matching EndInit and ResumeLayout at the
		/// end, or layout stays suspended. Column order in the grid follows the AddRange list, not
		/// the order of the blocks below. ApplyResources runs after some properties are set, so
		/// values in the resource file win for those. The details pane is the fixed, lower panel,
		/// so resizing changes only the grid's height. The progress panel is added before the split
		/// container, so it sits above it in z-order.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			DevExpress.XtraEditors.SplitContainerControl splitContainerDataBrowser;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtrlDataBrowser));
			splitContainerControlDetails = new DevExpress.XtraEditors.SplitContainerControl();
			gridDb = new Selratia.XtraGrid.SelratiaGridControl();
			gridObjectsList = new SelratiaGridView();
			grdPassedFailed = new ColibriGridColumn();
			grdShadePreview = new ColibriGridColumn();
			grdBackingTechnology = new ColibriGridColumn();
			grdColorGroup = new ColibriGridColumn();
			grdName = new ColibriGridColumn();
			repositoryItemTextEdit1 = new RepositoryItemTextEdit();
			grdRecipeName = new ColibriGridColumn();
			grdColorantSetName = new ColibriGridColumn();
			grdColorantsetName2 = new ColibriGridColumn();
			grdResultSequence = new ColibriGridColumn();
			grdModificationDate = new ColibriGridColumn();
			grdProducedDate = new ColibriGridColumn();
			grdColibriUser = new ColibriGridColumn();
			grdUserName = new ColibriGridColumn();
			grdPrefilledName = new ColibriGridColumn();
			grdPrefilledAmount = new ColibriGridColumn();
			grdTotalAmount = new ColibriGridColumn();
			gridColumnL = new ColibriGridColumn();
			repositoryItemTextEditLabCh = new RepositoryItemTextEdit();
			gridColumnA = new ColibriGridColumn();
			gridColumnB = new ColibriGridColumn();
			gridColumnC = new ColibriGridColumn();
			gridColumnH = new ColibriGridColumn();
			gridColumnFolderName = new ColibriGridColumn();
			gridColumnPath = new ColibriGridColumn();
			gridColumnStatus = new ColibriGridColumn();
			gridColumnStatusInfo = new ColibriGridColumn();
			gridColumnRecipeType = new ColibriGridColumn();
			gridColumnReportType = new ColibriGridColumn();
			gridColumnMemo = new ColibriGridColumn();
			gridColumnID = new ColibriGridColumn();
			gridColumnSampleCode = new ColibriGridColumn();
			grdResultCode = new ColibriGridColumn();
			grdCanName = new ColibriGridColumn();
			grdNumberOfCansString = new ColibriGridColumn();
			grdRealTotalAmount = new ColibriGridColumn();
			grdMachineName = new ColibriGridColumn();
			gridColumnDE = new ColibriGridColumn();
			gridColumnDL = new ColibriGridColumn();
			gridColumnDa = new ColibriGridColumn();
			gridColumnDb = new ColibriGridColumn();
			gridColumnDC = new ColibriGridColumn();
			gridColumnDH = new ColibriGridColumn();
			gridColumnAbsoluteCost = new ColibriGridColumn();
			gridColumnRelativeCost = new ColibriGridColumn();
			gridColumnNormalizedCost = new ColibriGridColumn();
			gridColumnMi1 = new ColibriGridColumn();
			gridColumnMi2 = new ColibriGridColumn();
			gridColumnTargetContrast = new ColibriGridColumn();
			gridColumnRecipeContrast = new ColibriGridColumn();
			gridColumnDeltaContrast = new ColibriGridColumn();
			gridColumnContrast = new ColibriGridColumn();
			panelControlFilter = new PanelControl();
			buttonEditFilter = new ButtonEdit();
			detachableControlDetails = new Selratia.Controls.UI.DetachableUserControl();
			scrollableControlDetailsView = new XtraScrollableControl();
			treeDb = new TreeView();
			imageListTree = new ImageList(components);
			barMenuManager = new BarManager(components);
			barStatusBar = new Bar();
			barAndDockingController1 = new BarAndDockingController(components);
			barDockControlTop = new BarDockControl();
			barDockControlBottom = new BarDockControl();
			barDockControlLeft = new BarDockControl();
			barDockControlRight = new BarDockControl();
			ProgressBar = new RepositoryItemProgressBar();
			repositoryItemProgressBar2 = new RepositoryItemProgressBar();
			repositoryItemProgressBar1 = new RepositoryItemProgressBar();
			panelProgressInfo = new PanelControl();
			lblProgress = new DevExpress.XtraEditors.LabelControl();
			btnProgressCancel = new DevExpress.XtraEditors.SimpleButton();
			lblItemName = new DevExpress.XtraEditors.LabelControl();
			lblProgressItem = new DevExpress.XtraEditors.LabelControl();
			lblMaxCountProgress = new DevExpress.XtraEditors.LabelControl();
			label2 = new DevExpress.XtraEditors.LabelControl();
			lblProgressCount = new DevExpress.XtraEditors.LabelControl();
			lblDeleting = new DevExpress.XtraEditors.LabelControl();
			lblMaxCountItem = new DevExpress.XtraEditors.LabelControl();
			lblOf = new DevExpress.XtraEditors.LabelControl();
			lblCountItem = new DevExpress.XtraEditors.LabelControl();
			lblProgressName = new DevExpress.XtraEditors.LabelControl();
			progress = new DevExpress.XtraEditors.ProgressBarControl();
			imageListGrid = new ImageList(components);
			popupMenu = new PopupMenu(components);
			grdCreationDate = new ColibriGridColumn();
			splitContainerDataBrowser = new DevExpress.XtraEditors.SplitContainerControl();
			LabelControl labelControl2 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)splitContainerDataBrowser).BeginInit();
			splitContainerDataBrowser.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)splitContainerControlDetails).BeginInit();
			splitContainerControlDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)gridDb).BeginInit();
			((System.ComponentModel.ISupportInitialize)gridObjectsList).BeginInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).BeginInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemTextEditLabCh).BeginInit();
			((System.ComponentModel.ISupportInitialize)panelControlFilter).BeginInit();
			panelControlFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)buttonEditFilter.Properties).BeginInit();
			detachableControlDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)barMenuManager).BeginInit();
			((System.ComponentModel.ISupportInitialize)barAndDockingController1).BeginInit();
			((System.ComponentModel.ISupportInitialize)ProgressBar).BeginInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemProgressBar2).BeginInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemProgressBar1).BeginInit();
			((System.ComponentModel.ISupportInitialize)panelProgressInfo).BeginInit();
			panelProgressInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)progress.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)popupMenu).BeginInit();
			SuspendLayout();
			// 
			// splitContainerDataBrowser
			// 
			resources.ApplyResources(splitContainerDataBrowser, "splitContainerDataBrowser");
			splitContainerDataBrowser.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
			splitContainerDataBrowser.Name = "splitContainerDataBrowser";
			// 
			// splitContainerDataBrowser.Panel1
			// 
			splitContainerDataBrowser.Panel1.Controls.Add(treeDb);
			splitContainerDataBrowser.Panel1.MinSize = 100;
			resources.ApplyResources(splitContainerDataBrowser.Panel1, "splitContainerDataBrowser.Panel1");
			// 
			// splitContainerDataBrowser.Panel2
			// 
			splitContainerDataBrowser.Panel2.Controls.Add(splitContainerControlDetails);
			splitContainerDataBrowser.Panel2.MinSize = 150;
			resources.ApplyResources(splitContainerDataBrowser.Panel2, "splitContainerDataBrowser.Panel2");
			splitContainerDataBrowser.SplitterPosition = 191;
			// 
			// splitContainerControlDetails
			// 
			resources.ApplyResources(splitContainerControlDetails, "splitContainerControlDetails");
			splitContainerControlDetails.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
			splitContainerControlDetails.Horizontal = false;
			splitContainerControlDetails.Name = "splitContainerControlDetails";
			// 
			// splitContainerControlDetails.Panel1
			// 
			splitContainerControlDetails.Panel1.Controls.Add(gridDb);
			splitContainerControlDetails.Panel1.Controls.Add(panelControlFilter);
			resources.ApplyResources(splitContainerControlDetails.Panel1, "splitContainerControlDetails.Panel1");
			// 
			// splitContainerControlDetails.Panel2
			// 
			splitContainerControlDetails.Panel2.Controls.Add(detachableControlDetails);
			resources.ApplyResources(splitContainerControlDetails.Panel2, "splitContainerControlDetails.Panel2");
			splitContainerControlDetails.SplitterPosition = 99;
			// 
			// gridDb
			// 
			resources.ApplyResources(gridDb, "gridDb");
			gridDb.AllowDrop = true;
			gridDb.MainView = gridObjectsList;
			gridDb.Name = "gridDb";
			gridDb.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemTextEdit1, repositoryItemTextEditLabCh });
			gridDb.ViewCollection.AddRange(new BaseView[] { gridObjectsList });
			gridDb.SizeChanged += new System.EventHandler(gridDb_SizeChanged);
			gridDb.DoubleClick += new System.EventHandler(GridDbDoubleClick);
			gridDb.Enter += new System.EventHandler(GridDbEnter);
			gridDb.KeyPress += new KeyPressEventHandler(GridDbKeyPress);
			gridDb.KeyUp += new KeyEventHandler(EventKeyUp);
			gridDb.MouseDown += new MouseEventHandler(GridDbMouseDown);
			gridDb.MouseMove += new MouseEventHandler(EventMouseMove);
			gridDb.MouseUp += new MouseEventHandler(GridDbMouseUp);
			// 
			// gridObjectsList
			// 
			gridObjectsList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			gridObjectsList.Columns.AddRange(new GridColumn[] { grdPassedFailed, grdShadePreview, grdBackingTechnology, grdColorGroup, grdName, grdRecipeName, grdColorantSetName, grdColorantsetName2, grdResultSequence, grdModificationDate, grdProducedDate, grdColibriUser, grdUserName, grdPrefilledName, grdPrefilledAmount, grdTotalAmount, gridColumnL, gridColumnA, gridColumnB, gridColumnC, gridColumnH, gridColumnFolderName, gridColumnPath, gridColumnStatus, gridColumnStatusInfo, gridColumnRecipeType, gridColumnReportType, gridColumnMemo, gridColumnID, gridColumnSampleCode, grdResultCode, grdCanName, grdNumberOfCansString, grdRealTotalAmount, grdMachineName, gridColumnDE, gridColumnDL, gridColumnDa, gridColumnDb, gridColumnDC, gridColumnDH, gridColumnAbsoluteCost, gridColumnRelativeCost, gridColumnNormalizedCost, gridColumnMi1, gridColumnMi2, gridColumnTargetContrast, gridColumnRecipeContrast, gridColumnDeltaContrast, gridColumnContrast, grdCreationDate });
			gridObjectsList.GridControl = gridDb;
			resources.ApplyResources(gridObjectsList, "gridObjectsList");
			gridObjectsList.Name = "gridObjectsList";
			gridObjectsList.OptionsCustomization.AllowGroup = false;
			gridObjectsList.OptionsMenu.EnableFooterMenu = false;
			gridObjectsList.OptionsMenu.EnableGroupPanelMenu = false;
			gridObjectsList.OptionsSelection.EnableAppearanceFocusedCell = false;
			gridObjectsList.OptionsView.EnableAppearanceEvenRow = true;
			gridObjectsList.OptionsView.EnableAppearanceOddRow = true;
			gridObjectsList.OptionsView.ShowDetailButtons = false;
			gridObjectsList.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			gridObjectsList.OptionsView.ShowGroupPanel = false;
			gridObjectsList.OptionsView.ShowHorizontalLines = DefaultBoolean.False;
			gridObjectsList.OptionsView.ShowIndicator = false;
			gridObjectsList.OptionsView.ShowVerticalLines = DefaultBoolean.False;
			gridObjectsList.CustomDrawCell += new RowCellCustomDrawEventHandler(GridObjectsListCustomDrawCell1);
			gridObjectsList.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(GridObjectsListSelectionChanged);
			gridObjectsList.FocusedRowChanged += new FocusedRowChangedEventHandler(GridObjectsListFocusedRowChanged);
			gridObjectsList.FocusedColumnChanged += new FocusedColumnChangedEventHandler(gridObjectsList_FocusedColumnChanged);
			gridObjectsList.RowUpdated += new RowObjectEventHandler(gridObjectsList_RowUpdated);
			gridObjectsList.CustomUnboundColumnData += new CustomColumnDataEventHandler(GridObjectsListCustomUnboundColumnData);
			gridObjectsList.Click += new System.EventHandler(gridObjectsList_Click);
			gridObjectsList.DoubleClick += new System.EventHandler(gridObjectsList_DoubleClick);
			// 
			// grdPassedFailed
			// 
			resources.ApplyResources(grdPassedFailed, "grdPassedFailed");
			grdPassedFailed.FieldName = "PassedAttribute";
			grdPassedFailed.MaxWidth = 45;
			grdPassedFailed.MinWidth = 45;
			grdPassedFailed.Name = "grdPassedFailed";
			grdPassedFailed.OptionsColumn.AllowEdit = false;
			grdPassedFailed.OptionsColumn.AllowFocus = false;
			grdPassedFailed.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdPassedFailed.OptionsColumn.AllowMove = false;
			grdPassedFailed.OptionsColumn.AllowSize = false;
			grdPassedFailed.OptionsColumn.AllowSort = DefaultBoolean.False;
			grdPassedFailed.OptionsColumn.ReadOnly = true;
			grdPassedFailed.OptionsColumn.ShowInCustomizationForm = false;
			grdPassedFailed.OptionsFilter.AllowFilter = false;
			grdPassedFailed.Tag = "RestoreVisibility";
			grdPassedFailed.UnboundType = DevExpress.Data.UnboundColumnType.Object;
			// 
			// grdShadePreview
			// 
			resources.ApplyResources(grdShadePreview, "grdShadePreview");
			grdShadePreview.FieldName = "ColorPreview";
			grdShadePreview.MaxWidth = 45;
			grdShadePreview.MinWidth = 45;
			grdShadePreview.Name = "grdShadePreview";
			grdShadePreview.OptionsColumn.AllowEdit = false;
			grdShadePreview.OptionsColumn.AllowFocus = false;
			grdShadePreview.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdShadePreview.OptionsColumn.AllowMove = false;
			grdShadePreview.OptionsColumn.AllowSize = false;
			grdShadePreview.OptionsColumn.AllowSort = DefaultBoolean.False;
			grdShadePreview.OptionsColumn.ReadOnly = true;
			grdShadePreview.OptionsColumn.ShowInCustomizationForm = false;
			grdShadePreview.OptionsFilter.AllowAutoFilter = false;
			grdShadePreview.OptionsFilter.AllowFilter = false;
			grdShadePreview.Tag = "RestoreVisibility";
			// 
			// grdBackingTechnology
			// 
			resources.ApplyResources(grdBackingTechnology, "grdBackingTechnology");
			grdBackingTechnology.FieldName = "Technology";
			grdBackingTechnology.MinWidth = 50;
			grdBackingTechnology.Name = "grdBackingTechnology";
			grdBackingTechnology.OptionsColumn.AllowEdit = false;
			grdBackingTechnology.OptionsColumn.AllowFocus = false;
			grdBackingTechnology.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdBackingTechnology.OptionsColumn.AllowMove = false;
			grdBackingTechnology.OptionsColumn.ReadOnly = true;
			grdBackingTechnology.OptionsColumn.ShowInCustomizationForm = false;
			grdBackingTechnology.OptionsFilter.AllowFilter = false;
			grdBackingTechnology.Tag = "RestoreVisibility";
			// 
			// grdColorGroup
			// 
			resources.ApplyResources(grdColorGroup, "grdColorGroup");
			grdColorGroup.Name = "grdColorGroup";
			grdColorGroup.OptionsColumn.AllowFocus = false;
			grdColorGroup.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdColorGroup.OptionsColumn.AllowMove = false;
			grdColorGroup.OptionsColumn.ReadOnly = true;
			grdColorGroup.OptionsColumn.ShowInCustomizationForm = false;
			grdColorGroup.OptionsFilter.AllowFilter = false;
			grdColorGroup.Tag = "RestoreVisibility";
			// 
			// grdName
			// 
			resources.ApplyResources(grdName, "grdName");
			grdName.ColumnEdit = repositoryItemTextEdit1;
			grdName.FieldName = "Name";
			grdName.MinWidth = 100;
			grdName.Name = "grdName";
			grdName.OptionsColumn.AllowFocus = false;
			grdName.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdName.OptionsColumn.AllowMove = false;
			grdName.OptionsColumn.ReadOnly = true;
			grdName.OptionsColumn.ShowInCustomizationForm = false;
			grdName.Tag = "RestoreVisibility";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
			repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			repositoryItemTextEdit1.ValidateOnEnterKey = true;
			repositoryItemTextEdit1.Leave += new System.EventHandler(repositoryItemTextEdit1_Leave);
			repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(repositoryItemTextEdit1_Validating);
			// 
			// grdRecipeName
			// 
			resources.ApplyResources(grdRecipeName, "grdRecipeName");
			grdRecipeName.FieldName = "RecipeName";
			grdRecipeName.MinWidth = 100;
			grdRecipeName.Name = "grdRecipeName";
			grdRecipeName.OptionsColumn.AllowFocus = false;
			grdRecipeName.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdRecipeName.OptionsColumn.AllowMove = false;
			grdRecipeName.OptionsColumn.ReadOnly = true;
			grdRecipeName.OptionsColumn.ShowInCustomizationForm = false;
			grdRecipeName.Tag = "RestoreVisibility";
			// 
			// grdColorantSetName
			// 
			resources.ApplyResources(grdColorantSetName, "grdColorantSetName");
			grdColorantSetName.FieldName = "ColorantSetName";
			grdColorantSetName.MinWidth = 100;
			grdColorantSetName.Name = "grdColorantSetName";
			grdColorantSetName.OptionsColumn.AllowFocus = false;
			grdColorantSetName.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdColorantSetName.OptionsColumn.AllowMove = false;
			grdColorantSetName.OptionsColumn.ReadOnly = true;
			grdColorantSetName.OptionsColumn.ShowInCustomizationForm = false;
			grdColorantSetName.Tag = "RestoreVisibility";
			// 
			// grdColorantsetName2
			// 
			resources.ApplyResources(grdColorantsetName2, "grdColorantsetName2");
			grdColorantsetName2.FieldName = "ColorantsetName";
			grdColorantsetName2.MinWidth = 100;
			grdColorantsetName2.Name = "grdColorantsetName2";
			grdColorantsetName2.OptionsColumn.AllowFocus = false;
			grdColorantsetName2.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdColorantsetName2.OptionsColumn.AllowMove = false;
			grdColorantsetName2.OptionsColumn.ReadOnly = true;
			grdColorantsetName2.OptionsColumn.ShowInCustomizationForm = false;
			grdColorantsetName2.Tag = "RestoreVisibility";
			// 
			// grdResultSequence
			// 
			resources.ApplyResources(grdResultSequence, "grdResultSequence");
			grdResultSequence.FieldName = "Sequence";
			grdResultSequence.Name = "grdResultSequence";
			grdResultSequence.OptionsColumn.AllowFocus = false;
			grdResultSequence.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdResultSequence.OptionsColumn.AllowMove = false;
			grdResultSequence.OptionsColumn.ReadOnly = true;
			grdResultSequence.OptionsColumn.ShowInCustomizationForm = false;
			grdResultSequence.Tag = "RestoreVisibility";
			// 
			// grdModificationDate
			// 
			resources.ApplyResources(grdModificationDate, "grdModificationDate");
			grdModificationDate.DisplayFormat.FormatString = "g";
			grdModificationDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			grdModificationDate.FieldName = "ModificationDate";
			grdModificationDate.MinWidth = 90;
			grdModificationDate.Name = "grdModificationDate";
			grdModificationDate.OptionsColumn.AllowFocus = false;
			grdModificationDate.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdModificationDate.OptionsColumn.AllowMove = false;
			grdModificationDate.OptionsColumn.ReadOnly = true;
			grdModificationDate.OptionsColumn.ShowInCustomizationForm = false;
			grdModificationDate.Tag = "RestoreVisibility";
			// 
			// grdProducedDate
			// 
			resources.ApplyResources(grdProducedDate, "grdProducedDate");
			grdProducedDate.DisplayFormat.FormatString = "g";
			grdProducedDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			grdProducedDate.FieldName = "ProducedDate";
			grdProducedDate.MinWidth = 90;
			grdProducedDate.Name = "grdProducedDate";
			grdProducedDate.OptionsColumn.AllowFocus = false;
			grdProducedDate.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdProducedDate.OptionsColumn.AllowMove = false;
			grdProducedDate.OptionsColumn.ReadOnly = true;
			grdProducedDate.OptionsColumn.ShowInCustomizationForm = false;
			grdProducedDate.Tag = "RestoreVisibility";
			// 
			// grdColibriUser
			// 
			resources.ApplyResources(grdColibriUser, "grdColibriUser");
			grdColibriUser.FieldName = "ColibriUser";
			grdColibriUser.MinWidth = 40;
			grdColibriUser.Name = "grdColibriUser";
			grdColibriUser.OptionsColumn.AllowFocus = false;
			grdColibriUser.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdColibriUser.OptionsColumn.AllowMove = false;
			grdColibriUser.OptionsColumn.ReadOnly = true;
			grdColibriUser.OptionsColumn.ShowInCustomizationForm = false;
			grdColibriUser.Tag = "RestoreVisibility";
			// 
			// grdUserName
			// 
			resources.ApplyResources(grdUserName, "grdUserName");
			grdUserName.FieldName = "UserName";
			grdUserName.MinWidth = 40;
			grdUserName.Name = "grdUserName";
			grdUserName.OptionsColumn.AllowFocus = false;
			grdUserName.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdUserName.OptionsColumn.AllowMove = false;
			grdUserName.OptionsColumn.ReadOnly = true;
			grdUserName.OptionsColumn.ShowInCustomizationForm = false;
			grdUserName.Tag = "RestoreVisibility";
			// 
			// grdPrefilledName
			// 
			resources.ApplyResources(grdPrefilledName, "grdPrefilledName");
			grdPrefilledName.FieldName = "PrefilledName";
			grdPrefilledName.MinWidth = 40;
			grdPrefilledName.Name = "grdPrefilledName";
			grdPrefilledName.OptionsColumn.AllowFocus = false;
			grdPrefilledName.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdPrefilledName.OptionsColumn.AllowMove = false;
			grdPrefilledName.OptionsColumn.ReadOnly = true;
			grdPrefilledName.OptionsColumn.ShowInCustomizationForm = false;
			grdPrefilledName.Tag = "RestoreVisibility";
			// 
			// grdPrefilledAmount
			// 
			resources.ApplyResources(grdPrefilledAmount, "grdPrefilledAmount");
			grdPrefilledAmount.DisplayFormat.FormatString = "f2";
			grdPrefilledAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			grdPrefilledAmount.FieldName = "PrefilledAmount";
			grdPrefilledAmount.MinWidth = 40;
			grdPrefilledAmount.Name = "grdPrefilledAmount";
			grdPrefilledAmount.OptionsColumn.AllowFocus = false;
			grdPrefilledAmount.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdPrefilledAmount.OptionsColumn.AllowMove = false;
			grdPrefilledAmount.OptionsColumn.ReadOnly = true;
			grdPrefilledAmount.OptionsColumn.ShowInCustomizationForm = false;
			grdPrefilledAmount.Tag = "RestoreVisibility";
			// 
			// grdTotalAmount
			// 
			resources.ApplyResources(grdTotalAmount, "grdTotalAmount");
			grdTotalAmount.DisplayFormat.FormatString = "f2";
			grdTotalAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			grdTotalAmount.FieldName = "TotalAmount";
			grdTotalAmount.MinWidth = 40;
			grdTotalAmount.Name = "grdTotalAmount";
			grdTotalAmount.OptionsColumn.AllowFocus = false;
			grdTotalAmount.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdTotalAmount.OptionsColumn.AllowMove = false;
			grdTotalAmount.OptionsColumn.ReadOnly = true;
			grdTotalAmount.OptionsColumn.ShowInCustomizationForm = false;
			grdTotalAmount.Tag = "RestoreVisibility";
			// 
			// gridColumnL
			// 
			resources.ApplyResources(gridColumnL, "gridColumnL");
			gridColumnL.ColumnEdit = repositoryItemTextEditLabCh;
			gridColumnL.FieldName = "L";
			gridColumnL.MinWidth = 45;
			gridColumnL.Name = "gridColumnL";
			gridColumnL.OptionsColumn.AllowFocus = false;
			gridColumnL.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnL.OptionsColumn.AllowMove = false;
			gridColumnL.OptionsColumn.ReadOnly = true;
			gridColumnL.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemTextEditLabCh
			// 
			resources.ApplyResources(repositoryItemTextEditLabCh, "repositoryItemTextEditLabCh");
			repositoryItemTextEditLabCh.DisplayFormat.FormatString = "f2";
			repositoryItemTextEditLabCh.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			repositoryItemTextEditLabCh.EditFormat.FormatString = "f2";
			repositoryItemTextEditLabCh.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			repositoryItemTextEditLabCh.Name = "repositoryItemTextEditLabCh";
			// 
			// gridColumnA
			// 
			resources.ApplyResources(gridColumnA, "gridColumnA");
			gridColumnA.ColumnEdit = repositoryItemTextEditLabCh;
			gridColumnA.FieldName = "a";
			gridColumnA.MinWidth = 45;
			gridColumnA.Name = "gridColumnA";
			gridColumnA.OptionsColumn.AllowFocus = false;
			gridColumnA.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnA.OptionsColumn.AllowMove = false;
			gridColumnA.OptionsColumn.ReadOnly = true;
			gridColumnA.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnB
			// 
			resources.ApplyResources(gridColumnB, "gridColumnB");
			gridColumnB.ColumnEdit = repositoryItemTextEditLabCh;
			gridColumnB.FieldName = "b";
			gridColumnB.MinWidth = 45;
			gridColumnB.Name = "gridColumnB";
			gridColumnB.OptionsColumn.AllowFocus = false;
			gridColumnB.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnB.OptionsColumn.AllowMove = false;
			gridColumnB.OptionsColumn.ReadOnly = true;
			gridColumnB.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnC
			// 
			resources.ApplyResources(gridColumnC, "gridColumnC");
			gridColumnC.ColumnEdit = repositoryItemTextEditLabCh;
			gridColumnC.FieldName = "C";
			gridColumnC.MinWidth = 45;
			gridColumnC.Name = "gridColumnC";
			gridColumnC.OptionsColumn.AllowFocus = false;
			gridColumnC.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnC.OptionsColumn.AllowMove = false;
			gridColumnC.OptionsColumn.ReadOnly = true;
			gridColumnC.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnH
			// 
			resources.ApplyResources(gridColumnH, "gridColumnH");
			gridColumnH.ColumnEdit = repositoryItemTextEditLabCh;
			gridColumnH.FieldName = "h";
			gridColumnH.MinWidth = 45;
			gridColumnH.Name = "gridColumnH";
			gridColumnH.OptionsColumn.AllowFocus = false;
			gridColumnH.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnH.OptionsColumn.AllowMove = false;
			gridColumnH.OptionsColumn.ReadOnly = true;
			gridColumnH.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnFolderName
			// 
			resources.ApplyResources(gridColumnFolderName, "gridColumnFolderName");
			gridColumnFolderName.FieldName = "FolderName";
			gridColumnFolderName.MinWidth = 40;
			gridColumnFolderName.Name = "gridColumnFolderName";
			gridColumnFolderName.OptionsColumn.AllowFocus = false;
			gridColumnFolderName.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnFolderName.OptionsColumn.AllowMove = false;
			gridColumnFolderName.OptionsColumn.ReadOnly = true;
			gridColumnFolderName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnPath
			// 
			resources.ApplyResources(gridColumnPath, "gridColumnPath");
			gridColumnPath.FieldName = "Path";
			gridColumnPath.MinWidth = 40;
			gridColumnPath.Name = "gridColumnPath";
			gridColumnPath.OptionsColumn.AllowFocus = false;
			gridColumnPath.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnPath.OptionsColumn.AllowMove = false;
			gridColumnPath.OptionsColumn.ReadOnly = true;
			gridColumnPath.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnStatus
			// 
			resources.ApplyResources(gridColumnStatus, "gridColumnStatus");
			gridColumnStatus.FieldName = "Status";
			gridColumnStatus.MinWidth = 40;
			gridColumnStatus.Name = "gridColumnStatus";
			gridColumnStatus.OptionsColumn.AllowFocus = false;
			gridColumnStatus.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnStatus.OptionsColumn.AllowMove = false;
			gridColumnStatus.OptionsColumn.ReadOnly = true;
			gridColumnStatus.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnStatusInfo
			// 
			resources.ApplyResources(gridColumnStatusInfo, "gridColumnStatusInfo");
			gridColumnStatusInfo.FieldName = "StatusInfo";
			gridColumnStatusInfo.MinWidth = 40;
			gridColumnStatusInfo.Name = "gridColumnStatusInfo";
			gridColumnStatusInfo.OptionsColumn.AllowFocus = false;
			gridColumnStatusInfo.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnStatusInfo.OptionsColumn.AllowMove = false;
			gridColumnStatusInfo.OptionsColumn.ReadOnly = true;
			gridColumnStatusInfo.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnRecipeType
			// 
			resources.ApplyResources(gridColumnRecipeType, "gridColumnRecipeType");
			gridColumnRecipeType.FieldName = "RecipeType";
			gridColumnRecipeType.MinWidth = 40;
			gridColumnRecipeType.Name = "gridColumnRecipeType";
			gridColumnRecipeType.OptionsColumn.AllowFocus = false;
			gridColumnRecipeType.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnRecipeType.OptionsColumn.AllowMove = false;
			gridColumnRecipeType.OptionsColumn.ReadOnly = true;
			gridColumnRecipeType.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnReportType
			// 
			resources.ApplyResources(gridColumnReportType, "gridColumnReportType");
			gridColumnReportType.FieldName = "ReportType";
			gridColumnReportType.MinWidth = 40;
			gridColumnReportType.Name = "gridColumnReportType";
			gridColumnReportType.OptionsColumn.AllowFocus = false;
			gridColumnReportType.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnReportType.OptionsColumn.AllowMove = false;
			gridColumnReportType.OptionsColumn.ReadOnly = true;
			gridColumnReportType.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnMemo
			// 
			resources.ApplyResources(gridColumnMemo, "gridColumnMemo");
			gridColumnMemo.FieldName = "Memo";
			gridColumnMemo.MinWidth = 40;
			gridColumnMemo.Name = "gridColumnMemo";
			gridColumnMemo.OptionsColumn.AllowFocus = false;
			gridColumnMemo.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnMemo.OptionsColumn.AllowMove = false;
			gridColumnMemo.OptionsColumn.ReadOnly = true;
			gridColumnMemo.OptionsColumn.ShowInCustomizationForm = false;
			gridColumnMemo.Tag = "RestoreVisibility";
			// 
			// gridColumnID
			// 
			resources.ApplyResources(gridColumnID, "gridColumnID");
			gridColumnID.FieldName = "ID";
			gridColumnID.MinWidth = 40;
			gridColumnID.Name = "gridColumnID";
			gridColumnID.OptionsColumn.AllowFocus = false;
			gridColumnID.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnID.OptionsColumn.AllowMove = false;
			gridColumnID.OptionsColumn.ReadOnly = true;
			gridColumnID.OptionsColumn.ShowInCustomizationForm = false;
			gridColumnID.Tag = "RestoreVisibility";
			// 
			// gridColumnSampleCode
			// 
			resources.ApplyResources(gridColumnSampleCode, "gridColumnSampleCode");
			gridColumnSampleCode.FieldName = "SampleCode";
			gridColumnSampleCode.MinWidth = 40;
			gridColumnSampleCode.Name = "gridColumnSampleCode";
			gridColumnSampleCode.OptionsColumn.AllowFocus = false;
			gridColumnSampleCode.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnSampleCode.OptionsColumn.AllowMove = false;
			gridColumnSampleCode.OptionsColumn.ReadOnly = true;
			gridColumnSampleCode.OptionsColumn.ShowInCustomizationForm = false;
			gridColumnSampleCode.Tag = "RestoreVisibility";
			// 
			// grdResultCode
			// 
			resources.ApplyResources(grdResultCode, "grdResultCode");
			grdResultCode.FieldName = "ResultCode";
			grdResultCode.MinWidth = 40;
			grdResultCode.Name = "grdResultCode";
			grdResultCode.OptionsColumn.AllowFocus = false;
			grdResultCode.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdResultCode.OptionsColumn.AllowMove = false;
			grdResultCode.OptionsColumn.ReadOnly = true;
			grdResultCode.OptionsColumn.ShowInCustomizationForm = false;
			grdResultCode.Tag = "RestoreVisibility";
			// 
			// grdCanName
			// 
			resources.ApplyResources(grdCanName, "grdCanName");
			grdCanName.FieldName = "CanName";
			grdCanName.MinWidth = 40;
			grdCanName.Name = "grdCanName";
			grdCanName.OptionsColumn.AllowFocus = false;
			grdCanName.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdCanName.OptionsColumn.AllowMove = false;
			grdCanName.OptionsColumn.ReadOnly = true;
			grdCanName.OptionsColumn.ShowInCustomizationForm = false;
			grdCanName.Tag = "RestoreVisibility";
			// 
			// grdNumberOfCansString
			// 
			resources.ApplyResources(grdNumberOfCansString, "grdNumberOfCansString");
			grdNumberOfCansString.FieldName = "NumberOfCansString";
			grdNumberOfCansString.Name = "grdNumberOfCansString";
			grdNumberOfCansString.OptionsColumn.AllowFocus = false;
			grdNumberOfCansString.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdNumberOfCansString.OptionsColumn.AllowMove = false;
			grdNumberOfCansString.OptionsColumn.ReadOnly = true;
			grdNumberOfCansString.OptionsColumn.ShowInCustomizationForm = false;
			grdNumberOfCansString.Tag = "RestoreVisibility";
			// 
			// grdRealTotalAmount
			// 
			resources.ApplyResources(grdRealTotalAmount, "grdRealTotalAmount");
			grdRealTotalAmount.DisplayFormat.FormatString = "f2";
			grdRealTotalAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			grdRealTotalAmount.FieldName = "RealTotalAmount";
			grdRealTotalAmount.Name = "grdRealTotalAmount";
			grdRealTotalAmount.OptionsColumn.AllowFocus = false;
			grdRealTotalAmount.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdRealTotalAmount.OptionsColumn.AllowMove = false;
			grdRealTotalAmount.OptionsColumn.ReadOnly = true;
			grdRealTotalAmount.OptionsColumn.ShowInCustomizationForm = false;
			grdRealTotalAmount.Tag = "RestoreVisibility";
			// 
			// grdMachineName
			// 
			resources.ApplyResources(grdMachineName, "grdMachineName");
			grdMachineName.FieldName = "MachineName";
			grdMachineName.MinWidth = 40;
			grdMachineName.Name = "grdMachineName";
			grdMachineName.OptionsColumn.AllowFocus = false;
			grdMachineName.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdMachineName.OptionsColumn.AllowMove = false;
			grdMachineName.OptionsColumn.ReadOnly = true;
			grdMachineName.OptionsColumn.ShowInCustomizationForm = false;
			grdMachineName.Tag = "RestoreVisibility";
			// 
			// gridColumnDE
			// 
			resources.ApplyResources(gridColumnDE, "gridColumnDE");
			gridColumnDE.DisplayFormat.FormatString = "f2";
			gridColumnDE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnDE.FieldName = "DeltaE";
			gridColumnDE.MinWidth = 45;
			gridColumnDE.Name = "gridColumnDE";
			gridColumnDE.OptionsColumn.AllowFocus = false;
			gridColumnDE.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnDE.OptionsColumn.AllowMove = false;
			gridColumnDE.OptionsColumn.ReadOnly = true;
			gridColumnDE.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnDL
			// 
			resources.ApplyResources(gridColumnDL, "gridColumnDL");
			gridColumnDL.DisplayFormat.FormatString = "f2";
			gridColumnDL.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnDL.FieldName = "DeltaL";
			gridColumnDL.MinWidth = 45;
			gridColumnDL.Name = "gridColumnDL";
			gridColumnDL.OptionsColumn.AllowFocus = false;
			gridColumnDL.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnDL.OptionsColumn.AllowMove = false;
			gridColumnDL.OptionsColumn.ReadOnly = true;
			gridColumnDL.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnDa
			// 
			resources.ApplyResources(gridColumnDa, "gridColumnDa");
			gridColumnDa.DisplayFormat.FormatString = "f2";
			gridColumnDa.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnDa.FieldName = "Deltaa";
			gridColumnDa.MinWidth = 45;
			gridColumnDa.Name = "gridColumnDa";
			gridColumnDa.OptionsColumn.AllowFocus = false;
			gridColumnDa.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnDa.OptionsColumn.AllowMove = false;
			gridColumnDa.OptionsColumn.ReadOnly = true;
			gridColumnDa.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnDb
			// 
			resources.ApplyResources(gridColumnDb, "gridColumnDb");
			gridColumnDb.DisplayFormat.FormatString = "f2";
			gridColumnDb.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnDb.FieldName = "Deltab";
			gridColumnDb.MinWidth = 45;
			gridColumnDb.Name = "gridColumnDb";
			gridColumnDb.OptionsColumn.AllowFocus = false;
			gridColumnDb.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnDb.OptionsColumn.AllowMove = false;
			gridColumnDb.OptionsColumn.ReadOnly = true;
			gridColumnDb.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnDC
			// 
			resources.ApplyResources(gridColumnDC, "gridColumnDC");
			gridColumnDC.DisplayFormat.FormatString = "f2";
			gridColumnDC.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnDC.FieldName = "DeltaC";
			gridColumnDC.MinWidth = 45;
			gridColumnDC.Name = "gridColumnDC";
			gridColumnDC.OptionsColumn.AllowFocus = false;
			gridColumnDC.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnDC.OptionsColumn.AllowMove = false;
			gridColumnDC.OptionsColumn.ReadOnly = true;
			gridColumnDC.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnDH
			// 
			resources.ApplyResources(gridColumnDH, "gridColumnDH");
			gridColumnDH.DisplayFormat.FormatString = "f2";
			gridColumnDH.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnDH.FieldName = "DeltaH";
			gridColumnDH.MinWidth = 45;
			gridColumnDH.Name = "gridColumnDH";
			gridColumnDH.OptionsColumn.AllowFocus = false;
			gridColumnDH.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnDH.OptionsColumn.AllowMove = false;
			gridColumnDH.OptionsColumn.ReadOnly = true;
			gridColumnDH.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnAbsoluteCost
			// 
			resources.ApplyResources(gridColumnAbsoluteCost, "gridColumnAbsoluteCost");
			gridColumnAbsoluteCost.DisplayFormat.FormatString = "f2";
			gridColumnAbsoluteCost.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnAbsoluteCost.FieldName = AbsoluteCostColumnName;
			gridColumnAbsoluteCost.MinWidth = 45;
			gridColumnAbsoluteCost.Name = "gridColumnAbsoluteCost";
			gridColumnAbsoluteCost.OptionsColumn.AllowFocus = false;
			gridColumnAbsoluteCost.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnAbsoluteCost.OptionsColumn.AllowMove = false;
			gridColumnAbsoluteCost.OptionsColumn.ReadOnly = true;
			gridColumnAbsoluteCost.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnRelativeCost
			// 
			resources.ApplyResources(gridColumnRelativeCost, "gridColumnRelativeCost");
			gridColumnRelativeCost.DisplayFormat.FormatString = "f2";
			gridColumnRelativeCost.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnRelativeCost.FieldName = RelativeCostColumnName;
			gridColumnRelativeCost.MinWidth = 45;
			gridColumnRelativeCost.Name = "gridColumnRelativeCost";
			gridColumnRelativeCost.OptionsColumn.AllowFocus = false;
			gridColumnRelativeCost.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnRelativeCost.OptionsColumn.AllowMove = false;
			gridColumnRelativeCost.OptionsColumn.ReadOnly = true;
			gridColumnRelativeCost.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnNormalizedCost
			// 
			resources.ApplyResources(gridColumnNormalizedCost, "gridColumnNormalizedCost");
			gridColumnNormalizedCost.DisplayFormat.FormatString = "f2";
			gridColumnNormalizedCost.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnNormalizedCost.FieldName = RelativeCostColumnName;
			gridColumnNormalizedCost.MinWidth = 45;
			gridColumnNormalizedCost.Name = "gridColumnNormalizedCost";
			gridColumnNormalizedCost.OptionsColumn.AllowFocus = false;
			gridColumnNormalizedCost.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnNormalizedCost.OptionsColumn.AllowMove = false;
			gridColumnNormalizedCost.OptionsColumn.ReadOnly = true;
			gridColumnNormalizedCost.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnMi1
			// 
			resources.ApplyResources(gridColumnMi1, "gridColumnMi1");
			gridColumnMi1.DisplayFormat.FormatString = "f2";
			gridColumnMi1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnMi1.FieldName = "Mi1";
			gridColumnMi1.MinWidth = 45;
			gridColumnMi1.Name = "gridColumnMi1";
			gridColumnMi1.OptionsColumn.AllowFocus = false;
			gridColumnMi1.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnMi1.OptionsColumn.AllowMove = false;
			gridColumnMi1.OptionsColumn.ReadOnly = true;
			gridColumnMi1.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnMi2
			// 
			resources.ApplyResources(gridColumnMi2, "gridColumnMi2");
			gridColumnMi2.DisplayFormat.FormatString = "f2";
			gridColumnMi2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnMi2.FieldName = "Mi2";
			gridColumnMi2.MinWidth = 45;
			gridColumnMi2.Name = "gridColumnMi2";
			gridColumnMi2.OptionsColumn.AllowFocus = false;
			gridColumnMi2.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnMi2.OptionsColumn.AllowMove = false;
			gridColumnMi2.OptionsColumn.ReadOnly = true;
			gridColumnMi2.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnTargetContrast
			// 
			resources.ApplyResources(gridColumnTargetContrast, "gridColumnTargetContrast");
			gridColumnTargetContrast.DisplayFormat.FormatString = "f2";
			gridColumnTargetContrast.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnTargetContrast.FieldName = "TargetContrast";
			gridColumnTargetContrast.MinWidth = 45;
			gridColumnTargetContrast.Name = "gridColumnTargetContrast";
			gridColumnTargetContrast.OptionsColumn.AllowFocus = false;
			gridColumnTargetContrast.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnTargetContrast.OptionsColumn.AllowMove = false;
			gridColumnTargetContrast.OptionsColumn.ReadOnly = true;
			gridColumnTargetContrast.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnRecipeContrast
			// 
			resources.ApplyResources(gridColumnRecipeContrast, "gridColumnRecipeContrast");
			gridColumnRecipeContrast.DisplayFormat.FormatString = "f2";
			gridColumnRecipeContrast.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnRecipeContrast.FieldName = "RecipeContrast";
			gridColumnRecipeContrast.MinWidth = 45;
			gridColumnRecipeContrast.Name = "gridColumnRecipeContrast";
			gridColumnRecipeContrast.OptionsColumn.AllowFocus = false;
			gridColumnRecipeContrast.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnRecipeContrast.OptionsColumn.AllowMove = false;
			gridColumnRecipeContrast.OptionsColumn.ReadOnly = true;
			gridColumnRecipeContrast.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnDeltaContrast
			// 
			resources.ApplyResources(gridColumnDeltaContrast, "gridColumnDeltaContrast");
			gridColumnDeltaContrast.DisplayFormat.FormatString = "f2";
			gridColumnDeltaContrast.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnDeltaContrast.FieldName = "DeltaContrast";
			gridColumnDeltaContrast.MinWidth = 45;
			gridColumnDeltaContrast.Name = "gridColumnDeltaContrast";
			gridColumnDeltaContrast.OptionsColumn.AllowFocus = false;
			gridColumnDeltaContrast.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnDeltaContrast.OptionsColumn.AllowMove = false;
			gridColumnDeltaContrast.OptionsColumn.ReadOnly = true;
			gridColumnDeltaContrast.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// gridColumnContrast
			// 
			resources.ApplyResources(gridColumnContrast, "gridColumnContrast");
			gridColumnContrast.DisplayFormat.FormatString = "f2";
			gridColumnContrast.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnContrast.FieldName = "Contrast";
			gridColumnContrast.Name = "gridColumnContrast";
			gridColumnContrast.OptionsColumn.AllowFocus = false;
			gridColumnContrast.OptionsColumn.AllowGroup = DefaultBoolean.False;
			gridColumnContrast.OptionsColumn.AllowMove = false;
			gridColumnContrast.OptionsColumn.ReadOnly = true;
			gridColumnContrast.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// panelControlFilter
			// 
			panelControlFilter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			panelControlFilter.Controls.Add(labelControl2);
			panelControlFilter.Controls.Add(buttonEditFilter);
			resources.ApplyResources(panelControlFilter, "panelControlFilter");
			panelControlFilter.Name = "panelControlFilter";
			// 
			// labelControl2
			// 
			resources.ApplyResources(labelControl2, "labelControl2");
			labelControl2.Name = "labelControl2";
			// 
			// buttonEditFilter
			// 
			resources.ApplyResources(buttonEditFilter, "buttonEditFilter");
			buttonEditFilter.Name = "buttonEditFilter";
			buttonEditFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditFilter.Properties.Buttons")))) });
			buttonEditFilter.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonEditFilterPropertiesButtonClick);
			buttonEditFilter.EditValueChanged += new System.EventHandler(ButtonEditFilterEditValueChanged);
			// 
			// detachableControlDetails
			// 
			detachableControlDetails.Controls.Add(scrollableControlDetailsView);
			resources.ApplyResources(detachableControlDetails, "detachableControlDetails");
			detachableControlDetails.FillGap = false;
			detachableControlDetails.Name = "detachableControlDetails";
			// 
			// scrollableControlDetailsView
			// 
			resources.ApplyResources(scrollableControlDetailsView, "scrollableControlDetailsView");
			scrollableControlDetailsView.Name = "scrollableControlDetailsView";
			// 
			// treeDb
			// 
			resources.ApplyResources(treeDb, "treeDb");
			treeDb.AllowDrop = true;
			treeDb.BorderStyle = System.Windows.Forms.BorderStyle.None;
			treeDb.HideSelection = false;
			treeDb.HotTracking = true;
			treeDb.ImageList = imageListTree;
			treeDb.ItemHeight = 16;
			treeDb.Name = "treeDb";
			treeDb.AfterCollapse += new TreeViewEventHandler(TreeDbAfterCollapse);
			treeDb.AfterExpand += new TreeViewEventHandler(TreeDbAfterExpand);
			treeDb.ItemDrag += new ItemDragEventHandler(TreeDbItemDrag);
			treeDb.BeforeSelect += new TreeViewCancelEventHandler(TreeDbBeforeSelect);
			treeDb.AfterSelect += new TreeViewEventHandler(TreeDbAfterSelect);
			treeDb.DoubleClick += new System.EventHandler(TreeDbDoubleClick);
			treeDb.Enter += new System.EventHandler(TreeDbEnter);
			treeDb.KeyUp += new KeyEventHandler(EventKeyUp);
			treeDb.MouseUp += new MouseEventHandler(TreeDbMouseUp);
			// 
			// imageListTree
			// 
			imageListTree.ColorDepth = ColorDepth.Depth8Bit;
			resources.ApplyResources(imageListTree, "imageListTree");
			imageListTree.TransparentColor = System.Drawing.Color.White;
			// 
			// barMenuManager
			// 
			barMenuManager.Bars.AddRange(new Bar[] { barStatusBar });
			barMenuManager.Controller = barAndDockingController1;
			barMenuManager.DockControls.Add(barDockControlTop);
			barMenuManager.DockControls.Add(barDockControlBottom);
			barMenuManager.DockControls.Add(barDockControlLeft);
			barMenuManager.DockControls.Add(barDockControlRight);
			barMenuManager.Form = this;
			barMenuManager.MaxItemId = 24;
			barMenuManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { ProgressBar, repositoryItemProgressBar2, repositoryItemProgressBar1 });
			barMenuManager.StatusBar = barStatusBar;
			// 
			// barStatusBar
			// 
			barStatusBar.BarName = "StatusBar";
			barStatusBar.CanDockStyle = BarCanDockStyle.Bottom;
			barStatusBar.DockCol = 0;
			barStatusBar.DockRow = 0;
			barStatusBar.DockStyle = BarDockStyle.Bottom;
			barStatusBar.OptionsBar.AllowQuickCustomization = false;
			barStatusBar.OptionsBar.DrawDragBorder = false;
			barStatusBar.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(barStatusBar, "barStatusBar");
			// 
			// barAndDockingController1
			// 
			barAndDockingController1.AppearancesDocking.FloatFormCaption.ForeColor = ((System.Drawing.Color)(resources.GetObject("barAndDockingController1.AppearancesDocking.FloatFormCaption.ForeColor")));
			barAndDockingController1.AppearancesDocking.FloatFormCaption.Options.UseForeColor = true;
			barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
			barAndDockingController1.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
			barAndDockingController1.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
			// 
			// barDockControlTop
			// 
			barDockControlTop.CausesValidation = false;
			resources.ApplyResources(barDockControlTop, "barDockControlTop");
			// 
			// barDockControlBottom
			// 
			barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
			// 
			// barDockControlLeft
			// 
			barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
			// 
			// barDockControlRight
			// 
			barDockControlRight.CausesValidation = false;
			resources.ApplyResources(barDockControlRight, "barDockControlRight");
			// 
			// ProgressBar
			// 
			ProgressBar.Name = "ProgressBar";
			// 
			// repositoryItemProgressBar2
			// 
			repositoryItemProgressBar2.Name = "repositoryItemProgressBar2";
			// 
			// repositoryItemProgressBar1
			// 
			repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
			// 
			// panelProgressInfo
			// 
			resources.ApplyResources(panelProgressInfo, "panelProgressInfo");
			panelProgressInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
			panelProgressInfo.Controls.Add(lblProgress);
			panelProgressInfo.Controls.Add(btnProgressCancel);
			panelProgressInfo.Controls.Add(lblItemName);
			panelProgressInfo.Controls.Add(lblProgressItem);
			panelProgressInfo.Controls.Add(lblMaxCountProgress);
			panelProgressInfo.Controls.Add(label2);
			panelProgressInfo.Controls.Add(lblProgressCount);
			panelProgressInfo.Controls.Add(lblDeleting);
			panelProgressInfo.Controls.Add(lblMaxCountItem);
			panelProgressInfo.Controls.Add(lblOf);
			panelProgressInfo.Controls.Add(lblCountItem);
			panelProgressInfo.Controls.Add(lblProgressName);
			panelProgressInfo.Controls.Add(progress);
			panelProgressInfo.Name = "panelProgressInfo";
			// 
			// lblProgress
			// 
			resources.ApplyResources(lblProgress, "lblProgress");
			lblProgress.Name = "lblProgress";
			// 
			// btnProgressCancel
			// 
			resources.ApplyResources(btnProgressCancel, "btnProgressCancel");
			btnProgressCancel.Name = "btnProgressCancel";
			btnProgressCancel.Click += new System.EventHandler(BtnDeleteCancelClick);
			btnProgressCancel.MouseLeave += new System.EventHandler(BtnDeleteCancelMouseLeave);
			btnProgressCancel.MouseHover += new System.EventHandler(BtnDeleteCancelMouseHover);
			// 
			// lblItemName
			// 
			resources.ApplyResources(lblItemName, "lblItemName");
			lblItemName.Name = "lblItemName";
			// 
			// lblProgressItem
			// 
			resources.ApplyResources(lblProgressItem, "lblProgressItem");
			lblProgressItem.Name = "lblProgressItem";
			// 
			// lblMaxCountProgress
			// 
			resources.ApplyResources(lblMaxCountProgress, "lblMaxCountProgress");
			lblMaxCountProgress.Name = "lblMaxCountProgress";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// lblProgressCount
			// 
			resources.ApplyResources(lblProgressCount, "lblProgressCount");
			lblProgressCount.Name = "lblProgressCount";
			// 
			// lblDeleting
			// 
			resources.ApplyResources(lblDeleting, "lblDeleting");
			lblDeleting.Name = "lblDeleting";
			// 
			// lblMaxCountItem
			// 
			resources.ApplyResources(lblMaxCountItem, "lblMaxCountItem");
			lblMaxCountItem.Name = "lblMaxCountItem";
			// 
			// lblOf
			// 
			resources.ApplyResources(lblOf, "lblOf");
			lblOf.Name = "lblOf";
			// 
			// lblCountItem
			// 
			resources.ApplyResources(lblCountItem, "lblCountItem");
			lblCountItem.Name = "lblCountItem";
			// 
			// lblProgressName
			// 
			resources.ApplyResources(lblProgressName, "lblProgressName");
			lblProgressName.Name = "lblProgressName";
			// 
			// progress
			// 
			resources.ApplyResources(progress, "progress");
			progress.Name = "progress";
			// 
			// imageListGrid
			// 
			imageListGrid.ColorDepth = ColorDepth.Depth8Bit;
			resources.ApplyResources(imageListGrid, "imageListGrid");
			imageListGrid.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// popupMenu
			// 
			popupMenu.Manager = barMenuManager;
			popupMenu.Name = "popupMenu";
			// 
			// grdCreationDate
			// 
			resources.ApplyResources(grdCreationDate, "grdCreationDate");
			grdCreationDate.DisplayFormat.FormatString = "g";
			grdCreationDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			grdCreationDate.FieldName = "CreationDate";
			grdCreationDate.Name = "grdCreationDate";
			grdCreationDate.OptionsColumn.AllowFocus = false;
			grdCreationDate.OptionsColumn.AllowGroup = DefaultBoolean.False;
			grdCreationDate.OptionsColumn.AllowMove = false;
			grdCreationDate.OptionsColumn.ReadOnly = true;
			grdCreationDate.OptionsColumn.ShowInCustomizationForm = false;
			grdCreationDate.Tag = "RestoreVisiblity";
			// 
			// CtrlDataBrowser
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(panelProgressInfo);
			Controls.Add(splitContainerDataBrowser);
			Controls.Add(barDockControlLeft);
			Controls.Add(barDockControlRight);
			Controls.Add(barDockControlBottom);
			Controls.Add(barDockControlTop);
			Name = "CtrlDataBrowser";
			((System.ComponentModel.ISupportInitialize)splitContainerDataBrowser).EndInit();
			splitContainerDataBrowser.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)splitContainerControlDetails).EndInit();
			splitContainerControlDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)gridDb).EndInit();
			((System.ComponentModel.ISupportInitialize)gridObjectsList).EndInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).EndInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemTextEditLabCh).EndInit();
			((System.ComponentModel.ISupportInitialize)panelControlFilter).EndInit();
			panelControlFilter.ResumeLayout(false);
			panelControlFilter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)buttonEditFilter.Properties).EndInit();
			detachableControlDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)barMenuManager).EndInit();
			((System.ComponentModel.ISupportInitialize)barAndDockingController1).EndInit();
			((System.ComponentModel.ISupportInitialize)ProgressBar).EndInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemProgressBar2).EndInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemProgressBar1).EndInit();
			((System.ComponentModel.ISupportInitialize)panelProgressInfo).EndInit();
			panelProgressInfo.ResumeLayout(false);
			panelProgressInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)progress.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)popupMenu).EndInit();
			ResumeLayout(false);
		}

		#endregion Private Variables
	}
}
