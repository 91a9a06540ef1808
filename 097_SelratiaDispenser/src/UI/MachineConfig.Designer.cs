namespace Selratia.Dispenser.UI
{
    public partial class MachineConfig
    {
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageDispenser;
        private DevExpress.XtraEditors.SimpleButton btnRemoveMachine;
        private DevExpress.XtraGrid.GridControl gridDispensers;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDispenser;
        private DevExpress.XtraGrid.Columns.GridColumn gridColSite;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboDispenserType;
        private DevExpress.XtraGrid.Columns.GridColumn gridColDispenserDriver;
        private DevExpress.XtraGrid.Columns.GridColumn gridColModel;
        private DevExpress.XtraGrid.Columns.GridColumn gridColFormulation;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboFormulation;
        private DevExpress.XtraGrid.Columns.GridColumn gridColVolume;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoItemComboBoxVolume;
        private DevExpress.XtraGrid.Columns.GridColumn gridColFraction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoItemComboBoxFraction;
        private DevExpress.XtraGrid.Columns.GridColumn gridColRoundoff;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoItemComboBoxRoundOff;
        private DevExpress.XtraGrid.Columns.GridColumn gridColMinShot;
        private DevExpress.XtraGrid.Columns.GridColumn gridColAction;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboAction;
        private DevExpress.XtraGrid.Columns.GridColumn gridColSpecific;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkSpecific;
        private DevExpress.XtraGrid.Columns.GridColumn gridColModDate;
        private DevExpress.XtraEditors.SimpleButton buttonAddMachine;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageColorantSet;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControlColorantSet;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraGrid.GridControl gridControlColorantSet;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewColorantSet;
        private DevExpress.XtraGrid.Columns.GridColumn grid2ColorantSetName;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryButtonEditColorantSet;
        private DevExpress.XtraGrid.Columns.GridColumn grid2ColorantSetOID;
        private DevExpress.XtraGrid.Columns.GridColumn grid2DispenserOID;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryLookUpEditDispenser;
        private DevExpress.XtraGrid.Columns.GridColumn grid2DispenserColorantSetOID;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryComboBoxDispenser;
        private DevExpress.XtraEditors.SimpleButton buttonRemoveColorantSet;
        private DevExpress.XtraEditors.SimpleButton buttonAddColorantSet;
        private DevExpress.XtraGrid.GridControl gridControlIngredient;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewIngredient;
        private DevExpress.XtraGrid.Columns.GridColumn grid3IngredientOID;
        private DevExpress.XtraGrid.Columns.GridColumn grid3IngredientColor;
        private DevExpress.XtraGrid.Columns.GridColumn grid3IngredientName;
        private DevExpress.XtraGrid.Columns.GridColumn grid3IngredientCode;
        private DevExpress.XtraGrid.Columns.GridColumn grid3IngredientType;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryIngredientType;
        private DevExpress.XtraGrid.Columns.GridColumn grid3DispenserIngredient_OID;
        private DevExpress.XtraEditors.CheckEdit checkColorantSetIngredient;
        private DevExpress.XtraGrid.Columns.GridColumn gridColType;
        private DevExpress.XtraGrid.Columns.GridColumn gridColDispenserOID;
        private DevExpress.XtraGrid.Columns.GridColumn gridColMultiplier;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoItemComboBoxMultiplier;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineConfig));
            this.splitContainerControlColorantSet = new DevExpress.XtraEditors.SplitContainerControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.gridControlColorantSet = new DevExpress.XtraGrid.GridControl();
            this.gridViewColorantSet = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.grid2DispenserOID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryLookUpEditDispenser = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.grid2ColorantSetName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryButtonEditColorantSet = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.grid2ColorantSetOID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid2DispenserColorantSetOID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryComboBoxDispenser = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.buttonRemoveColorantSet = new DevExpress.XtraEditors.SimpleButton();
            this.buttonAddColorantSet = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlIngredient = new DevExpress.XtraGrid.GridControl();
            this.gridViewIngredient = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.grid3IngredientOID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid3IngredientColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid3IngredientName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid3IngredientCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid3IngredientType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryIngredientType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.grid3DispenserIngredient_OID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.checkColorantSetIngredient = new DevExpress.XtraEditors.CheckEdit();
            this.gridColDispenserOID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboDispenserType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageDispenser = new DevExpress.XtraTab.XtraTabPage();
            this.btnRemoveMachine = new DevExpress.XtraEditors.SimpleButton();
            this.gridDispensers = new DevExpress.XtraGrid.GridControl();
            this.gridViewDispenser = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColSite = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColDispenserDriver = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColModel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColFormulation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboFormulation = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.gridColMultiplier = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoItemComboBoxMultiplier = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColVolume = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoItemComboBoxVolume = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColFraction = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoItemComboBoxFraction = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColRoundoff = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoItemComboBoxRoundOff = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColMinShot = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColAction = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageComboAction = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.gridColSpecific = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemHyperLinkSpecific = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.gridColModDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.buttonAddMachine = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabPageColorantSet = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlColorantSet)).BeginInit();
            this.splitContainerControlColorantSet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColorantSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColorantSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryLookUpEditDispenser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryButtonEditColorantSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryComboBoxDispenser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryIngredientType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkColorantSetIngredient.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboDispenserType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.xtraTabPageDispenser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDispensers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDispenser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboFormulation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemComboBoxMultiplier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemComboBoxVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemComboBoxFraction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemComboBoxRoundOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboAction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkSpecific)).BeginInit();
            this.xtraTabPageColorantSet.SuspendLayout();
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
            // splitContainerControlColorantSet
            // 
            resources.ApplyResources(this.splitContainerControlColorantSet, "splitContainerControlColorantSet");
            this.splitContainerControlColorantSet.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.splitContainerControlColorantSet.Name = "splitContainerControlColorantSet";
            this.splitContainerControlColorantSet.Panel1.Controls.Add(this.panelControl1);
            this.splitContainerControlColorantSet.Panel1.MinSize = 290;
            this.splitContainerControlColorantSet.Panel1.ShowCaption = true;
            resources.ApplyResources(this.splitContainerControlColorantSet.Panel1, "splitContainerControlColorantSet.Panel1");
            this.splitContainerControlColorantSet.Panel2.Controls.Add(this.gridControlIngredient);
            this.splitContainerControlColorantSet.Panel2.Controls.Add(this.checkColorantSetIngredient);
            this.splitContainerControlColorantSet.Panel2.MinSize = 250;
            this.splitContainerControlColorantSet.Panel2.ShowCaption = true;
            resources.ApplyResources(this.splitContainerControlColorantSet.Panel2, "splitContainerControlColorantSet.Panel2");
            this.splitContainerControlColorantSet.SplitterPosition = 370;
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.gridControlColorantSet);
            this.panelControl1.Controls.Add(this.buttonRemoveColorantSet);
            this.panelControl1.Controls.Add(this.buttonAddColorantSet);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // gridControlColorantSet
            // 
            resources.ApplyResources(this.gridControlColorantSet, "gridControlColorantSet");
            this.gridControlColorantSet.MainView = this.gridViewColorantSet;
            this.gridControlColorantSet.Name = "gridControlColorantSet";
            this.gridControlColorantSet.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryButtonEditColorantSet,
            this.repositoryComboBoxDispenser,
            this.repositoryLookUpEditDispenser});
            this.gridControlColorantSet.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewColorantSet});
            // 
            // gridViewColorantSet
            // 
            this.gridViewColorantSet.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.grid2DispenserOID,
            this.grid2ColorantSetName,
            this.grid2ColorantSetOID,
            this.grid2DispenserColorantSetOID});
            this.gridViewColorantSet.GridControl = this.gridControlColorantSet;
            this.gridViewColorantSet.Name = "gridViewColorantSet";
            this.gridViewColorantSet.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.gridViewColorantSet.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewColorantSet_FocusedRowChanged);
            this.gridViewColorantSet.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewColorantSet_CellValueChanged);
            // 
            // grid2DispenserOID
            // 
            resources.ApplyResources(this.grid2DispenserOID, "grid2DispenserOID");
            this.grid2DispenserOID.ColumnEdit = this.repositoryLookUpEditDispenser;
            this.grid2DispenserOID.FieldName = "Dispenser_OID";
            this.grid2DispenserOID.Name = "grid2DispenserOID";
            this.grid2DispenserOID.OptionsFilter.AllowFilter = false;
            // 
            // repositoryLookUpEditDispenser
            // 
            resources.ApplyResources(this.repositoryLookUpEditDispenser, "repositoryLookUpEditDispenser");
            this.repositoryLookUpEditDispenser.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryLookUpEditDispenser.Buttons"))))});
            this.repositoryLookUpEditDispenser.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("repositoryLookUpEditDispenser.Columns"), resources.GetString("repositoryLookUpEditDispenser.Columns1"), ((int)(resources.GetObject("repositoryLookUpEditDispenser.Columns2"))), ((DevExpress.Utils.FormatType)(resources.GetObject("repositoryLookUpEditDispenser.Columns3"))), resources.GetString("repositoryLookUpEditDispenser.Columns4"), ((bool)(resources.GetObject("repositoryLookUpEditDispenser.Columns5"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("repositoryLookUpEditDispenser.Columns6"))))});
            this.repositoryLookUpEditDispenser.DisplayMember = "DispenserName";
            this.repositoryLookUpEditDispenser.Name = "repositoryLookUpEditDispenser";
            this.repositoryLookUpEditDispenser.ValueMember = "Dispenser_OID";
            // 
            // grid2ColorantSetName
            // 
            resources.ApplyResources(this.grid2ColorantSetName, "grid2ColorantSetName");
            this.grid2ColorantSetName.ColumnEdit = this.repositoryButtonEditColorantSet;
            this.grid2ColorantSetName.FieldName = "ColorantSetName";
            this.grid2ColorantSetName.Name = "grid2ColorantSetName";
            this.grid2ColorantSetName.OptionsFilter.AllowFilter = false;
            // 
            // repositoryButtonEditColorantSet
            // 
            resources.ApplyResources(this.repositoryButtonEditColorantSet, "repositoryButtonEditColorantSet");
            this.repositoryButtonEditColorantSet.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryButtonEditColorantSet.Name = "repositoryButtonEditColorantSet";
            this.repositoryButtonEditColorantSet.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryButtonEditColorantSet.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryButtonEditColorantSet_ButtonClick);
            // 
            // grid2ColorantSetOID
            // 
            resources.ApplyResources(this.grid2ColorantSetOID, "grid2ColorantSetOID");
            this.grid2ColorantSetOID.FieldName = "ColorantSet_OID";
            this.grid2ColorantSetOID.Name = "grid2ColorantSetOID";
            // 
            // grid2DispenserColorantSetOID
            // 
            resources.ApplyResources(this.grid2DispenserColorantSetOID, "grid2DispenserColorantSetOID");
            this.grid2DispenserColorantSetOID.FieldName = "Dispenser_ColorantSet_OID";
            this.grid2DispenserColorantSetOID.Name = "grid2DispenserColorantSetOID";
            // 
            // repositoryComboBoxDispenser
            // 
            resources.ApplyResources(this.repositoryComboBoxDispenser, "repositoryComboBoxDispenser");
            this.repositoryComboBoxDispenser.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryComboBoxDispenser.Buttons"))))});
            this.repositoryComboBoxDispenser.Name = "repositoryComboBoxDispenser";
            // 
            // buttonRemoveColorantSet
            // 
            resources.ApplyResources(this.buttonRemoveColorantSet, "buttonRemoveColorantSet");
            this.buttonRemoveColorantSet.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonRemoveColorantSet.Appearance.Font")));
            this.buttonRemoveColorantSet.Appearance.Options.UseFont = true;
            this.buttonRemoveColorantSet.Appearance.Options.UseTextOptions = true;
            this.buttonRemoveColorantSet.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.buttonRemoveColorantSet.Name = "buttonRemoveColorantSet";
            this.buttonRemoveColorantSet.Click += new System.EventHandler(this.buttonRemoveColorantSet_Click);
            // 
            // buttonAddColorantSet
            // 
            resources.ApplyResources(this.buttonAddColorantSet, "buttonAddColorantSet");
            this.buttonAddColorantSet.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonAddColorantSet.Appearance.Font")));
            this.buttonAddColorantSet.Appearance.Options.UseFont = true;
            this.buttonAddColorantSet.Appearance.Options.UseTextOptions = true;
            this.buttonAddColorantSet.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.buttonAddColorantSet.Name = "buttonAddColorantSet";
            this.buttonAddColorantSet.Click += new System.EventHandler(this.buttonAddColorantSet_Click);
            // 
            // gridControlIngredient
            // 
            resources.ApplyResources(this.gridControlIngredient, "gridControlIngredient");
            this.gridControlIngredient.MainView = this.gridViewIngredient;
            this.gridControlIngredient.Name = "gridControlIngredient";
            this.gridControlIngredient.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryIngredientType});
            this.gridControlIngredient.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewIngredient});
            // 
            // gridViewIngredient
            // 
            this.gridViewIngredient.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.grid3IngredientOID,
            this.grid3IngredientColor,
            this.grid3IngredientName,
            this.grid3IngredientCode,
            this.grid3IngredientType,
            this.grid3DispenserIngredient_OID});
            this.gridViewIngredient.GridControl = this.gridControlIngredient;
            this.gridViewIngredient.Name = "gridViewIngredient";
            this.gridViewIngredient.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.gridViewIngredient.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewIngredient.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewIngredient.OptionsView.ShowGroupPanel = false;
            this.gridViewIngredient.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridIngredient_CustomDrawCell);
            // 
            // grid3IngredientOID
            // 
            resources.ApplyResources(this.grid3IngredientOID, "grid3IngredientOID");
            this.grid3IngredientOID.FieldName = "Ingredient_OID";
            this.grid3IngredientOID.Name = "grid3IngredientOID";
            // 
            // grid3IngredientColor
            // 
            this.grid3IngredientColor.FieldName = "ColorPreview";
            this.grid3IngredientColor.Name = "grid3IngredientColor";
            this.grid3IngredientColor.OptionsColumn.AllowFocus = false;
            this.grid3IngredientColor.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.grid3IngredientColor.OptionsColumn.AllowSize = false;
            this.grid3IngredientColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.grid3IngredientColor.OptionsColumn.FixedWidth = true;
            this.grid3IngredientColor.OptionsColumn.ShowInCustomizationForm = false;
            this.grid3IngredientColor.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.grid3IngredientColor, "grid3IngredientColor");
            // 
            // grid3IngredientName
            // 
            resources.ApplyResources(this.grid3IngredientName, "grid3IngredientName");
            this.grid3IngredientName.FieldName = "Name";
            this.grid3IngredientName.Name = "grid3IngredientName";
            this.grid3IngredientName.OptionsColumn.AllowFocus = false;
            this.grid3IngredientName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.grid3IngredientName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.grid3IngredientName.OptionsColumn.ShowInCustomizationForm = false;
            this.grid3IngredientName.OptionsFilter.AllowFilter = false;
            // 
            // grid3IngredientCode
            // 
            resources.ApplyResources(this.grid3IngredientCode, "grid3IngredientCode");
            this.grid3IngredientCode.FieldName = "Code";
            this.grid3IngredientCode.Name = "grid3IngredientCode";
            this.grid3IngredientCode.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.grid3IngredientCode.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.grid3IngredientCode.OptionsColumn.ShowInCustomizationForm = false;
            this.grid3IngredientCode.OptionsFilter.AllowFilter = false;
            // 
            // grid3IngredientType
            // 
            resources.ApplyResources(this.grid3IngredientType, "grid3IngredientType");
            this.grid3IngredientType.ColumnEdit = this.repositoryIngredientType;
            this.grid3IngredientType.FieldName = "IngredientDispenseType";
            this.grid3IngredientType.Name = "grid3IngredientType";
            // 
            // repositoryIngredientType
            // 
            resources.ApplyResources(this.repositoryIngredientType, "repositoryIngredientType");
            this.repositoryIngredientType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryIngredientType.Buttons"))))});
            this.repositoryIngredientType.Name = "repositoryIngredientType";
            // 
            // grid3DispenserIngredient_OID
            // 
            resources.ApplyResources(this.grid3DispenserIngredient_OID, "grid3DispenserIngredient_OID");
            this.grid3DispenserIngredient_OID.FieldName = "Dispenser_Ingredient_OID";
            this.grid3DispenserIngredient_OID.Name = "grid3DispenserIngredient_OID";
            // 
            // checkColorantSetIngredient
            // 
            resources.ApplyResources(this.checkColorantSetIngredient, "checkColorantSetIngredient");
            this.checkColorantSetIngredient.Name = "checkColorantSetIngredient";
            this.checkColorantSetIngredient.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkColorantSetIngredient.Properties.Appearance.Font")));
            this.checkColorantSetIngredient.Properties.Appearance.Options.UseFont = true;
            this.checkColorantSetIngredient.Properties.Caption = resources.GetString("checkColorantSetIngredient.Properties.Caption");
            // 
            // gridColDispenserOID
            // 
            resources.ApplyResources(this.gridColDispenserOID, "gridColDispenserOID");
            this.gridColDispenserOID.FieldName = "Dispenser_OID";
            this.gridColDispenserOID.Name = "gridColDispenserOID";
            this.gridColDispenserOID.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColDispenserOID.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColDispenserOID.OptionsFilter.AllowFilter = false;
            // 
            // gridColType
            // 
            resources.ApplyResources(this.gridColType, "gridColType");
            this.gridColType.ColumnEdit = this.repositoryItemComboDispenserType;
            this.gridColType.FieldName = "DispenserType";
            this.gridColType.Name = "gridColType";
            this.gridColType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColType.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemComboDispenserType
            // 
            resources.ApplyResources(this.repositoryItemComboDispenserType, "repositoryItemComboDispenserType");
            this.repositoryItemComboDispenserType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboDispenserType.Buttons"))))});
            this.repositoryItemComboDispenserType.Name = "repositoryItemComboDispenserType";
            this.repositoryItemComboDispenserType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // xtraTabControl
            // 
            resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.xtraTabPageDispenser;
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageDispenser,
            this.xtraTabPageColorantSet});
            // 
            // xtraTabPageDispenser
            // 
            this.xtraTabPageDispenser.Controls.Add(this.btnRemoveMachine);
            this.xtraTabPageDispenser.Controls.Add(this.gridDispensers);
            this.xtraTabPageDispenser.Controls.Add(this.buttonAddMachine);
            this.xtraTabPageDispenser.Name = "xtraTabPageDispenser";
            resources.ApplyResources(this.xtraTabPageDispenser, "xtraTabPageDispenser");
            // 
            // btnRemoveMachine
            // 
            resources.ApplyResources(this.btnRemoveMachine, "btnRemoveMachine");
            this.btnRemoveMachine.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("btnRemoveMachine.Appearance.Font")));
            this.btnRemoveMachine.Appearance.Options.UseFont = true;
            this.btnRemoveMachine.Appearance.Options.UseTextOptions = true;
            this.btnRemoveMachine.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.btnRemoveMachine.Name = "btnRemoveMachine";
            this.btnRemoveMachine.Click += new System.EventHandler(this.btnRemoveMachine_Click);
            // 
            // gridDispensers
            // 
            resources.ApplyResources(this.gridDispensers, "gridDispensers");
            this.gridDispensers.MainView = this.gridViewDispenser;
            this.gridDispensers.Name = "gridDispensers";
            this.gridDispensers.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repoItemComboBoxVolume,
            this.repoItemComboBoxFraction,
            this.repoItemComboBoxRoundOff,
            this.repositoryItemComboDispenserType,
            this.repositoryItemHyperLinkSpecific,
            this.repositoryItemImageComboAction,
            this.repositoryItemImageComboFormulation,
            this.repoItemComboBoxMultiplier});
            this.gridDispensers.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDispenser});
            // 
            // gridViewDispenser
            // 
            this.gridViewDispenser.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColSite,
            this.gridColDispenserOID,
            this.gridColType,
            this.gridColDispenserDriver,
            this.gridColModel,
            this.gridColFormulation,
            this.gridColMultiplier,
            this.gridColVolume,
            this.gridColFraction,
            this.gridColRoundoff,
            this.gridColMinShot,
            this.gridColAction,
            this.gridColSpecific,
            this.gridColModDate});
            this.gridViewDispenser.GridControl = this.gridDispensers;
            this.gridViewDispenser.Name = "gridViewDispenser";
            this.gridViewDispenser.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.gridViewDispenser.OptionsView.ShowDetailButtons = false;
            this.gridViewDispenser.OptionsView.ShowGroupPanel = false;
            this.gridViewDispenser.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewDispenser_CellValueChanged);
            this.gridViewDispenser.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewDispenser_CellValueChanging);
            // 
            // gridColSite
            // 
            resources.ApplyResources(this.gridColSite, "gridColSite");
            this.gridColSite.FieldName = "Site";
            this.gridColSite.Name = "gridColSite";
            // 
            // gridColDispenserDriver
            // 
            resources.ApplyResources(this.gridColDispenserDriver, "gridColDispenserDriver");
            this.gridColDispenserDriver.FieldName = "DispenserDriver";
            this.gridColDispenserDriver.Name = "gridColDispenserDriver";
            this.gridColDispenserDriver.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColDispenserDriver.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColDispenserDriver.OptionsFilter.AllowFilter = false;
            // 
            // gridColModel
            // 
            resources.ApplyResources(this.gridColModel, "gridColModel");
            this.gridColModel.FieldName = "DispenserName";
            this.gridColModel.Name = "gridColModel";
            this.gridColModel.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColModel.OptionsFilter.AllowFilter = false;
            // 
            // gridColFormulation
            // 
            resources.ApplyResources(this.gridColFormulation, "gridColFormulation");
            this.gridColFormulation.ColumnEdit = this.repositoryItemImageComboFormulation;
            this.gridColFormulation.FieldName = "FormulationType";
            this.gridColFormulation.Name = "gridColFormulation";
            // 
            // repositoryItemImageComboFormulation
            // 
            resources.ApplyResources(this.repositoryItemImageComboFormulation, "repositoryItemImageComboFormulation");
            this.repositoryItemImageComboFormulation.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboFormulation.Buttons"))))});
            this.repositoryItemImageComboFormulation.Name = "repositoryItemImageComboFormulation";
            this.repositoryItemImageComboFormulation.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.repositoryImageComboBoxFormulation_DrawItem);
            this.repositoryItemImageComboFormulation.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.repositoryImageComboBoxFormulation_QueryPopUp);
            // 
            // gridColMultiplier
            // 
            this.gridColMultiplier.AppearanceCell.Options.UseTextOptions = true;
            this.gridColMultiplier.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColMultiplier.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColMultiplier.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.gridColMultiplier, "gridColMultiplier");
            this.gridColMultiplier.ColumnEdit = this.repoItemComboBoxMultiplier;
            this.gridColMultiplier.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColMultiplier.FieldName = "Multiplier";
            this.gridColMultiplier.Name = "gridColMultiplier";
            this.gridColMultiplier.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            // 
            // repoItemComboBoxMultiplier
            // 
            resources.ApplyResources(this.repoItemComboBoxMultiplier, "repoItemComboBoxMultiplier");
            this.repoItemComboBoxMultiplier.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repoItemComboBoxMultiplier.Buttons"))))});
            this.repoItemComboBoxMultiplier.Items.AddRange(new object[] {
            resources.GetString("repoItemComboBoxMultiplier.Items"),
            resources.GetString("repoItemComboBoxMultiplier.Items1"),
            resources.GetString("repoItemComboBoxMultiplier.Items2")});
            this.repoItemComboBoxMultiplier.Name = "repoItemComboBoxMultiplier";
            // 
            // gridColVolume
            // 
            this.gridColVolume.AppearanceCell.Options.UseTextOptions = true;
            this.gridColVolume.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColVolume.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColVolume.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.gridColVolume, "gridColVolume");
            this.gridColVolume.ColumnEdit = this.repoItemComboBoxVolume;
            this.gridColVolume.DisplayFormat.FormatString = "n2";
            this.gridColVolume.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColVolume.FieldName = "ShotVolume";
            this.gridColVolume.Name = "gridColVolume";
            this.gridColVolume.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColVolume.OptionsFilter.AllowFilter = false;
            // 
            // repoItemComboBoxVolume
            // 
            resources.ApplyResources(this.repoItemComboBoxVolume, "repoItemComboBoxVolume");
            this.repoItemComboBoxVolume.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repoItemComboBoxVolume.Buttons"))))});
            this.repoItemComboBoxVolume.Items.AddRange(new object[] {
            resources.GetString("repoItemComboBoxVolume.Items"),
            resources.GetString("repoItemComboBoxVolume.Items1")});
            this.repoItemComboBoxVolume.Name = "repoItemComboBoxVolume";
            // 
            // gridColFraction
            // 
            this.gridColFraction.AppearanceCell.Options.UseTextOptions = true;
            this.gridColFraction.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColFraction.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColFraction.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.gridColFraction, "gridColFraction");
            this.gridColFraction.ColumnEdit = this.repoItemComboBoxFraction;
            this.gridColFraction.DisplayFormat.FormatString = "n0";
            this.gridColFraction.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColFraction.FieldName = "ShotFraction";
            this.gridColFraction.Name = "gridColFraction";
            this.gridColFraction.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColFraction.OptionsFilter.AllowFilter = false;
            // 
            // repoItemComboBoxFraction
            // 
            resources.ApplyResources(this.repoItemComboBoxFraction, "repoItemComboBoxFraction");
            this.repoItemComboBoxFraction.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repoItemComboBoxFraction.Buttons"))))});
            this.repoItemComboBoxFraction.Items.AddRange(new object[] {
            resources.GetString("repoItemComboBoxFraction.Items"),
            resources.GetString("repoItemComboBoxFraction.Items1"),
            resources.GetString("repoItemComboBoxFraction.Items2"),
            resources.GetString("repoItemComboBoxFraction.Items3")});
            this.repoItemComboBoxFraction.Name = "repoItemComboBoxFraction";
            // 
            // gridColRoundoff
            // 
            this.gridColRoundoff.AppearanceCell.Options.UseTextOptions = true;
            this.gridColRoundoff.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColRoundoff.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColRoundoff.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.gridColRoundoff, "gridColRoundoff");
            this.gridColRoundoff.ColumnEdit = this.repoItemComboBoxRoundOff;
            this.gridColRoundoff.DisplayFormat.FormatString = "#0.####";
            this.gridColRoundoff.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.gridColRoundoff.FieldName = "ShotRoundOff";
            this.gridColRoundoff.Name = "gridColRoundoff";
            this.gridColRoundoff.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColRoundoff.OptionsFilter.AllowFilter = false;
            // 
            // repoItemComboBoxRoundOff
            // 
            resources.ApplyResources(this.repoItemComboBoxRoundOff, "repoItemComboBoxRoundOff");
            this.repoItemComboBoxRoundOff.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repoItemComboBoxRoundOff.Buttons"))))});
            this.repoItemComboBoxRoundOff.Items.AddRange(new object[] {
            resources.GetString("repoItemComboBoxRoundOff.Items"),
            resources.GetString("repoItemComboBoxRoundOff.Items1"),
            resources.GetString("repoItemComboBoxRoundOff.Items2"),
            resources.GetString("repoItemComboBoxRoundOff.Items3"),
            resources.GetString("repoItemComboBoxRoundOff.Items4"),
            resources.GetString("repoItemComboBoxRoundOff.Items5"),
            resources.GetString("repoItemComboBoxRoundOff.Items6")});
            this.repoItemComboBoxRoundOff.Name = "repoItemComboBoxRoundOff";
            // 
            // gridColMinShot
            // 
            this.gridColMinShot.AppearanceCell.Options.UseTextOptions = true;
            this.gridColMinShot.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColMinShot.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColMinShot.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.gridColMinShot, "gridColMinShot");
            this.gridColMinShot.DisplayFormat.FormatString = "#0.###";
            this.gridColMinShot.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.gridColMinShot.FieldName = "MinimumShots";
            this.gridColMinShot.Name = "gridColMinShot";
            this.gridColMinShot.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColMinShot.OptionsFilter.AllowFilter = false;
            // 
            // gridColAction
            // 
            resources.ApplyResources(this.gridColAction, "gridColAction");
            this.gridColAction.ColumnEdit = this.repositoryItemImageComboAction;
            this.gridColAction.FieldName = "IngredientMissingAction";
            this.gridColAction.Name = "gridColAction";
            this.gridColAction.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColAction.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemImageComboAction
            // 
            resources.ApplyResources(this.repositoryItemImageComboAction, "repositoryItemImageComboAction");
            this.repositoryItemImageComboAction.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboAction.Buttons"))))});
            this.repositoryItemImageComboAction.Name = "repositoryItemImageComboAction";
            this.repositoryItemImageComboAction.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.repositoryImageComboBoxFormulation_QueryPopUp);
            // 
            // gridColSpecific
            // 
            resources.ApplyResources(this.gridColSpecific, "gridColSpecific");
            this.gridColSpecific.ColumnEdit = this.repositoryItemHyperLinkSpecific;
            this.gridColSpecific.FieldName = "DispenserSpecific";
            this.gridColSpecific.Name = "gridColSpecific";
            this.gridColSpecific.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColSpecific.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemHyperLinkSpecific
            // 
            resources.ApplyResources(this.repositoryItemHyperLinkSpecific, "repositoryItemHyperLinkSpecific");
            this.repositoryItemHyperLinkSpecific.Name = "repositoryItemHyperLinkSpecific";
            this.repositoryItemHyperLinkSpecific.SingleClick = true;
            this.repositoryItemHyperLinkSpecific.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.repositoryHyperLinkSpecific_OpenLink);
            // 
            // gridColModDate
            // 
            resources.ApplyResources(this.gridColModDate, "gridColModDate");
            this.gridColModDate.FieldName = "ModificationDate";
            this.gridColModDate.Name = "gridColModDate";
            // 
            // buttonAddMachine
            // 
            resources.ApplyResources(this.buttonAddMachine, "buttonAddMachine");
            this.buttonAddMachine.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonAddMachine.Appearance.Font")));
            this.buttonAddMachine.Appearance.Options.UseFont = true;
            this.buttonAddMachine.Appearance.Options.UseTextOptions = true;
            this.buttonAddMachine.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.buttonAddMachine.Name = "buttonAddMachine";
            this.buttonAddMachine.Click += new System.EventHandler(this.buttonAddMachine_Click);
            // 
            // xtraTabPageColorantSet
            // 
            this.xtraTabPageColorantSet.Controls.Add(this.splitContainerControlColorantSet);
            this.xtraTabPageColorantSet.Name = "xtraTabPageColorantSet";
            resources.ApplyResources(this.xtraTabPageColorantSet, "xtraTabPageColorantSet");
            // 
            // MachineConfig
            // 
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl);
            this.Name = "MachineConfig";
            this.Load += new System.EventHandler(this.MachineConfig_Load);
            this.Controls.SetChildIndex(this.xtraTabControl, 0);
            this.Controls.SetChildIndex(this.buttonOk, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlColorantSet)).EndInit();
            this.splitContainerControlColorantSet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColorantSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColorantSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryLookUpEditDispenser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryButtonEditColorantSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryComboBoxDispenser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryIngredientType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkColorantSetIngredient.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboDispenserType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.xtraTabPageDispenser.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridDispensers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDispenser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboFormulation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemComboBoxMultiplier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemComboBoxVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemComboBoxFraction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoItemComboBoxRoundOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboAction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkSpecific)).EndInit();
            this.xtraTabPageColorantSet.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
