namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    using System.Windows.Forms;

    partial class AdvancedColorantSelectionControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraGrid.GridControl gridAdvancedControlColorantSelection;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewIngredient;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDisplayColorWhiteBlack;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorGroup;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorant;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnAttachToParent;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPrice;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnMandatory;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPot1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPot2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPot3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLowerLimit;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnUpperLimit;
        private DevExpress.XtraGrid.Columns.GridColumn gridFixed;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnFixedConc;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewAttachedIngredient;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnRemoveAttached;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDisplayColor;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnRatio;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIngredientGroupID;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditRemove;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDetailsView;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnParentPercentage;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnRemoveColorant;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonRemoveColorant;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnUseAsColorant;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnInStockAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colDensity;
        private DevExpress.XtraGrid.Columns.GridColumn colIngredientOID;
        private DevExpress.XtraGrid.Columns.GridColumn colColorIndex;
        private DevExpress.XtraGrid.Columns.GridColumn colConc;
        private DevExpress.XtraGrid.Columns.GridColumn colBindConc;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colLotNo;
        private DevExpress.XtraGrid.Columns.GridColumn colProductCode;
        private DevExpress.XtraGrid.Columns.GridColumn colStrength;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnMeasureLeftover;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditMeasureLeftover;

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.RecipeCalculation.RecipeWizardSteps.AdvancedColorantSelectionControl));
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.KeyShortcut keyShortcut1 = new DevExpress.Utils.KeyShortcut();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.KeyShortcut keyShortcut2 = new DevExpress.Utils.KeyShortcut();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.KeyShortcut keyShortcut3 = new DevExpress.Utils.KeyShortcut();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions4 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.KeyShortcut keyShortcut4 = new DevExpress.Utils.KeyShortcut();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject13 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject14 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject15 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject16 = new DevExpress.Utils.SerializableAppearanceObject();
            this.gridViewAttachedIngredient = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnDisplayColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnParentPercentage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRatio = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRemoveAttached = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEditRemove = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridAdvancedControlColorantSelection = new DevExpress.XtraGrid.GridControl();
            this.dummyDesignerDataset = new Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.CombinatoricsParametersDS();
            this.gridViewIngredient = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnDetailsView = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDisplayColorWhiteBlack = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnColorGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnColorant = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnAttachToParent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridColumnPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMandatory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPot1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPot2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPot3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnLowerLimit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnUpperLimit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridFixed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFixedConc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnInStockAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIngredientGroupID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRemoveColorant = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonRemoveColorant = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridColumnUseAsColorant = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDensity = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIngredientOID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colColorIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colConc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBindConc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLotNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProductCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStrength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnMeasureLeftover = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEditMeasureLeftover = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAttachedIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridAdvancedControlColorantSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dummyDesignerDataset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonRemoveColorant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditMeasureLeftover)).BeginInit();
            this.SuspendLayout();
            // 
            // gridViewAttachedIngredient
            // 
            this.gridViewAttachedIngredient.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewAttachedIngredient.Appearance.FocusedRow.BackColor")));
            this.gridViewAttachedIngredient.Appearance.FocusedRow.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridViewAttachedIngredient.Appearance.FocusedRow.BackColor2")));
            this.gridViewAttachedIngredient.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewAttachedIngredient.Appearance.FocusedRow.ForeColor")));
            this.gridViewAttachedIngredient.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewAttachedIngredient.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridViewAttachedIngredient.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewAttachedIngredient.Appearance.HideSelectionRow.BackColor")));
            this.gridViewAttachedIngredient.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewAttachedIngredient.Appearance.HideSelectionRow.ForeColor")));
            this.gridViewAttachedIngredient.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridViewAttachedIngredient.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridViewAttachedIngredient.Appearance.HorzLine.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewAttachedIngredient.Appearance.HorzLine.BackColor")));
            this.gridViewAttachedIngredient.Appearance.HorzLine.Options.UseBackColor = true;
            this.gridViewAttachedIngredient.Appearance.RowSeparator.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewAttachedIngredient.Appearance.RowSeparator.BackColor")));
            this.gridViewAttachedIngredient.Appearance.RowSeparator.Options.UseBackColor = true;
            this.gridViewAttachedIngredient.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewAttachedIngredient.Appearance.SelectedRow.BackColor")));
            this.gridViewAttachedIngredient.Appearance.SelectedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewAttachedIngredient.Appearance.SelectedRow.ForeColor")));
            this.gridViewAttachedIngredient.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gridViewAttachedIngredient.Appearance.SelectedRow.Options.UseForeColor = true;
            this.gridViewAttachedIngredient.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnDisplayColor,
            this.gridColumnName,
            this.gridColumnParentPercentage,
            this.gridColumnRatio,
            this.gridColumnRemoveAttached});
            this.gridViewAttachedIngredient.GridControl = this.gridAdvancedControlColorantSelection;
            this.gridViewAttachedIngredient.Name = "gridViewAttachedIngredient";
            this.gridViewAttachedIngredient.OptionsCustomization.AllowFilter = false;
            this.gridViewAttachedIngredient.OptionsCustomization.AllowGroup = false;
            this.gridViewAttachedIngredient.OptionsDetail.AllowZoomDetail = false;
            this.gridViewAttachedIngredient.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewAttachedIngredient.OptionsMenu.EnableColumnMenu = false;
            this.gridViewAttachedIngredient.OptionsMenu.EnableFooterMenu = false;
            this.gridViewAttachedIngredient.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewAttachedIngredient.OptionsView.ShowDetailButtons = false;
            this.gridViewAttachedIngredient.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewAttachedIngredient.OptionsView.ShowGroupPanel = false;
            this.gridViewAttachedIngredient.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewAttachedIngredient_CustomDrawCell);
            this.gridViewAttachedIngredient.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewAttachedIngredient_MouseUp);
            // 
            // gridColumnDisplayColor
            // 
            this.gridColumnDisplayColor.FieldName = "DisplayColor";
            this.gridColumnDisplayColor.Name = "gridColumnDisplayColor";
            this.gridColumnDisplayColor.OptionsColumn.AllowEdit = false;
            this.gridColumnDisplayColor.OptionsColumn.AllowFocus = false;
            this.gridColumnDisplayColor.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnDisplayColor.OptionsColumn.AllowMove = false;
            this.gridColumnDisplayColor.OptionsColumn.AllowSize = false;
            this.gridColumnDisplayColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnDisplayColor.OptionsColumn.FixedWidth = true;
            this.gridColumnDisplayColor.OptionsColumn.ReadOnly = true;
            this.gridColumnDisplayColor.OptionsColumn.ShowCaption = false;
            this.gridColumnDisplayColor.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnDisplayColor.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnName
            // 
            this.gridColumnName.FieldName = "Name";
            this.gridColumnName.Name = "gridColumnName";
            this.gridColumnName.OptionsColumn.AllowEdit = false;
            this.gridColumnName.OptionsColumn.AllowFocus = false;
            this.gridColumnName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnName.OptionsColumn.AllowMove = false;
            this.gridColumnName.OptionsColumn.AllowSize = false;
            this.gridColumnName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnName.OptionsColumn.ReadOnly = true;
            this.gridColumnName.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnName.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnParentPercentage
            // 
            this.gridColumnParentPercentage.FieldName = "ParentPercentage";
            this.gridColumnParentPercentage.Name = "gridColumnParentPercentage";
            this.gridColumnParentPercentage.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnParentPercentage.OptionsColumn.AllowMove = false;
            this.gridColumnParentPercentage.OptionsColumn.AllowSize = false;
            this.gridColumnParentPercentage.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnParentPercentage.OptionsColumn.FixedWidth = true;
            this.gridColumnParentPercentage.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gridColumnRatio
            // 
            this.gridColumnRatio.FieldName = "Ratio";
            this.gridColumnRatio.Name = "gridColumnRatio";
            this.gridColumnRatio.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnRatio.OptionsColumn.AllowMove = false;
            this.gridColumnRatio.OptionsColumn.AllowSize = false;
            this.gridColumnRatio.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnRatio.OptionsColumn.FixedWidth = true;
            this.gridColumnRatio.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnRatio.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnRemoveAttached
            // 
            this.gridColumnRemoveAttached.ColumnEdit = this.repositoryItemButtonEditRemove;
            this.gridColumnRemoveAttached.Name = "gridColumnRemoveAttached";
            this.gridColumnRemoveAttached.OptionsColumn.AllowFocus = false;
            this.gridColumnRemoveAttached.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnRemoveAttached.OptionsColumn.AllowMove = false;
            this.gridColumnRemoveAttached.OptionsColumn.AllowSize = false;
            this.gridColumnRemoveAttached.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnRemoveAttached.OptionsColumn.FixedWidth = true;
            this.gridColumnRemoveAttached.OptionsColumn.ReadOnly = true;
            this.gridColumnRemoveAttached.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnRemoveAttached.OptionsFilter.AllowFilter = false;
            this.gridColumnRemoveAttached.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repositoryItemButtonEditRemove
            // 
            editorButtonImageOptions1.EnableTransparency = false;
            resources.ApplyResources(serializableAppearanceObject1, "serializableAppearanceObject1");
            serializableAppearanceObject1.Options.UseForeColor = true;
            resources.ApplyResources(serializableAppearanceObject2, "serializableAppearanceObject2");
            serializableAppearanceObject2.Options.UseForeColor = true;
            resources.ApplyResources(serializableAppearanceObject3, "serializableAppearanceObject3");
            serializableAppearanceObject3.Options.UseForeColor = true;
            resources.ApplyResources(serializableAppearanceObject4, "serializableAppearanceObject4");
            serializableAppearanceObject4.Options.UseForeColor = true;
            this.repositoryItemButtonEditRemove.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditRemove.Buttons"))), resources.GetString("repositoryItemButtonEditRemove.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditRemove.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditRemove.Buttons5"))), editorButtonImageOptions1, keyShortcut1, serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("repositoryItemButtonEditRemove.Buttons6"), resources.GetObject("repositoryItemButtonEditRemove.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEditRemove.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("repositoryItemButtonEditRemove.Buttons9"))))});
            this.repositoryItemButtonEditRemove.Name = "repositoryItemButtonEditRemove";
            // 
            // gridAdvancedControlColorantSelection
            // 
            this.gridAdvancedControlColorantSelection.DataSource = this.dummyDesignerDataset;
            gridLevelNode1.LevelTemplate = this.gridViewAttachedIngredient;
            gridLevelNode1.RelationName = "Ingredient_DependentIngredient";
            this.gridAdvancedControlColorantSelection.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            resources.ApplyResources(this.gridAdvancedControlColorantSelection, "gridAdvancedControlColorantSelection");
            this.gridAdvancedControlColorantSelection.MainView = this.gridViewIngredient;
            this.gridAdvancedControlColorantSelection.Name = "gridAdvancedControlColorantSelection";
            this.gridAdvancedControlColorantSelection.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEdit1,
            this.repositoryItemButtonEditRemove,
            this.repositoryItemButtonRemoveColorant,
            this.repositoryItemButtonEditMeasureLeftover});
            this.gridAdvancedControlColorantSelection.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewIngredient,
            this.gridViewAttachedIngredient});
            // 
            // dummyDesignerDataset
            // 
            this.dummyDesignerDataset.DataSetName = "CombinatoricsParametersDS";
            this.dummyDesignerDataset.Locale = new System.Globalization.CultureInfo("en-US");
            this.dummyDesignerDataset.ManuallyChanged = false;
            this.dummyDesignerDataset.Namespace = "http://tempuri.org/ColormatchTemplateDS.xsd";
            this.dummyDesignerDataset.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // gridViewIngredient
            // 
            this.gridViewIngredient.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewIngredient.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnDetailsView,
            this.gridColumnDisplayColorWhiteBlack,
            this.gridColumnColorGroup,
            this.gridColumnColorant,
            this.gridColumnAttachToParent,
            this.gridColumnPrice,
            this.gridColumnMandatory,
            this.gridColumnPot1,
            this.gridColumnPot2,
            this.gridColumnPot3,
            this.gridColumnLowerLimit,
            this.gridColumnUpperLimit,
            this.gridFixed,
            this.gridColumnFixedConc,
            this.gridColumnInStockAmount,
            this.gridColumnIngredientGroupID,
            this.gridColumnRemoveColorant,
            this.gridColumnUseAsColorant,
            this.colDensity,
            this.colIngredientOID,
            this.colColorIndex,
            this.colConc,
            this.colBindConc,
            this.colName,
            this.colLotNo,
            this.colProductCode,
            this.colStrength,
            this.gridColumnMeasureLeftover});
            this.gridViewIngredient.DetailHeight = 200;
            this.gridViewIngredient.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewIngredient.GridControl = this.gridAdvancedControlColorantSelection;
            this.gridViewIngredient.HorzScrollStep = 20;
            this.gridViewIngredient.Name = "gridViewIngredient";
            this.gridViewIngredient.OptionsDetail.SmartDetailExpandButtonMode = DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.CheckAllDetails;
            this.gridViewIngredient.OptionsDetail.SmartDetailHeight = true;
            this.gridViewIngredient.OptionsPrint.ExpandAllGroups = false;
            this.gridViewIngredient.OptionsPrint.PrintPreview = true;
            this.gridViewIngredient.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewIngredient.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewIngredient.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewIngredient.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewIngredient.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.AnimateFocusedItem;
            this.gridViewIngredient.OptionsView.BestFitMaxRowCount = 200;
            this.gridViewIngredient.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewIngredient.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewIngredient.OptionsView.ShowChildrenInGroupPanel = true;
            this.gridViewIngredient.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewIngredient.OptionsView.ShowGroupPanel = false;
            this.gridViewIngredient.PreviewFieldName = "Name";
            this.gridViewIngredient.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnColorant, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewIngredient.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridViewIngredient_CustomDrawRowIndicator);
            this.gridViewIngredient.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewIngredient_CustomDrawCell);
            this.gridViewIngredient.CustomColumnGroup += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridViewIngredient_CustomColumnGroup);
            this.gridViewIngredient.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewIngredient_FocusedRowChanged);
            this.gridViewIngredient.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.gridViewIngredient_FocusedColumnChanged);
            this.gridViewIngredient.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewIngredient_CustomUnboundColumnData);
            this.gridViewIngredient.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridView_CustomColumnDisplayText);
            this.gridViewIngredient.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewIngredient_MouseUp);
            // 
            // gridColumnDetailsView
            // 
            this.gridColumnDetailsView.MinWidth = 10;
            this.gridColumnDetailsView.Name = "gridColumnDetailsView";
            this.gridColumnDetailsView.OptionsColumn.AllowEdit = false;
            this.gridColumnDetailsView.OptionsColumn.AllowFocus = false;
            this.gridColumnDetailsView.OptionsColumn.AllowShowHide = false;
            this.gridColumnDetailsView.OptionsColumn.AllowSize = false;
            this.gridColumnDetailsView.OptionsColumn.FixedWidth = true;
            this.gridColumnDetailsView.OptionsColumn.ReadOnly = true;
            this.gridColumnDetailsView.OptionsColumn.ShowCaption = false;
            this.gridColumnDetailsView.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnDetailsView.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnDisplayColorWhiteBlack
            // 
            this.gridColumnDisplayColorWhiteBlack.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridColumnDisplayColorWhiteBlack.AppearanceCell.BackColor")));
            this.gridColumnDisplayColorWhiteBlack.AppearanceCell.Options.UseBackColor = true;
            this.gridColumnDisplayColorWhiteBlack.FieldName = "DisplayColorOverWhiteBlack";
            this.gridColumnDisplayColorWhiteBlack.MinWidth = 50;
            this.gridColumnDisplayColorWhiteBlack.Name = "gridColumnDisplayColorWhiteBlack";
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowEdit = false;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowFocus = false;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowShowHide = false;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowSize = false;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.ReadOnly = true;
            this.gridColumnDisplayColorWhiteBlack.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnDisplayColorWhiteBlack.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnColorGroup
            // 
            this.gridColumnColorGroup.FieldName = "ColorGroup";
            this.gridColumnColorGroup.MinWidth = 40;
            this.gridColumnColorGroup.Name = "gridColumnColorGroup";
            this.gridColumnColorGroup.OptionsColumn.AllowEdit = false;
            this.gridColumnColorGroup.OptionsColumn.AllowFocus = false;
            this.gridColumnColorGroup.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumnColorGroup.OptionsColumn.AllowShowHide = false;
            this.gridColumnColorGroup.OptionsColumn.ReadOnly = true;
            this.gridColumnColorGroup.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnColorGroup.OptionsFilter.AllowFilter = false;
            this.gridColumnColorGroup.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // gridColumnColorant
            // 
            this.gridColumnColorant.FieldName = "Name";
            this.gridColumnColorant.MinWidth = 100;
            this.gridColumnColorant.Name = "gridColumnColorant";
            this.gridColumnColorant.OptionsColumn.AllowEdit = false;
            this.gridColumnColorant.OptionsColumn.AllowFocus = false;
            this.gridColumnColorant.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnColorant.OptionsColumn.AllowShowHide = false;
            this.gridColumnColorant.OptionsColumn.ReadOnly = true;
            this.gridColumnColorant.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnColorant.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnAttachToParent
            // 
            this.gridColumnAttachToParent.ColumnEdit = this.repositoryItemButtonEdit1;
            this.gridColumnAttachToParent.MinWidth = 60;
            this.gridColumnAttachToParent.Name = "gridColumnAttachToParent";
            this.gridColumnAttachToParent.OptionsColumn.AllowEdit = false;
            this.gridColumnAttachToParent.OptionsColumn.AllowFocus = false;
            this.gridColumnAttachToParent.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnAttachToParent.OptionsColumn.AllowShowHide = false;
            this.gridColumnAttachToParent.OptionsColumn.AllowSize = false;
            this.gridColumnAttachToParent.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnAttachToParent.OptionsColumn.ReadOnly = true;
            this.gridColumnAttachToParent.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnAttachToParent.OptionsFilter.AllowFilter = false;
            this.gridColumnAttachToParent.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repositoryItemButtonEdit1
            // 
            editorButtonImageOptions2.EnableTransparency = false;
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit1.Buttons"))), resources.GetString("repositoryItemButtonEdit1.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEdit1.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEdit1.Buttons5"))), editorButtonImageOptions2, keyShortcut2, serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, resources.GetString("repositoryItemButtonEdit1.Buttons6"), resources.GetObject("repositoryItemButtonEdit1.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEdit1.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("repositoryItemButtonEdit1.Buttons9"))))});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // gridColumnPrice
            // 
            this.gridColumnPrice.DisplayFormat.FormatString = "f2";
            this.gridColumnPrice.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnPrice.FieldName = "Price";
            this.gridColumnPrice.MinWidth = 30;
            this.gridColumnPrice.Name = "gridColumnPrice";
            this.gridColumnPrice.OptionsColumn.AllowEdit = false;
            this.gridColumnPrice.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPrice.OptionsColumn.AllowShowHide = false;
            this.gridColumnPrice.OptionsColumn.AllowSize = false;
            this.gridColumnPrice.OptionsColumn.ReadOnly = true;
            this.gridColumnPrice.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnPrice.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnMandatory
            // 
            this.gridColumnMandatory.FieldName = "Mandatory";
            this.gridColumnMandatory.Name = "gridColumnMandatory";
            this.gridColumnMandatory.OptionsColumn.AllowEdit = false;
            this.gridColumnMandatory.OptionsColumn.AllowFocus = false;
            this.gridColumnMandatory.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnMandatory.OptionsColumn.AllowShowHide = false;
            this.gridColumnMandatory.OptionsColumn.AllowSize = false;
            this.gridColumnMandatory.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnMandatory.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnMandatory.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnPot1
            // 
            this.gridColumnPot1.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("gridColumnPot1.AppearanceHeader.BackColor")));
            this.gridColumnPot1.AppearanceHeader.Font = ((System.Drawing.Font)(resources.GetObject("gridColumnPot1.AppearanceHeader.Font")));
            this.gridColumnPot1.AppearanceHeader.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridColumnPot1.AppearanceHeader.ForeColor")));
            this.gridColumnPot1.AppearanceHeader.Options.UseBackColor = true;
            this.gridColumnPot1.AppearanceHeader.Options.UseFont = true;
            this.gridColumnPot1.AppearanceHeader.Options.UseForeColor = true;
            this.gridColumnPot1.FieldName = "Pot1";
            this.gridColumnPot1.Name = "gridColumnPot1";
            this.gridColumnPot1.OptionsColumn.AllowEdit = false;
            this.gridColumnPot1.OptionsColumn.AllowFocus = false;
            this.gridColumnPot1.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot1.OptionsColumn.AllowShowHide = false;
            this.gridColumnPot1.OptionsColumn.AllowSize = false;
            this.gridColumnPot1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot1.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnPot1.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnPot2
            // 
            this.gridColumnPot2.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("gridColumnPot2.AppearanceHeader.BackColor")));
            this.gridColumnPot2.AppearanceHeader.Font = ((System.Drawing.Font)(resources.GetObject("gridColumnPot2.AppearanceHeader.Font")));
            this.gridColumnPot2.AppearanceHeader.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridColumnPot2.AppearanceHeader.ForeColor")));
            this.gridColumnPot2.AppearanceHeader.Options.UseBackColor = true;
            this.gridColumnPot2.AppearanceHeader.Options.UseFont = true;
            this.gridColumnPot2.AppearanceHeader.Options.UseForeColor = true;
            this.gridColumnPot2.FieldName = "Pot2";
            this.gridColumnPot2.Name = "gridColumnPot2";
            this.gridColumnPot2.OptionsColumn.AllowEdit = false;
            this.gridColumnPot2.OptionsColumn.AllowFocus = false;
            this.gridColumnPot2.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot2.OptionsColumn.AllowShowHide = false;
            this.gridColumnPot2.OptionsColumn.AllowSize = false;
            this.gridColumnPot2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot2.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnPot2.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnPot3
            // 
            this.gridColumnPot3.AppearanceHeader.BackColor = ((System.Drawing.Color)(resources.GetObject("gridColumnPot3.AppearanceHeader.BackColor")));
            this.gridColumnPot3.AppearanceHeader.Font = ((System.Drawing.Font)(resources.GetObject("gridColumnPot3.AppearanceHeader.Font")));
            this.gridColumnPot3.AppearanceHeader.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridColumnPot3.AppearanceHeader.ForeColor")));
            this.gridColumnPot3.AppearanceHeader.Options.UseBackColor = true;
            this.gridColumnPot3.AppearanceHeader.Options.UseFont = true;
            this.gridColumnPot3.AppearanceHeader.Options.UseForeColor = true;
            this.gridColumnPot3.FieldName = "Pot3";
            this.gridColumnPot3.Name = "gridColumnPot3";
            this.gridColumnPot3.OptionsColumn.AllowEdit = false;
            this.gridColumnPot3.OptionsColumn.AllowFocus = false;
            this.gridColumnPot3.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot3.OptionsColumn.AllowShowHide = false;
            this.gridColumnPot3.OptionsColumn.AllowSize = false;
            this.gridColumnPot3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnPot3.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnPot3.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnLowerLimit
            // 
            this.gridColumnLowerLimit.DisplayFormat.FormatString = "##0.####";
            this.gridColumnLowerLimit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnLowerLimit.FieldName = "LowConcLimit";
            this.gridColumnLowerLimit.MinWidth = 30;
            this.gridColumnLowerLimit.Name = "gridColumnLowerLimit";
            this.gridColumnLowerLimit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnLowerLimit.OptionsColumn.AllowShowHide = false;
            this.gridColumnLowerLimit.OptionsColumn.AllowSize = false;
            this.gridColumnLowerLimit.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnLowerLimit.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnUpperLimit
            // 
            this.gridColumnUpperLimit.DisplayFormat.FormatString = "##0.####";
            this.gridColumnUpperLimit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnUpperLimit.FieldName = "UpperConcLimit";
            this.gridColumnUpperLimit.MinWidth = 30;
            this.gridColumnUpperLimit.Name = "gridColumnUpperLimit";
            this.gridColumnUpperLimit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnUpperLimit.OptionsColumn.AllowShowHide = false;
            this.gridColumnUpperLimit.OptionsColumn.AllowSize = false;
            this.gridColumnUpperLimit.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnUpperLimit.OptionsFilter.AllowFilter = false;
            // 
            // gridFixed
            // 
            this.gridFixed.FieldName = "fix";
            this.gridFixed.Name = "gridFixed";
            this.gridFixed.OptionsColumn.AllowEdit = false;
            this.gridFixed.OptionsColumn.AllowFocus = false;
            this.gridFixed.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridFixed.OptionsColumn.AllowShowHide = false;
            this.gridFixed.OptionsColumn.AllowSize = false;
            this.gridFixed.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridFixed.OptionsColumn.ShowInCustomizationForm = false;
            this.gridFixed.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnFixedConc
            // 
            this.gridColumnFixedConc.DisplayFormat.FormatString = "##0.####";
            this.gridColumnFixedConc.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumnFixedConc.FieldName = "fixConc";
            this.gridColumnFixedConc.MinWidth = 25;
            this.gridColumnFixedConc.Name = "gridColumnFixedConc";
            this.gridColumnFixedConc.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnFixedConc.OptionsColumn.AllowShowHide = false;
            this.gridColumnFixedConc.OptionsColumn.AllowSize = false;
            this.gridColumnFixedConc.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnFixedConc.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnInStockAmount
            // 
            this.gridColumnInStockAmount.FieldName = "InStockAmount";
            this.gridColumnInStockAmount.MinWidth = 25;
            this.gridColumnInStockAmount.Name = "gridColumnInStockAmount";
            this.gridColumnInStockAmount.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnInStockAmount.OptionsColumn.AllowShowHide = false;
            this.gridColumnInStockAmount.OptionsColumn.AllowSize = false;
            this.gridColumnInStockAmount.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnInStockAmount.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnInStockAmount.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnIngredientGroupID
            // 
            this.gridColumnIngredientGroupID.FieldName = "IngredientGroupID";
            this.gridColumnIngredientGroupID.Name = "gridColumnIngredientGroupID";
            this.gridColumnIngredientGroupID.OptionsColumn.AllowFocus = false;
            this.gridColumnIngredientGroupID.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnIngredientGroupID.OptionsColumn.AllowShowHide = false;
            this.gridColumnIngredientGroupID.OptionsColumn.AllowSize = false;
            this.gridColumnIngredientGroupID.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnIngredientGroupID.OptionsFilter.AllowFilter = false;
            // 
            // gridColumnRemoveColorant
            // 
            this.gridColumnRemoveColorant.ColumnEdit = this.repositoryItemButtonRemoveColorant;
            this.gridColumnRemoveColorant.MinWidth = 30;
            this.gridColumnRemoveColorant.Name = "gridColumnRemoveColorant";
            this.gridColumnRemoveColorant.OptionsColumn.AllowFocus = false;
            this.gridColumnRemoveColorant.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnRemoveColorant.OptionsColumn.AllowShowHide = false;
            this.gridColumnRemoveColorant.OptionsColumn.AllowSize = false;
            this.gridColumnRemoveColorant.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnRemoveColorant.OptionsColumn.ReadOnly = true;
            this.gridColumnRemoveColorant.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnRemoveColorant.OptionsFilter.AllowFilter = false;
            this.gridColumnRemoveColorant.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repositoryItemButtonRemoveColorant
            // 
            editorButtonImageOptions3.EnableTransparency = false;
            resources.ApplyResources(serializableAppearanceObject9, "serializableAppearanceObject9");
            serializableAppearanceObject9.Options.UseForeColor = true;
            resources.ApplyResources(serializableAppearanceObject10, "serializableAppearanceObject10");
            serializableAppearanceObject10.Options.UseForeColor = true;
            resources.ApplyResources(serializableAppearanceObject11, "serializableAppearanceObject11");
            serializableAppearanceObject11.Options.UseForeColor = true;
            resources.ApplyResources(serializableAppearanceObject12, "serializableAppearanceObject12");
            serializableAppearanceObject12.Options.UseForeColor = true;
            this.repositoryItemButtonRemoveColorant.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonRemoveColorant.Buttons"))), resources.GetString("repositoryItemButtonRemoveColorant.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonRemoveColorant.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonRemoveColorant.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonRemoveColorant.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonRemoveColorant.Buttons5"))), editorButtonImageOptions3, keyShortcut3, serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, resources.GetString("repositoryItemButtonRemoveColorant.Buttons6"), resources.GetObject("repositoryItemButtonRemoveColorant.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonRemoveColorant.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("repositoryItemButtonRemoveColorant.Buttons9"))))});
            this.repositoryItemButtonRemoveColorant.Name = "repositoryItemButtonRemoveColorant";
            this.repositoryItemButtonRemoveColorant.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // gridColumnUseAsColorant
            // 
            this.gridColumnUseAsColorant.FieldName = "UseLeftoverAsColorant";
            this.gridColumnUseAsColorant.Name = "gridColumnUseAsColorant";
            this.gridColumnUseAsColorant.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnUseAsColorant.OptionsColumn.AllowShowHide = false;
            this.gridColumnUseAsColorant.OptionsColumn.AllowSize = false;
            this.gridColumnUseAsColorant.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnUseAsColorant.OptionsColumn.FixedWidth = true;
            this.gridColumnUseAsColorant.OptionsColumn.ShowInCustomizationForm = false;
            this.gridColumnUseAsColorant.OptionsFilter.AllowFilter = false;
            // 
            // colDensity
            // 
            this.colDensity.FieldName = "Density";
            this.colDensity.Name = "colDensity";
            // 
            // colIngredientOID
            // 
            this.colIngredientOID.FieldName = "Ingredient_OID";
            this.colIngredientOID.Name = "colIngredientOID";
            this.colIngredientOID.OptionsColumn.AllowFocus = false;
            this.colIngredientOID.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colIngredientOID.OptionsColumn.AllowShowHide = false;
            this.colIngredientOID.OptionsColumn.AllowSize = false;
            this.colIngredientOID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colColorIndex
            // 
            this.colColorIndex.FieldName = "colColorIndex";
            this.colColorIndex.Name = "colColorIndex";
            this.colColorIndex.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colConc
            // 
            this.colConc.FieldName = "colConc";
            this.colConc.Name = "colConc";
            this.colConc.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // colBindConc
            // 
            this.colBindConc.FieldName = "colBindConc";
            this.colBindConc.Name = "colBindConc";
            this.colBindConc.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // colName
            // 
            this.colName.FieldName = "colName";
            this.colName.Name = "colName";
            this.colName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colLotNo
            // 
            this.colLotNo.FieldName = "colLotNo";
            this.colLotNo.Name = "colLotNo";
            this.colLotNo.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colProductCode
            // 
            this.colProductCode.FieldName = "colProductCode";
            this.colProductCode.Name = "colProductCode";
            this.colProductCode.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // colStrength
            // 
            this.colStrength.FieldName = "colStrength";
            this.colStrength.Name = "colStrength";
            this.colStrength.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // gridColumnMeasureLeftover
            // 
            this.gridColumnMeasureLeftover.ColumnEdit = this.repositoryItemButtonEditMeasureLeftover;
            this.gridColumnMeasureLeftover.Name = "gridColumnMeasureLeftover";
            this.gridColumnMeasureLeftover.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // repositoryItemButtonEditMeasureLeftover
            // 
            this.repositoryItemButtonEditMeasureLeftover.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons"))), resources.GetString("repositoryItemButtonEditMeasureLeftover.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons5"))), editorButtonImageOptions4, keyShortcut4, serializableAppearanceObject13, serializableAppearanceObject14, serializableAppearanceObject15, serializableAppearanceObject16, resources.GetString("repositoryItemButtonEditMeasureLeftover.Buttons6"), resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("repositoryItemButtonEditMeasureLeftover.Buttons9"))))});
            this.repositoryItemButtonEditMeasureLeftover.Name = "repositoryItemButtonEditMeasureLeftover";
            this.repositoryItemButtonEditMeasureLeftover.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // AdvancedColorantSelectionControl
            // 
            this.Controls.Add(this.gridAdvancedControlColorantSelection);
            this.Leave += new System.EventHandler(this.AdvancedColorantSelectionControl_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAttachedIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridAdvancedControlColorantSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dummyDesignerDataset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonRemoveColorant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditMeasureLeftover)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
    }
}
