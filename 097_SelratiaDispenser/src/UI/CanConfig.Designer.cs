using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Datasets;

namespace Selratia.Dispenser.UI
{
    partial class CanConfig
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanConfig));
            DevExpress.XtraEditors.LabelControl labelDosageUnit;
            DevExpress.XtraEditors.LabelControl label2;
            DevExpress.XtraEditors.LabelControl labelShowNrDecimals;
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.dispenserDS = new DispenserDS();
            this.gridCanData = new DevExpress.XtraGrid.GridControl();
            this.gridViewCans = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.grid4CanName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4CanColorantSet = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4CanFormulationType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4CanMinimum = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4CanTotal = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4CanPrefilled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4RecipeName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4CanFolder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4PrefilledTolerance = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4BucketTara = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4DosageUnit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBoxDosageUnit = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.grid4ManualOnTooSmall = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4NumberOfDecimals = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4NumberOfLabelsPerCan = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4NumberOfAdditionalLabels = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4LabelAutoPrint = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4PrefilledEditable = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4PrefilledFromBalance = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid4ShowTotalPercentage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBoxTotalPercentage = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.grid4ShowPrefilledPercentage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBoxPrefilledPercentage = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.grid4ShowDispensePercentage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBoxDispensePercentage = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.grid4ShowTotalAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBoxTotalAmount = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.grid4ShowPrefilledAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBoxPrefilledAmount = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.grid4ShowDispenseAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboBoxDispenseAmount = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.gridColumnEdit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.groupControlCanFolders = new DevExpress.XtraEditors.GroupControl();
            this.buttonEditCanFolder2 = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonEditCanFolder1 = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonRemoveCan = new DevExpress.XtraEditors.SimpleButton();
            this.buttonAddCan = new DevExpress.XtraEditors.SimpleButton();
            this.buttonEditFilter = new DevExpress.XtraEditors.ButtonEdit();
            this.simpleButtonClone = new DevExpress.XtraEditors.SimpleButton();
            labelDosageUnit = new DevExpress.XtraEditors.LabelControl();
            label2 = new DevExpress.XtraEditors.LabelControl();
            labelShowNrDecimals = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.dispenserDS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCanData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCans)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxDosageUnit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxTotalPercentage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxPrefilledPercentage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxDispensePercentage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxTotalAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxPrefilledAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxDispenseAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCanFolders)).BeginInit();
            this.groupControlCanFolders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditCanFolder2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditCanFolder1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditFilter.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonOk.Appearance.Font")));
            this.buttonOk.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Appearance.Font")));
            this.buttonCancel.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            // 
            // label4
            // 
            resources.ApplyResources(labelDosageUnit, "label4");
            labelDosageUnit.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // labelShowNrDecimals
            // 
            resources.ApplyResources(labelShowNrDecimals, "labelControl2");
            labelShowNrDecimals.Name = "labelControl2";
            // 
            // dispenserDS
            // 
            this.dispenserDS.DataSetName = "DispenserDS";
            this.dispenserDS.Locale = new System.Globalization.CultureInfo("");
            this.dispenserDS.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // gridCanData
            // 
            resources.ApplyResources(this.gridCanData, "gridCanData");
            this.gridCanData.DataSource = this.dispenserDS;
            this.gridCanData.MainView = this.gridViewCans;
            this.gridCanData.Name = "gridCanData";
            this.gridCanData.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageComboBoxDosageUnit,
            this.repositoryItemImageComboBoxTotalPercentage,
            this.repositoryItemImageComboBoxPrefilledPercentage,
            this.repositoryItemImageComboBoxTotalAmount,
            this.repositoryItemImageComboBoxPrefilledAmount,
            this.repositoryItemImageComboBoxDispenseAmount,
            this.repositoryItemImageComboBoxDispensePercentage,
            this.repositoryItemButtonEdit});
            this.gridCanData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewCans});
            // 
            // gridViewCans
            // 
            this.gridViewCans.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.grid4CanName,
            this.grid4CanColorantSet,
            this.grid4CanFormulationType,
            this.grid4CanMinimum,
            this.grid4CanTotal,
            this.grid4CanPrefilled,
            this.grid4RecipeName,
            this.grid4CanFolder,
            this.grid4PrefilledTolerance,
            this.grid4BucketTara,
            this.grid4DosageUnit,
            this.grid4ManualOnTooSmall,
            this.grid4NumberOfDecimals,
            this.grid4NumberOfLabelsPerCan,
            this.grid4NumberOfAdditionalLabels,
            this.grid4LabelAutoPrint,
            this.grid4PrefilledEditable,
            this.grid4PrefilledFromBalance,
            this.grid4ShowTotalPercentage,
            this.grid4ShowPrefilledPercentage,
            this.grid4ShowDispensePercentage,
            this.grid4ShowTotalAmount,
            this.grid4ShowPrefilledAmount,
            this.grid4ShowDispenseAmount,
            this.gridColumnEdit});
            this.gridViewCans.GridControl = this.gridCanData;
            this.gridViewCans.Name = "gridViewCans";
            this.gridViewCans.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.gridViewCans.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewCans.OptionsView.ShowDetailButtons = false;
            this.gridViewCans.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewCans.OptionsView.ShowGroupPanel = false;
            this.gridViewCans.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.grid4CanName, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewCans.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewCans_FocusedRowChanged);
            // 
            // grid4CanName
            // 
            resources.ApplyResources(this.grid4CanName, "grid4CanName");
            this.grid4CanName.FieldName = "Name";
            this.grid4CanName.MinWidth = 60;
            this.grid4CanName.Name = "grid4CanName";
            // 
            // grid4CanColorantSet
            // 
            resources.ApplyResources(this.grid4CanColorantSet, "grid4CanColorantSet");
            this.grid4CanColorantSet.FieldName = "ColorantSetName";
            this.grid4CanColorantSet.MinWidth = 55;
            this.grid4CanColorantSet.Name = "grid4CanColorantSet";
            this.grid4CanColorantSet.OptionsColumn.AllowEdit = false;
            this.grid4CanColorantSet.OptionsColumn.ReadOnly = true;
            // 
            // grid4CanFormulationType
            // 
            resources.ApplyResources(this.grid4CanFormulationType, "grid4CanFormulationType");
            this.grid4CanFormulationType.FieldName = "FormulationType";
            this.grid4CanFormulationType.MinWidth = 45;
            this.grid4CanFormulationType.Name = "grid4CanFormulationType";
            // 
            // grid4CanMinimum
            // 
            this.grid4CanMinimum.AppearanceCell.Options.UseTextOptions = true;
            this.grid4CanMinimum.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.grid4CanMinimum.AppearanceHeader.Options.UseTextOptions = true;
            this.grid4CanMinimum.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.grid4CanMinimum, "grid4CanMinimum");
            this.grid4CanMinimum.DisplayFormat.FormatString = "n2";
            this.grid4CanMinimum.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.grid4CanMinimum.FieldName = "MinimumAmount";
            this.grid4CanMinimum.MinWidth = 40;
            this.grid4CanMinimum.Name = "grid4CanMinimum";
            // 
            // grid4CanTotal
            // 
            this.grid4CanTotal.AppearanceCell.Options.UseTextOptions = true;
            this.grid4CanTotal.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.grid4CanTotal.AppearanceHeader.Options.UseTextOptions = true;
            this.grid4CanTotal.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.grid4CanTotal, "grid4CanTotal");
            this.grid4CanTotal.DisplayFormat.FormatString = "n2";
            this.grid4CanTotal.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.grid4CanTotal.FieldName = "TotalAmount";
            this.grid4CanTotal.MinWidth = 40;
            this.grid4CanTotal.Name = "grid4CanTotal";
            // 
            // grid4CanPrefilled
            // 
            this.grid4CanPrefilled.AppearanceCell.Options.UseTextOptions = true;
            this.grid4CanPrefilled.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.grid4CanPrefilled.AppearanceHeader.Options.UseTextOptions = true;
            this.grid4CanPrefilled.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.grid4CanPrefilled, "grid4CanPrefilled");
            this.grid4CanPrefilled.DisplayFormat.FormatString = "n2";
            this.grid4CanPrefilled.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.grid4CanPrefilled.FieldName = "PrefilledAmount";
            this.grid4CanPrefilled.MinWidth = 40;
            this.grid4CanPrefilled.Name = "grid4CanPrefilled";
            // 
            // grid4RecipeName
            // 
            resources.ApplyResources(this.grid4RecipeName, "grid4RecipeName");
            this.grid4RecipeName.FieldName = "PrefilledName";
            this.grid4RecipeName.Name = "grid4RecipeName";
            this.grid4RecipeName.OptionsColumn.AllowEdit = false;
            this.grid4RecipeName.OptionsColumn.ReadOnly = true;
            // 
            // grid4CanFolder
            // 
            resources.ApplyResources(this.grid4CanFolder, "grid4CanFolder");
            this.grid4CanFolder.FieldName = "DefaultFolderName";
            this.grid4CanFolder.Name = "grid4CanFolder";
            this.grid4CanFolder.OptionsColumn.AllowEdit = false;
            this.grid4CanFolder.OptionsColumn.ReadOnly = true;
            // 
            // grid4PrefilledTolerance
            // 
            resources.ApplyResources(this.grid4PrefilledTolerance, "grid4PrefilledTolerance");
            this.grid4PrefilledTolerance.FieldName = "PrefilledTolerance";
            this.grid4PrefilledTolerance.Name = "grid4PrefilledTolerance";
            // 
            // grid4BucketTara
            // 
            resources.ApplyResources(this.grid4BucketTara, "grid4BucketTara");
            this.grid4BucketTara.FieldName = "BucketTara";
            this.grid4BucketTara.Name = "grid4BucketTara";
            // 
            // grid4DosageUnit
            // 
            resources.ApplyResources(this.grid4DosageUnit, "grid4DosageUnit");
            this.grid4DosageUnit.ColumnEdit = this.repositoryItemImageComboBoxDosageUnit;
            this.grid4DosageUnit.FieldName = "DosageUnit";
            this.grid4DosageUnit.Name = "grid4DosageUnit";
            // 
            // repositoryItemImageComboBoxDosageUnit
            // 
            resources.ApplyResources(this.repositoryItemImageComboBoxDosageUnit, "repositoryItemImageComboBoxDosageUnit");
            this.repositoryItemImageComboBoxDosageUnit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBoxDosageUnit.Buttons"))))});
            this.repositoryItemImageComboBoxDosageUnit.Name = "repositoryItemImageComboBoxDosageUnit";
            // 
            // grid4ManualOnTooSmall
            // 
            resources.ApplyResources(this.grid4ManualOnTooSmall, "grid4ManualOnTooSmall");
            this.grid4ManualOnTooSmall.FieldName = "ManualOnTooSmall";
            this.grid4ManualOnTooSmall.Name = "grid4ManualOnTooSmall";
            // 
            // grid4NumberOfDecimals
            // 
            resources.ApplyResources(this.grid4NumberOfDecimals, "grid4NumberOfDecimals");
            this.grid4NumberOfDecimals.FieldName = "NumberOfDecimals";
            this.grid4NumberOfDecimals.Name = "grid4NumberOfDecimals";
            // 
            // grid4NumberOfLabelsPerCan
            // 
            resources.ApplyResources(this.grid4NumberOfLabelsPerCan, "grid4NumberOfLabelsPerCan");
            this.grid4NumberOfLabelsPerCan.FieldName = "NumberOfLabelsPerCan";
            this.grid4NumberOfLabelsPerCan.Name = "grid4NumberOfLabelsPerCan";
            // 
            // grid4NumberOfAdditionalLabels
            // 
            resources.ApplyResources(this.grid4NumberOfAdditionalLabels, "grid4NumberOfAdditionalLabels");
            this.grid4NumberOfAdditionalLabels.FieldName = "NumberOfAdditionalLabels";
            this.grid4NumberOfAdditionalLabels.Name = "grid4NumberOfAdditionalLabels";
            // 
            // grid4LabelAutoPrint
            // 
            resources.ApplyResources(this.grid4LabelAutoPrint, "grid4LabelAutoPrint");
            this.grid4LabelAutoPrint.FieldName = "LabelAutoPrint";
            this.grid4LabelAutoPrint.Name = "grid4LabelAutoPrint";
            // 
            // grid4PrefilledEditable
            // 
            resources.ApplyResources(this.grid4PrefilledEditable, "grid4PrefilledEditable");
            this.grid4PrefilledEditable.FieldName = "PrefilledEditable";
            this.grid4PrefilledEditable.Name = "grid4PrefilledEditable";
            // 
            // grid4PrefilledFromBalance
            // 
            resources.ApplyResources(this.grid4PrefilledFromBalance, "grid4PrefilledFromBalance");
            this.grid4PrefilledFromBalance.FieldName = "PrefilledFromBalance";
            this.grid4PrefilledFromBalance.Name = "grid4PrefilledFromBalance";
            // 
            // grid4ShowTotalPercentage
            // 
            resources.ApplyResources(this.grid4ShowTotalPercentage, "grid4ShowTotalPercentage");
            this.grid4ShowTotalPercentage.ColumnEdit = this.repositoryItemImageComboBoxTotalPercentage;
            this.grid4ShowTotalPercentage.FieldName = "ShowTotalPercentage";
            this.grid4ShowTotalPercentage.Name = "grid4ShowTotalPercentage";
            // 
            // repositoryItemImageComboBoxTotalPercentage
            // 
            resources.ApplyResources(this.repositoryItemImageComboBoxTotalPercentage, "repositoryItemImageComboBoxTotalPercentage");
            this.repositoryItemImageComboBoxTotalPercentage.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBoxTotalPercentage.Buttons"))))});
            this.repositoryItemImageComboBoxTotalPercentage.Name = "repositoryItemImageComboBoxTotalPercentage";
            // 
            // grid4ShowPrefilledPercentage
            // 
            resources.ApplyResources(this.grid4ShowPrefilledPercentage, "grid4ShowPrefilledPercentage");
            this.grid4ShowPrefilledPercentage.ColumnEdit = this.repositoryItemImageComboBoxPrefilledPercentage;
            this.grid4ShowPrefilledPercentage.FieldName = "ShowPrefilledPercentage";
            this.grid4ShowPrefilledPercentage.Name = "grid4ShowPrefilledPercentage";
            // 
            // repositoryItemImageComboBoxPrefilledPercentage
            // 
            resources.ApplyResources(this.repositoryItemImageComboBoxPrefilledPercentage, "repositoryItemImageComboBoxPrefilledPercentage");
            this.repositoryItemImageComboBoxPrefilledPercentage.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBoxPrefilledPercentage.Buttons"))))});
            this.repositoryItemImageComboBoxPrefilledPercentage.Name = "repositoryItemImageComboBoxPrefilledPercentage";
            // 
            // grid4ShowDispensePercentage
            // 
            resources.ApplyResources(this.grid4ShowDispensePercentage, "grid4ShowDispensePercentage");
            this.grid4ShowDispensePercentage.ColumnEdit = this.repositoryItemImageComboBoxDispensePercentage;
            this.grid4ShowDispensePercentage.FieldName = "ShowDispensePercentage";
            this.grid4ShowDispensePercentage.Name = "grid4ShowDispensePercentage";
            // 
            // repositoryItemImageComboBoxDispensePercentage
            // 
            resources.ApplyResources(this.repositoryItemImageComboBoxDispensePercentage, "repositoryItemImageComboBoxDispensePercentage");
            this.repositoryItemImageComboBoxDispensePercentage.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBoxDispensePercentage.Buttons"))))});
            this.repositoryItemImageComboBoxDispensePercentage.Name = "repositoryItemImageComboBoxDispensePercentage";
            // 
            // grid4ShowTotalAmount
            // 
            resources.ApplyResources(this.grid4ShowTotalAmount, "grid4ShowTotalAmount");
            this.grid4ShowTotalAmount.ColumnEdit = this.repositoryItemImageComboBoxTotalAmount;
            this.grid4ShowTotalAmount.FieldName = "ShowTotalAmount";
            this.grid4ShowTotalAmount.Name = "grid4ShowTotalAmount";
            // 
            // repositoryItemImageComboBoxTotalAmount
            // 
            resources.ApplyResources(this.repositoryItemImageComboBoxTotalAmount, "repositoryItemImageComboBoxTotalAmount");
            this.repositoryItemImageComboBoxTotalAmount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBoxTotalAmount.Buttons"))))});
            this.repositoryItemImageComboBoxTotalAmount.Name = "repositoryItemImageComboBoxTotalAmount";
            // 
            // grid4ShowPrefilledAmount
            // 
            resources.ApplyResources(this.grid4ShowPrefilledAmount, "grid4ShowPrefilledAmount");
            this.grid4ShowPrefilledAmount.ColumnEdit = this.repositoryItemImageComboBoxPrefilledAmount;
            this.grid4ShowPrefilledAmount.FieldName = "ShowPrefilledAmount";
            this.grid4ShowPrefilledAmount.Name = "grid4ShowPrefilledAmount";
            // 
            // repositoryItemImageComboBoxPrefilledAmount
            // 
            resources.ApplyResources(this.repositoryItemImageComboBoxPrefilledAmount, "repositoryItemImageComboBoxPrefilledAmount");
            this.repositoryItemImageComboBoxPrefilledAmount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBoxPrefilledAmount.Buttons"))))});
            this.repositoryItemImageComboBoxPrefilledAmount.Name = "repositoryItemImageComboBoxPrefilledAmount";
            // 
            // grid4ShowDispenseAmount
            // 
            resources.ApplyResources(this.grid4ShowDispenseAmount, "grid4ShowDispenseAmount");
            this.grid4ShowDispenseAmount.ColumnEdit = this.repositoryItemImageComboBoxDispenseAmount;
            this.grid4ShowDispenseAmount.FieldName = "ShowDispenseAmount";
            this.grid4ShowDispenseAmount.Name = "grid4ShowDispenseAmount";
            // 
            // repositoryItemImageComboBoxDispenseAmount
            // 
            resources.ApplyResources(this.repositoryItemImageComboBoxDispenseAmount, "repositoryItemImageComboBoxDispenseAmount");
            this.repositoryItemImageComboBoxDispenseAmount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBoxDispenseAmount.Buttons"))))});
            this.repositoryItemImageComboBoxDispenseAmount.Name = "repositoryItemImageComboBoxDispenseAmount";
            // 
            // gridColumnEdit
            // 
            this.gridColumnEdit.ColumnEdit = this.repositoryItemButtonEdit;
            this.gridColumnEdit.MaxWidth = 120;
            this.gridColumnEdit.MinWidth = 70;
            this.gridColumnEdit.Name = "gridColumnEdit";
            this.gridColumnEdit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnEdit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnEdit.OptionsColumn.ShowCaption = false;
            this.gridColumnEdit.OptionsColumn.ShowInCustomizationForm = false;
            resources.ApplyResources(this.gridColumnEdit, "gridColumnEdit");
            // 
            // repositoryItemButtonEdit
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit, "repositoryItemButtonEdit");
            this.repositoryItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit.Buttons"))), resources.GetString("repositoryItemButtonEdit.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEdit.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEdit.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEdit.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEdit.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEdit.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEdit.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("repositoryItemButtonEdit.Buttons8"), resources.GetObject("repositoryItemButtonEdit.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEdit.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonEdit.Buttons11"))))});
            this.repositoryItemButtonEdit.Name = "repositoryItemButtonEdit";
            this.repositoryItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonEdit_ButtonClick);
            // 
            // groupControlCanFolders
            // 
            resources.ApplyResources(this.groupControlCanFolders, "groupControlCanFolders");
            this.groupControlCanFolders.Appearance.Options.UseBackColor = true;
            this.groupControlCanFolders.Controls.Add(labelDosageUnit);
            this.groupControlCanFolders.Controls.Add(label2);
            this.groupControlCanFolders.Controls.Add(this.buttonEditCanFolder2);
            this.groupControlCanFolders.Controls.Add(this.buttonEditCanFolder1);
            this.groupControlCanFolders.Name = "groupControlCanFolders";
            // 
            // buttonEditCanFolder2
            // 
            resources.ApplyResources(this.buttonEditCanFolder2, "buttonEditCanFolder2");
            this.buttonEditCanFolder2.Name = "buttonEditCanFolder2";
            this.buttonEditCanFolder2.Properties.Appearance.Options.UseFont = true;
            this.buttonEditCanFolder2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditCanFolder2.Properties.ReadOnly = true;
            this.buttonEditCanFolder2.Click += new System.EventHandler(this.buttonEditCanFolder_Click);
            // 
            // buttonEditCanFolder1
            // 
            resources.ApplyResources(this.buttonEditCanFolder1, "buttonEditCanFolder1");
            this.buttonEditCanFolder1.Name = "buttonEditCanFolder1";
            this.buttonEditCanFolder1.Properties.Appearance.Options.UseFont = true;
            this.buttonEditCanFolder1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditCanFolder1.Properties.ReadOnly = true;
            this.buttonEditCanFolder1.Click += new System.EventHandler(this.buttonEditCanFolder_Click);
            // 
            // buttonRemoveCan
            // 
            resources.ApplyResources(this.buttonRemoveCan, "buttonRemoveCan");
            this.buttonRemoveCan.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonRemoveCan.Appearance.Font")));
            this.buttonRemoveCan.Appearance.Options.UseFont = true;
            this.buttonRemoveCan.Appearance.Options.UseTextOptions = true;
            this.buttonRemoveCan.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.buttonRemoveCan.Name = "buttonRemoveCan";
            this.buttonRemoveCan.Click += new System.EventHandler(this.buttonRemoveCan_Click);
            // 
            // buttonAddCan
            // 
            resources.ApplyResources(this.buttonAddCan, "buttonAddCan");
            this.buttonAddCan.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonAddCan.Appearance.Font")));
            this.buttonAddCan.Appearance.Options.UseFont = true;
            this.buttonAddCan.Appearance.Options.UseTextOptions = true;
            this.buttonAddCan.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.buttonAddCan.Name = "buttonAddCan";
            this.buttonAddCan.Click += new System.EventHandler(this.buttonAddCan_Click);
            // 
            // buttonEditFilter
            // 
            resources.ApplyResources(this.buttonEditFilter, "buttonEditFilter");
            this.buttonEditFilter.Name = "buttonEditFilter";
            this.buttonEditFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonEditFilter.Properties.Buttons"))))});
            this.buttonEditFilter.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditFilter_Properties_ButtonClick);
            this.buttonEditFilter.EditValueChanged += new System.EventHandler(this.buttonEditFilter_EditValueChanged);
            // 
            // simpleButtonClone
            // 
            resources.ApplyResources(this.simpleButtonClone, "simpleButtonClone");
            this.simpleButtonClone.Name = "simpleButtonClone";
            this.simpleButtonClone.Click += new System.EventHandler(this.simpleButtonClone_Click);
            // 
            // CanConfig
            // 
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButtonClone);
            this.Controls.Add(labelShowNrDecimals);
            this.Controls.Add(this.buttonEditFilter);
            this.Controls.Add(this.buttonRemoveCan);
            this.Controls.Add(this.buttonAddCan);
            this.Controls.Add(this.groupControlCanFolders);
            this.Controls.Add(this.gridCanData);
            this.Name = "CanConfig";
            this.ShowInTaskbar = true;
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.gridCanData, 0);
            this.Controls.SetChildIndex(this.groupControlCanFolders, 0);
            this.Controls.SetChildIndex(this.buttonAddCan, 0);
            this.Controls.SetChildIndex(this.buttonRemoveCan, 0);
            this.Controls.SetChildIndex(this.buttonEditFilter, 0);
            this.Controls.SetChildIndex(labelShowNrDecimals, 0);
            this.Controls.SetChildIndex(this.simpleButtonClone, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dispenserDS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCanData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCans)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxDosageUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxTotalPercentage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxPrefilledPercentage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxDispensePercentage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxTotalAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxPrefilledAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBoxDispenseAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCanFolders)).EndInit();
            this.groupControlCanFolders.ResumeLayout(false);
            this.groupControlCanFolders.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditCanFolder2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditCanFolder1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditFilter.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Dispenser can types
        /// </summary>
        private DispenserDS dispenserDS;
        private DevExpress.XtraGrid.GridControl gridCanData;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewCans;
        private DevExpress.XtraGrid.Columns.GridColumn grid4CanColorantSet;
        private DevExpress.XtraGrid.Columns.GridColumn grid4CanName;
        private DevExpress.XtraGrid.Columns.GridColumn grid4CanFormulationType;
        private DevExpress.XtraGrid.Columns.GridColumn grid4CanMinimum;
        private DevExpress.XtraGrid.Columns.GridColumn grid4CanTotal;
        private DevExpress.XtraGrid.Columns.GridColumn grid4CanPrefilled;
        private DevExpress.XtraEditors.GroupControl groupControlCanFolders;
        internal DevExpress.XtraEditors.ButtonEdit buttonEditCanFolder2;
        internal DevExpress.XtraEditors.ButtonEdit buttonEditCanFolder1;
        private DevExpress.XtraEditors.SimpleButton buttonRemoveCan;
        private DevExpress.XtraEditors.SimpleButton buttonAddCan;
        private DevExpress.XtraGrid.Columns.GridColumn grid4RecipeName;
        private DevExpress.XtraGrid.Columns.GridColumn grid4CanFolder;
        private DevExpress.XtraGrid.Columns.GridColumn grid4PrefilledTolerance;
        private DevExpress.XtraGrid.Columns.GridColumn grid4BucketTara;
        private DevExpress.XtraGrid.Columns.GridColumn grid4DosageUnit;
        private DevExpress.XtraGrid.Columns.GridColumn grid4ManualOnTooSmall;
        private DevExpress.XtraGrid.Columns.GridColumn grid4NumberOfDecimals;
        private DevExpress.XtraGrid.Columns.GridColumn grid4NumberOfLabelsPerCan;
        private DevExpress.XtraGrid.Columns.GridColumn grid4NumberOfAdditionalLabels;
        private DevExpress.XtraGrid.Columns.GridColumn grid4LabelAutoPrint;
        private DevExpress.XtraGrid.Columns.GridColumn grid4PrefilledEditable;
        private DevExpress.XtraGrid.Columns.GridColumn grid4PrefilledFromBalance;
        private DevExpress.XtraGrid.Columns.GridColumn grid4ShowTotalPercentage;
        private DevExpress.XtraGrid.Columns.GridColumn grid4ShowPrefilledPercentage;
        private DevExpress.XtraGrid.Columns.GridColumn grid4ShowDispensePercentage;
        private DevExpress.XtraGrid.Columns.GridColumn grid4ShowTotalAmount;
        private DevExpress.XtraGrid.Columns.GridColumn grid4ShowPrefilledAmount;
        private DevExpress.XtraGrid.Columns.GridColumn grid4ShowDispenseAmount;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxDosageUnit;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxTotalPercentage;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxPrefilledPercentage;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxDispensePercentage;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxTotalAmount;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxPrefilledAmount;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxDispenseAmount;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit;
        private DevExpress.XtraEditors.ButtonEdit buttonEditFilter;

        private DevExpress.XtraEditors.SimpleButton simpleButtonClone;
    }
}
