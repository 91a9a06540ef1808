using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Biz.ObjectViewer3D.Data;
using Selratia.Ui.ImportExport;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.Ui.ImportExport
{
    partial class ExportToolsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
		private GridColumn colParentFolder;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToolsForm));
			var editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			var serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			var serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
			var serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
			var serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
			repositoryItemButtonEditRemove = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			labelControlExportFormat = new DevExpress.XtraEditors.LabelControl();
			comboBoxEditExportFormats = new DevExpress.XtraEditors.ComboBoxEdit();
			groupControlRecipeSelection = new DevExpress.XtraEditors.GroupControl();
			simpleButtonCancelAddRecipes = new DevExpress.XtraEditors.SimpleButton();
			labelControlProgressStatusAddRecipe = new DevExpress.XtraEditors.LabelControl();
			labelControlCollectionCount = new DevExpress.XtraEditors.LabelControl();
			labelControlProductCount = new DevExpress.XtraEditors.LabelControl();
			labelControlRecipeCount = new DevExpress.XtraEditors.LabelControl();
			labelControlNoOfCollections = new DevExpress.XtraEditors.LabelControl();
			labelControlNoOfProducts = new DevExpress.XtraEditors.LabelControl();
			labelControlNoOfRecipes = new DevExpress.XtraEditors.LabelControl();
			progressBarControlRecipeSelection = new DevExpress.XtraEditors.ProgressBarControl();
			gridControlRecipes = new DevExpress.XtraGrid.GridControl();
			gridViewRecipes = new DevExpress.XtraGrid.Views.Grid.GridView();
			colOid = new DevExpress.XtraGrid.Columns.GridColumn();
			colColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
			colName = new DevExpress.XtraGrid.Columns.GridColumn();
			colParentFolder = new DevExpress.XtraGrid.Columns.GridColumn();
			colCoordL = new DevExpress.XtraGrid.Columns.GridColumn();
			colCoordA = new DevExpress.XtraGrid.Columns.GridColumn();
			colCoordB = new DevExpress.XtraGrid.Columns.GridColumn();
			colCoordC = new DevExpress.XtraGrid.Columns.GridColumn();
			colCoordH = new DevExpress.XtraGrid.Columns.GridColumn();
			colRecipeAmount = new DevExpress.XtraGrid.Columns.GridColumn();
			colRemoveRecipe = new DevExpress.XtraGrid.Columns.GridColumn();
			simpleButtonClearList = new DevExpress.XtraEditors.SimpleButton();
			simpleButtonAddRecipes = new DevExpress.XtraEditors.SimpleButton();
			groupControlExportSettings = new DevExpress.XtraEditors.GroupControl();
			xtraScrollableControl = new DevExpress.XtraEditors.XtraScrollableControl();
			heroConfigurationControl = new Selratia.Ui.ImportExport.HeroConfigurationControl();
			largoConfigurationControl = new Selratia.Ui.ImportExport.LargoConfigurationControl();
			selveraConfigurationControl = new Selratia.Ui.ImportExport.SelveraConfigurationControl();
			prismaProConfigurationControl = new Selratia.Ui.ImportExport.PrismaProConfigurationControl();
			belvitoShopConfigurationControl = new Selratia.Ui.ImportExport.BelvitoShopConfigurationControl();
			italtintoConfigurationControl = new Selratia.Ui.ImportExport.ItaltintoConfigurationControl();
			simpleButtonExportRecipes = new DevExpress.XtraEditors.SimpleButton();
			groupControlExport = new DevExpress.XtraEditors.GroupControl();
			labelControlProgressStatusLoadRecipes = new DevExpress.XtraEditors.LabelControl();
			progressBarControlLoadRecipes = new DevExpress.XtraEditors.ProgressBarControl();
			labelControlProgressStatus = new DevExpress.XtraEditors.LabelControl();
			simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			progressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
			colibriGroupControlGeneralSettings = new DevExpress.XtraEditors.GroupControl();
			checkEditEnableProductCodeUpdate = new DevExpress.XtraEditors.CheckEdit();
			labelControlCLSValue = new DevExpress.XtraEditors.LabelControl();
			labelControlFSPSValue = new DevExpress.XtraEditors.LabelControl();
			labelControlRQSValue = new DevExpress.XtraEditors.LabelControl();
			labelControlRecipeQueueSize = new DevExpress.XtraEditors.LabelControl();
			labelControlFilterSetPackageSize = new DevExpress.XtraEditors.LabelControl();
			labelControlCacheLimitSize = new DevExpress.XtraEditors.LabelControl();
			simpleButtonAdvancedSettings = new DevExpress.XtraEditors.SimpleButton();
			labelControlMinDosageAmountUnit = new DevExpress.XtraEditors.LabelControl();
			textEditMinDosageAmount = new DevExpress.XtraEditors.TextEdit();
			labelControlMinDosageAmount = new DevExpress.XtraEditors.LabelControl();
			materialParameterDS1 = new Selratia.Biz.ObjectViewer3D.Data.MaterialParameterDS();
			((System.ComponentModel.ISupportInitialize)(repositoryItemButtonEditRemove)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(comboBoxEditExportFormats.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(groupControlRecipeSelection)).BeginInit();
			groupControlRecipeSelection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(progressBarControlRecipeSelection.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(gridControlRecipes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(gridViewRecipes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(groupControlExportSettings)).BeginInit();
			groupControlExportSettings.SuspendLayout();
			xtraScrollableControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(groupControlExport)).BeginInit();
			groupControlExport.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(progressBarControlLoadRecipes.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(progressBarControl.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(colibriGroupControlGeneralSettings)).BeginInit();
			colibriGroupControlGeneralSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(checkEditEnableProductCodeUpdate.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(textEditMinDosageAmount.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(materialParameterDS1)).BeginInit();
			SuspendLayout();
			// 
			// repositoryItemButtonEditRemove
			// 
			resources.ApplyResources(repositoryItemButtonEditRemove, "repositoryItemButtonEditRemove");
			resources.ApplyResources(editorButtonImageOptions1, "editorButtonImageOptions1");
			repositoryItemButtonEditRemove.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemButtonEditRemove.Buttons"), resources.GetString("repositoryItemButtonEditRemove.Buttons1"), (int)resources.GetObject("repositoryItemButtonEditRemove.Buttons2"), (bool)resources.GetObject("repositoryItemButtonEditRemove.Buttons3"), (bool)resources.GetObject("repositoryItemButtonEditRemove.Buttons4"), (bool)resources.GetObject("repositoryItemButtonEditRemove.Buttons5"), editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("repositoryItemButtonEditRemove.Buttons6"), resources.GetObject("repositoryItemButtonEditRemove.Buttons7"), (DevExpress.Utils.SuperToolTip)resources.GetObject("repositoryItemButtonEditRemove.Buttons8"), (DevExpress.Utils.ToolTipAnchor)resources.GetObject("repositoryItemButtonEditRemove.Buttons9")) });
			repositoryItemButtonEditRemove.Name = "repositoryItemButtonEditRemove";
			repositoryItemButtonEditRemove.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// labelControlExportFormat
			// 
			resources.ApplyResources(labelControlExportFormat, "labelControlExportFormat");
			labelControlExportFormat.Name = "labelControlExportFormat";
			// 
			// comboBoxEditExportFormats
			// 
			resources.ApplyResources(comboBoxEditExportFormats, "comboBoxEditExportFormats");
			comboBoxEditExportFormats.Name = "comboBoxEditExportFormats";
			comboBoxEditExportFormats.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("comboBoxEditExportFormats.Properties.Buttons")) });
			comboBoxEditExportFormats.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			comboBoxEditExportFormats.SelectedIndexChanged += new System.EventHandler(ComboBoxEditExportFormatsSelectedIndexChanged);
			// 
			// groupControlRecipeSelection
			// 
			resources.ApplyResources(groupControlRecipeSelection, "groupControlRecipeSelection");
			groupControlRecipeSelection.Controls.Add(simpleButtonCancelAddRecipes);
			groupControlRecipeSelection.Controls.Add(labelControlProgressStatusAddRecipe);
			groupControlRecipeSelection.Controls.Add(labelControlCollectionCount);
			groupControlRecipeSelection.Controls.Add(labelControlProductCount);
			groupControlRecipeSelection.Controls.Add(labelControlRecipeCount);
			groupControlRecipeSelection.Controls.Add(labelControlNoOfCollections);
			groupControlRecipeSelection.Controls.Add(labelControlNoOfProducts);
			groupControlRecipeSelection.Controls.Add(labelControlNoOfRecipes);
			groupControlRecipeSelection.Controls.Add(progressBarControlRecipeSelection);
			groupControlRecipeSelection.Controls.Add(gridControlRecipes);
			groupControlRecipeSelection.Controls.Add(simpleButtonClearList);
			groupControlRecipeSelection.Controls.Add(simpleButtonAddRecipes);
			groupControlRecipeSelection.Name = "groupControlRecipeSelection";
			// 
			// simpleButtonCancelAddRecipes
			// 
			resources.ApplyResources(simpleButtonCancelAddRecipes, "simpleButtonCancelAddRecipes");
			simpleButtonCancelAddRecipes.Name = "simpleButtonCancelAddRecipes";
			simpleButtonCancelAddRecipes.Click += new System.EventHandler(simpleButtonCancelAddRecipes_Click);
			// 
			// labelControlProgressStatusAddRecipe
			// 
			resources.ApplyResources(labelControlProgressStatusAddRecipe, "labelControlProgressStatusAddRecipe");
			labelControlProgressStatusAddRecipe.Name = "labelControlProgressStatusAddRecipe";
			// 
			// labelControlCollectionCount
			// 
			labelControlCollectionCount.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControlCollectionCount.Appearance.Font");
			labelControlCollectionCount.Appearance.Options.UseFont = true;
			resources.ApplyResources(labelControlCollectionCount, "labelControlCollectionCount");
			labelControlCollectionCount.Name = "labelControlCollectionCount";
			// 
			// labelControlProductCount
			// 
			labelControlProductCount.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControlProductCount.Appearance.Font");
			labelControlProductCount.Appearance.Options.UseFont = true;
			resources.ApplyResources(labelControlProductCount, "labelControlProductCount");
			labelControlProductCount.Name = "labelControlProductCount";
			// 
			// labelControlRecipeCount
			// 
			labelControlRecipeCount.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControlRecipeCount.Appearance.Font");
			labelControlRecipeCount.Appearance.Options.UseFont = true;
			resources.ApplyResources(labelControlRecipeCount, "labelControlRecipeCount");
			labelControlRecipeCount.Name = "labelControlRecipeCount";
			// 
			// labelControlNoOfCollections
			// 
			resources.ApplyResources(labelControlNoOfCollections, "labelControlNoOfCollections");
			labelControlNoOfCollections.Name = "labelControlNoOfCollections";
			// 
			// labelControlNoOfProducts
			// 
			resources.ApplyResources(labelControlNoOfProducts, "labelControlNoOfProducts");
			labelControlNoOfProducts.Name = "labelControlNoOfProducts";
			// 
			// labelControlNoOfRecipes
			// 
			resources.ApplyResources(labelControlNoOfRecipes, "labelControlNoOfRecipes");
			labelControlNoOfRecipes.Name = "labelControlNoOfRecipes";
			// 
			// progressBarControlRecipeSelection
			// 
			resources.ApplyResources(progressBarControlRecipeSelection, "progressBarControlRecipeSelection");
			progressBarControlRecipeSelection.Name = "progressBarControlRecipeSelection";
			progressBarControlRecipeSelection.Properties.ShowTitle = true;
			// 
			// gridControlRecipes
			// 
			resources.ApplyResources(gridControlRecipes, "gridControlRecipes");
			gridControlRecipes.MainView = gridViewRecipes;
			gridControlRecipes.Name = "gridControlRecipes";
			gridControlRecipes.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewRecipes });
			// 
			// gridViewRecipes
			// 
			gridViewRecipes.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colOid, colColorPreview, colName, colParentFolder, colCoordL, colCoordA, colCoordB, colCoordC, colCoordH, colRecipeAmount, colRemoveRecipe });
			gridViewRecipes.GridControl = gridControlRecipes;
			gridViewRecipes.Name = "gridViewRecipes";
			gridViewRecipes.OptionsSelection.MultiSelect = true;
			gridViewRecipes.OptionsView.ShowDetailButtons = false;
			gridViewRecipes.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			gridViewRecipes.OptionsView.ShowGroupPanel = false;
			gridViewRecipes.OptionsView.ShowIndicator = false;
			gridViewRecipes.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(GridViewRecipesCustomDrawCell);
			// 
			// colOid
			// 
			colOid.FieldName = "Oid";
			colOid.Name = "colOid";
			colOid.OptionsColumn.AllowEdit = false;
			colOid.OptionsColumn.AllowFocus = false;
			colOid.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			colOid.OptionsColumn.ReadOnly = true;
			// 
			// colColorPreview
			// 
			colColorPreview.FieldName = "ColorPreview";
			colColorPreview.Name = "colColorPreview";
			colColorPreview.OptionsColumn.AllowEdit = false;
			colColorPreview.OptionsColumn.AllowFocus = false;
			colColorPreview.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			colColorPreview.OptionsColumn.ReadOnly = true;
			// 
			// colName
			// 
			resources.ApplyResources(colName, "colName");
			colName.FieldName = "Name";
			colName.Name = "colName";
			colName.OptionsColumn.AllowEdit = false;
			colName.OptionsColumn.AllowFocus = false;
			colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			colName.OptionsColumn.ReadOnly = true;
			// 
			// colParentFolder
			// 
			resources.ApplyResources(colParentFolder, "colParentFolder");
			colParentFolder.FieldName = "ParentFolder";
			colParentFolder.Name = "colParentFolder";
			// 
			// colCoordL
			// 
			resources.ApplyResources(colCoordL, "colCoordL");
			colCoordL.FieldName = "L";
			colCoordL.Name = "colCoordL";
			colCoordL.OptionsColumn.AllowEdit = false;
			colCoordL.OptionsColumn.AllowFocus = false;
			colCoordL.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			colCoordL.OptionsColumn.ReadOnly = true;
			// 
			// colCoordA
			// 
			resources.ApplyResources(colCoordA, "colCoordA");
			colCoordA.FieldName = "a";
			colCoordA.Name = "colCoordA";
			colCoordA.OptionsColumn.AllowEdit = false;
			colCoordA.OptionsColumn.AllowFocus = false;
			colCoordA.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			colCoordA.OptionsColumn.ReadOnly = true;
			// 
			// colCoordB
			// 
			resources.ApplyResources(colCoordB, "colCoordB");
			colCoordB.FieldName = "b";
			colCoordB.Name = "colCoordB";
			colCoordB.OptionsColumn.AllowEdit = false;
			colCoordB.OptionsColumn.AllowFocus = false;
			colCoordB.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			colCoordB.OptionsColumn.ReadOnly = true;
			// 
			// colCoordC
			// 
			resources.ApplyResources(colCoordC, "colCoordC");
			colCoordC.FieldName = "C";
			colCoordC.Name = "colCoordC";
			colCoordC.OptionsColumn.AllowEdit = false;
			colCoordC.OptionsColumn.AllowFocus = false;
			colCoordC.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			colCoordC.OptionsColumn.ReadOnly = true;
			// 
			// colCoordH
			// 
			resources.ApplyResources(colCoordH, "colCoordH");
			colCoordH.FieldName = "h";
			colCoordH.Name = "colCoordH";
			colCoordH.OptionsColumn.AllowEdit = false;
			colCoordH.OptionsColumn.AllowFocus = false;
			colCoordH.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			colCoordH.OptionsColumn.ReadOnly = true;
			// 
			// colRecipeAmount
			// 
			resources.ApplyResources(colRecipeAmount, "colRecipeAmount");
			colRecipeAmount.FieldName = "#";
			colRecipeAmount.Name = "colRecipeAmount";
			colRecipeAmount.OptionsColumn.AllowEdit = false;
			colRecipeAmount.OptionsColumn.AllowFocus = false;
			colRecipeAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			colRecipeAmount.OptionsColumn.ReadOnly = true;
			// 
			// colRemoveRecipe
			// 
			colRemoveRecipe.ColumnEdit = repositoryItemButtonEditRemove;
			colRemoveRecipe.Name = "colRemoveRecipe";
			colRemoveRecipe.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			colRemoveRecipe.OptionsColumn.FixedWidth = true;
			colRemoveRecipe.OptionsColumn.ReadOnly = true;
			// 
			// simpleButtonClearList
			// 
			resources.ApplyResources(simpleButtonClearList, "simpleButtonClearList");
			simpleButtonClearList.Name = "simpleButtonClearList";
			simpleButtonClearList.Click += new System.EventHandler(SimpleButtonClearListClick);
			// 
			// simpleButtonAddRecipes
			// 
			resources.ApplyResources(simpleButtonAddRecipes, "simpleButtonAddRecipes");
			simpleButtonAddRecipes.Name = "simpleButtonAddRecipes";
			simpleButtonAddRecipes.Click += new System.EventHandler(SimpleButtonAddRecipesClick);
			// 
			// groupControlExportSettings
			// 
			resources.ApplyResources(groupControlExportSettings, "groupControlExportSettings");
			groupControlExportSettings.Controls.Add(xtraScrollableControl);
			groupControlExportSettings.Name = "groupControlExportSettings";
			// 
			// xtraScrollableControl
			// 
			xtraScrollableControl.Controls.Add(heroConfigurationControl);
			xtraScrollableControl.Controls.Add(largoConfigurationControl);
			xtraScrollableControl.Controls.Add(selveraConfigurationControl);
			xtraScrollableControl.Controls.Add(prismaProConfigurationControl);
			xtraScrollableControl.Controls.Add(belvitoShopConfigurationControl);
			xtraScrollableControl.Controls.Add(italtintoConfigurationControl);
			resources.ApplyResources(xtraScrollableControl, "xtraScrollableControl");
			xtraScrollableControl.Name = "xtraScrollableControl";
			// 
			// heroConfigurationControl
			// 
			resources.ApplyResources(heroConfigurationControl, "heroConfigurationControl");
			heroConfigurationControl.Name = "heroConfigurationControl";
			// 
			// largoConfigurationControl
			// 
			resources.ApplyResources(largoConfigurationControl, "largoConfigurationControl");
			largoConfigurationControl.Name = "largoConfigurationControl";
			// 
			// selveraConfigurationControl
			// 
			resources.ApplyResources(selveraConfigurationControl, "selveraConfigurationControl");
			selveraConfigurationControl.Name = "selveraConfigurationControl";
			// 
			// prismaProConfigurationControl
			// 
			resources.ApplyResources(prismaProConfigurationControl, "prismaProConfigurationControl");
			prismaProConfigurationControl.Name = "prismaProConfigurationControl";
			// 
			// belvitoShopConfigurationControl
			// 
			resources.ApplyResources(belvitoShopConfigurationControl, "belvitoShopConfigurationControl");
			belvitoShopConfigurationControl.Name = "belvitoShopConfigurationControl";
			// 
			// italtintoConfigurationControl
			// 
			resources.ApplyResources(italtintoConfigurationControl, "italtintoConfigurationControl");
			italtintoConfigurationControl.Name = "italtintoConfigurationControl";
			// 
			// simpleButtonExportRecipes
			// 
			resources.ApplyResources(simpleButtonExportRecipes, "simpleButtonExportRecipes");
			simpleButtonExportRecipes.Name = "simpleButtonExportRecipes";
			simpleButtonExportRecipes.Click += new System.EventHandler(SimpleButtonExportRecipesClick);
			// 
			// groupControlExport
			// 
			resources.ApplyResources(groupControlExport, "groupControlExport");
			groupControlExport.Controls.Add(labelControlProgressStatusLoadRecipes);
			groupControlExport.Controls.Add(progressBarControlLoadRecipes);
			groupControlExport.Controls.Add(labelControlProgressStatus);
			groupControlExport.Controls.Add(simpleButtonCancel);
			groupControlExport.Controls.Add(progressBarControl);
			groupControlExport.Controls.Add(simpleButtonExportRecipes);
			groupControlExport.Name = "groupControlExport";
			// 
			// labelControlProgressStatusLoadRecipes
			// 
			resources.ApplyResources(labelControlProgressStatusLoadRecipes, "labelControlProgressStatusLoadRecipes");
			labelControlProgressStatusLoadRecipes.Name = "labelControlProgressStatusLoadRecipes";
			// 
			// progressBarControlLoadRecipes
			// 
			resources.ApplyResources(progressBarControlLoadRecipes, "progressBarControlLoadRecipes");
			progressBarControlLoadRecipes.Name = "progressBarControlLoadRecipes";
			progressBarControlLoadRecipes.Properties.ShowTitle = true;
			// 
			// labelControlProgressStatus
			// 
			resources.ApplyResources(labelControlProgressStatus, "labelControlProgressStatus");
			labelControlProgressStatus.Name = "labelControlProgressStatus";
			// 
			// simpleButtonCancel
			// 
			resources.ApplyResources(simpleButtonCancel, "simpleButtonCancel");
			simpleButtonCancel.Name = "simpleButtonCancel";
			simpleButtonCancel.Click += new System.EventHandler(SimpleButtonCancelClick);
			// 
			// progressBarControl
			// 
			resources.ApplyResources(progressBarControl, "progressBarControl");
			progressBarControl.Name = "progressBarControl";
			progressBarControl.Properties.ShowTitle = true;
			// 
			// colibriGroupControlGeneralSettings
			// 
			resources.ApplyResources(colibriGroupControlGeneralSettings, "colibriGroupControlGeneralSettings");
			colibriGroupControlGeneralSettings.Controls.Add(checkEditEnableProductCodeUpdate);
			colibriGroupControlGeneralSettings.Controls.Add(labelControlCLSValue);
			colibriGroupControlGeneralSettings.Controls.Add(labelControlFSPSValue);
			colibriGroupControlGeneralSettings.Controls.Add(labelControlRQSValue);
			colibriGroupControlGeneralSettings.Controls.Add(labelControlRecipeQueueSize);
			colibriGroupControlGeneralSettings.Controls.Add(labelControlFilterSetPackageSize);
			colibriGroupControlGeneralSettings.Controls.Add(labelControlCacheLimitSize);
			colibriGroupControlGeneralSettings.Controls.Add(simpleButtonAdvancedSettings);
			colibriGroupControlGeneralSettings.Controls.Add(labelControlMinDosageAmountUnit);
			colibriGroupControlGeneralSettings.Controls.Add(textEditMinDosageAmount);
			colibriGroupControlGeneralSettings.Controls.Add(labelControlMinDosageAmount);
			colibriGroupControlGeneralSettings.Controls.Add(comboBoxEditExportFormats);
			colibriGroupControlGeneralSettings.Controls.Add(labelControlExportFormat);
			colibriGroupControlGeneralSettings.Name = "colibriGroupControlGeneralSettings";
			// 
			// checkEditEnableProductCodeUpdate
			// 
			resources.ApplyResources(checkEditEnableProductCodeUpdate, "checkEditEnableProductCodeUpdate");
			checkEditEnableProductCodeUpdate.Name = "checkEditEnableProductCodeUpdate";
			checkEditEnableProductCodeUpdate.Properties.Caption = resources.GetString("checkEditEnableProductCodeUpdate.Properties.Caption");
			// 
			// labelControlCLSValue
			// 
			labelControlCLSValue.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControlCLSValue.Appearance.Font");
			labelControlCLSValue.Appearance.Options.UseFont = true;
			resources.ApplyResources(labelControlCLSValue, "labelControlCLSValue");
			labelControlCLSValue.Name = "labelControlCLSValue";
			// 
			// labelControlFSPSValue
			// 
			labelControlFSPSValue.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControlFSPSValue.Appearance.Font");
			labelControlFSPSValue.Appearance.Options.UseFont = true;
			resources.ApplyResources(labelControlFSPSValue, "labelControlFSPSValue");
			labelControlFSPSValue.Name = "labelControlFSPSValue";
			// 
			// labelControlRQSValue
			// 
			labelControlRQSValue.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControlRQSValue.Appearance.Font");
			labelControlRQSValue.Appearance.Options.UseFont = true;
			resources.ApplyResources(labelControlRQSValue, "labelControlRQSValue");
			labelControlRQSValue.Name = "labelControlRQSValue";
			// 
			// labelControlRecipeQueueSize
			// 
			resources.ApplyResources(labelControlRecipeQueueSize, "labelControlRecipeQueueSize");
			labelControlRecipeQueueSize.Name = "labelControlRecipeQueueSize";
			// 
			// labelControlFilterSetPackageSize
			// 
			resources.ApplyResources(labelControlFilterSetPackageSize, "labelControlFilterSetPackageSize");
			labelControlFilterSetPackageSize.Name = "labelControlFilterSetPackageSize";
			// 
			// labelControlCacheLimitSize
			// 
			resources.ApplyResources(labelControlCacheLimitSize, "labelControlCacheLimitSize");
			labelControlCacheLimitSize.Name = "labelControlCacheLimitSize";
			// 
			// simpleButtonAdvancedSettings
			// 
			resources.ApplyResources(simpleButtonAdvancedSettings, "simpleButtonAdvancedSettings");
			simpleButtonAdvancedSettings.Name = "simpleButtonAdvancedSettings";
			simpleButtonAdvancedSettings.Click += new System.EventHandler(simpleButtonAdvancedSettings_Click);
			// 
			// labelControlMinDosageAmountUnit
			// 
			resources.ApplyResources(labelControlMinDosageAmountUnit, "labelControlMinDosageAmountUnit");
			labelControlMinDosageAmountUnit.Name = "labelControlMinDosageAmountUnit";
			// 
			// textEditMinDosageAmount
			// 
			resources.ApplyResources(textEditMinDosageAmount, "textEditMinDosageAmount");
			textEditMinDosageAmount.Name = "textEditMinDosageAmount";
			textEditMinDosageAmount.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("textEditMinDosageAmount.Properties.Mask.MaskType");
			// 
			// labelControlMinDosageAmount
			// 
			resources.ApplyResources(labelControlMinDosageAmount, "labelControlMinDosageAmount");
			labelControlMinDosageAmount.Name = "labelControlMinDosageAmount";
			// 
			// materialParameterDS1
			// 
			materialParameterDS1.DataSetName = "MaterialParameterDS";
			materialParameterDS1.Namespace = "http://tempuri.org/MaterialParameterDS.xsd";
			materialParameterDS1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// ExportToolsForm
			// 
			Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(colibriGroupControlGeneralSettings);
			Controls.Add(groupControlExport);
			Controls.Add(groupControlExportSettings);
			Controls.Add(groupControlRecipeSelection);
			Name = "ExportToolsForm";
			Load += new System.EventHandler(ExportToolsForm_Load);
			((System.ComponentModel.ISupportInitialize)(repositoryItemButtonEditRemove)).EndInit();
			((System.ComponentModel.ISupportInitialize)(comboBoxEditExportFormats.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(groupControlRecipeSelection)).EndInit();
			groupControlRecipeSelection.ResumeLayout(false);
			groupControlRecipeSelection.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(progressBarControlRecipeSelection.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(gridControlRecipes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(gridViewRecipes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(groupControlExportSettings)).EndInit();
			groupControlExportSettings.ResumeLayout(false);
			xtraScrollableControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(groupControlExport)).EndInit();
			groupControlExport.ResumeLayout(false);
			groupControlExport.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(progressBarControlLoadRecipes.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(progressBarControl.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(colibriGroupControlGeneralSettings)).EndInit();
			colibriGroupControlGeneralSettings.ResumeLayout(false);
			colibriGroupControlGeneralSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(checkEditEnableProductCodeUpdate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(textEditMinDosageAmount.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(materialParameterDS1)).EndInit();
			ResumeLayout(false);
        }

        #endregion

        private LabelControl labelControlExportFormat;
        private ComboBoxEdit comboBoxEditExportFormats;
        private GroupControl groupControlRecipeSelection;
        private GroupControl groupControlExportSettings;
        private SimpleButton simpleButtonClearList;
        private SimpleButton simpleButtonAddRecipes;
        private GridControl gridControlRecipes;
        private GridView gridViewRecipes;
        private SimpleButton simpleButtonExportRecipes;
        private GridColumn colColorPreview;
        private GridColumn colName;
        private GridColumn colCoordL;
        private GridColumn colCoordA;
        private GridColumn colCoordB;
        private GridColumn colCoordC;
        private GridColumn colCoordH;
        private GridColumn colRemoveRecipe;
        private GridColumn colOid;
        private GroupControl groupControlExport;
        private ProgressBarControl progressBarControl;
        private LabelControl labelControlProgressStatus;
        private SimpleButton simpleButtonCancel;
        private ItaltintoConfigurationControl italtintoConfigurationControl;
        private PrismaProConfigurationControl prismaProConfigurationControl;
        private BelvitoShopConfigurationControl belvitoShopConfigurationControl;
        private SelveraConfigurationControl selveraConfigurationControl;
        private GroupControl colibriGroupControlGeneralSettings;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControlRecipeSelection;
        private TextEdit textEditMinDosageAmount;
        private LabelControl labelControlMinDosageAmount;
        private LabelControl labelControlMinDosageAmountUnit;
        private LargoConfigurationControl largoConfigurationControl;
        private HeroConfigurationControl heroConfigurationControl;
        private LabelControl labelControlCollectionCount;
        private LabelControl labelControlProductCount;
        private LabelControl labelControlRecipeCount;
        private LabelControl labelControlNoOfCollections;
        private LabelControl labelControlNoOfProducts;
        private LabelControl labelControlNoOfRecipes;
        private MaterialParameterDS materialParameterDS1;
		private volatile object lockAddRecipesObject = new object();
		private LabelControl labelControlProgressStatusAddRecipe;
        private SimpleButton simpleButtonCancelAddRecipes;
        private GridColumn colRecipeAmount;
        private LabelControl labelControlProgressStatusLoadRecipes;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControlLoadRecipes;
        private volatile object lockExportObject = new object();
        private volatile object lockLoadRecipesObject = new object();
        private SimpleButton simpleButtonAdvancedSettings;
        private LabelControl labelControlRecipeQueueSize;
        private LabelControl labelControlFilterSetPackageSize;
        private LabelControl labelControlCacheLimitSize;
        private LabelControl labelControlCLSValue;
        private LabelControl labelControlFSPSValue;
        private LabelControl labelControlRQSValue;
        private RepositoryItemButtonEdit repositoryItemButtonEditRemove;
        private CheckEdit checkEditEnableProductCodeUpdate;
    }
}
