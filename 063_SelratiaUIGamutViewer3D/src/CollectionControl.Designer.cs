using Selratia.Controls.UI;
using DevExpress.XtraEditors;

namespace Selratia.UI.GamutViewer3D
{
    partial class CollectionControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectionControl));
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControlStandards = new DevExpress.XtraGrid.GridControl();
            this.gridViewStandards = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCoordL = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCoordA = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCoordB = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCoordC = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCoordH = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProductionCost = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPerUnit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRemoveStandard = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.groupControlStandardsScan = new DevExpress.XtraEditors.GroupControl();
            this.clearButton = new DevExpress.XtraEditors.SimpleButton();
            this.unselect = new DevExpress.XtraEditors.SimpleButton();
            this.buttonAddStandard = new DevExpress.XtraEditors.SimpleButton();
            this.buttonNewCollection = new DevExpress.XtraEditors.SimpleButton();
            this.buttonDelete = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditShowHull = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditShowPoints = new DevExpress.XtraEditors.CheckEdit();
            this.colorChooser = new DevExpress.XtraEditors.ColorEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.textEditName = new DevExpress.XtraEditors.TextEdit();
            this.labelControlGeometry = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxIlluminant = new System.Windows.Forms.ComboBox();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxObserver = new System.Windows.Forms.ComboBox();
            this.labelControlAngle = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxAngle = new System.Windows.Forms.ComboBox();
            this.checkEditColorTravel = new DevExpress.XtraEditors.CheckEdit();
            this.screenshotButton = new Selratia.Controls.UI.SimpleDropDownButton();
            this.checkEditUseTrueColorHull = new DevExpress.XtraEditors.CheckEdit();
            this.textBoxLabMinMaxInfo = new System.Windows.Forms.TextBox();
            this.checkEditUseTrueColorPoints = new DevExpress.XtraEditors.CheckEdit();
            this.buttonCalculateCost = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxGeometry = new System.Windows.Forms.ComboBox();
            this.comboBoxSpecular = new System.Windows.Forms.ComboBox();
            this.comboBoxInstrumentType = new System.Windows.Forms.ComboBox();
            this.labelControlSpecular = new DevExpress.XtraEditors.LabelControl();
            this.labelControlInstrumentType = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlStandards)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewStandards)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlStandardsScan)).BeginInit();
            this.groupControlStandardsScan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowHull.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowPoints.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorChooser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditColorTravel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseTrueColorHull.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseTrueColorPoints.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gridControlStandards;
            this.gridView2.Name = "gridView2";
            // 
            // gridControlStandards
            // 
            resources.ApplyResources(this.gridControlStandards, "gridControlStandards");
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            gridLevelNode1.LevelTemplate = this.gridView2;
            gridLevelNode1.RelationName = "Level1";
            this.gridControlStandards.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControlStandards.MainView = this.gridViewStandards;
            this.gridControlStandards.Name = "gridControlStandards";
            this.gridControlStandards.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEdit1});
            this.gridControlStandards.TabStop = false;
            this.gridControlStandards.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {this.gridViewStandards, this.gridView1,  this.gridView2 });
            this.gridControlStandards.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gridControlStandards_KeyUp);
            this.gridControlStandards.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridControlStandards_MouseUp);

            // 
            // gridViewStandards
            // 
            this.gridViewStandards.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colColorPreview,
            this.colName,
            this.colCoordL,
            this.colCoordA,
            this.colCoordB,
            this.colCoordC,
            this.colCoordH,
            this.colProductionCost,
            this.colCostPerUnit,
            this.colRemoveStandard});
            this.gridViewStandards.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewStandards.GridControl = this.gridControlStandards;
            resources.ApplyResources(this.gridViewStandards, "gridViewStandards");
            this.gridViewStandards.Name = "gridViewStandards";
            this.gridViewStandards.OptionsSelection.MultiSelect = true;
            this.gridViewStandards.OptionsView.ShowDetailButtons = false;
            this.gridViewStandards.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ByMultiColumn;
            this.gridViewStandards.OptionsView.ShowFooter = true;
            this.gridViewStandards.OptionsView.ShowGroupPanel = false;
            this.gridViewStandards.OptionsView.ShowIndicator = false;
            this.gridViewStandards.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
            this.gridViewStandards.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridViewStandards_RowStyle);
            // 
            // colColorPreview
            // 
            resources.ApplyResources(this.colColorPreview, "colColorPreview");
            this.colColorPreview.FieldName = "ColorPreview";
            this.colColorPreview.Name = "colColorPreview";
            this.colColorPreview.OptionsColumn.AllowEdit = false;
            this.colColorPreview.OptionsColumn.AllowFocus = false;
            this.colColorPreview.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colColorPreview.OptionsColumn.ReadOnly = true;
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.AllowFocus = false;
            this.colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colName.OptionsColumn.ReadOnly = true;
            //
            // colCoordL
            //
            resources.ApplyResources(this.colCoordL, "colCoordL");
            this.colCoordL.FieldName = "CoordinateL";
            this.colCoordL.Name = "colCoordL";
            this.colCoordL.OptionsColumn.AllowEdit = false;
            this.colCoordL.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            //
            // colCoordA
            //
            resources.ApplyResources(this.colCoordA, "colCoordA");
            this.colCoordA.FieldName = "CoordinateA";
            this.colCoordA.Name = "colCoordA";
            this.colCoordA.OptionsColumn.AllowEdit = false;
            this.colCoordA.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            //
            // colCoordB
            //
            resources.ApplyResources(this.colCoordB, "colCoordB");
            this.colCoordB.FieldName = "CoordinateB";
            this.colCoordB.Name = "colCoordB";
            this.colCoordB.OptionsColumn.AllowEdit = false;
            this.colCoordB.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            //
            // colCoordC
            //
            resources.ApplyResources(this.colCoordC, "colCoordC");
            this.colCoordC.FieldName = "CoordinateC";
            this.colCoordC.Name = "colCoordC";
            this.colCoordC.OptionsColumn.AllowEdit = false;
            this.colCoordC.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            //
            // colCoordH
            //
            resources.ApplyResources(this.colCoordH, "colCoordH");
            this.colCoordH.FieldName = "CoordinateH";
            this.colCoordH.Name = "colCoordH";
            this.colCoordH.OptionsColumn.AllowEdit = false;
            this.colCoordH.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            //
            // colProductionCost
            //
            resources.ApplyResources(this.colProductionCost, "colProductionCost");
            this.colProductionCost.FieldName = "ProductionCost";
            this.colProductionCost.Name = "colProductionCost";
            this.colProductionCost.OptionsColumn.AllowEdit = false;
            this.colProductionCost.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            //
            // colCostPerUnit
            //
            resources.ApplyResources(this.colCostPerUnit, "colCostPerUnit");
            this.colCostPerUnit.FieldName = "CostPerUnit";
            this.colCostPerUnit.Name = "colCostPerUnit";
            this.colCostPerUnit.OptionsColumn.AllowEdit = false;
            this.colCostPerUnit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            // 
            // colRemoveStandard
            // 
            resources.ApplyResources(this.colRemoveStandard, "colRemoveStandard");
            this.colRemoveStandard.ColumnEdit = this.repositoryItemButtonEdit1;
            this.colRemoveStandard.MinWidth = 30;
            this.colRemoveStandard.Name = "colRemoveStandard";
            this.colRemoveStandard.OptionsColumn.AllowSize = false;
            this.colRemoveStandard.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colRemoveStandard.OptionsColumn.FixedWidth = true;
            // 
            // repositoryItemButtonEdit1
            // 
            resources.ApplyResources(this.repositoryItemButtonEdit1, "repositoryItemButtonEdit1");
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEdit1.Buttons")))),});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repositoryItemButtonEdit1.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonEdit1_ButtonClick);
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControlStandards;
            this.gridView1.Name = "gridView1";
            // 
            // groupControlStandardsScan
            // 
            resources.ApplyResources(this.groupControlStandardsScan, "groupControlStandardsScan");
            this.groupControlStandardsScan.Controls.Add(this.clearButton);
            this.groupControlStandardsScan.Controls.Add(this.unselect);
            this.groupControlStandardsScan.Controls.Add(this.buttonAddStandard);
            this.groupControlStandardsScan.Controls.Add(this.gridControlStandards);
            this.groupControlStandardsScan.Name = "groupControlStandardsScan";
            resources.ApplyResources(this.clearButton, "clearButton");
            this.clearButton.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("clearButton.Appearance.Font")));
            this.clearButton.Appearance.Options.UseFont = true;
            this.clearButton.Name = "clearButton";
            this.clearButton.Click += new System.EventHandler(this.simpleButton1_Click);
            resources.ApplyResources(this.unselect, "unselect");
            this.unselect.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("unselect.Appearance.Font")));
            this.unselect.Appearance.Options.UseFont = true;
            this.unselect.Name = "unselect";
            this.unselect.Click += new System.EventHandler(this.unselect_Click);
            // 
            // buttonAddStandard
            // 
            resources.ApplyResources(this.buttonAddStandard, "buttonAddStandard");
            this.buttonAddStandard.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonAddStandard.Appearance.Font")));
            this.buttonAddStandard.Appearance.Options.UseFont = true;
            this.buttonAddStandard.Name = "buttonAddStandard";
            this.buttonAddStandard.Click += new System.EventHandler(this.buttonAddStandard_Click);
            // 
            // buttonNewCollection
            // 
            resources.ApplyResources(this.buttonNewCollection, "buttonNewCollection");
            this.buttonNewCollection.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonNewCollection.Appearance.Font")));
            this.buttonNewCollection.Appearance.Options.UseFont = true;
            this.buttonNewCollection.Name = "buttonNewCollection";
            this.buttonNewCollection.Click += new System.EventHandler(this.buttonNewCollection_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonDelete.Appearance.Font")));
            this.buttonDelete.Appearance.Options.UseFont = true;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // checkEditShowHull
            // 
            resources.ApplyResources(this.checkEditShowHull, "checkEditShowHull");
            this.checkEditShowHull.Name = "checkEditShowHull";
            this.checkEditShowHull.Properties.Caption = resources.GetString("checkEditShowHull.Properties.Caption");
            this.checkEditShowHull.CheckedChanged += new System.EventHandler(this.checkEditShowHull_CheckedChanged);
            // 
            // checkEditShowPoints
            // 
            resources.ApplyResources(this.checkEditShowPoints, "checkEditShowPoints");
            this.checkEditShowPoints.Name = "checkEditShowPoints";
            this.checkEditShowPoints.Properties.Caption = resources.GetString("checkEditShowPoints.Properties.Caption");
            this.checkEditShowPoints.CheckedChanged += new System.EventHandler(this.checkEditShowPoints_CheckedChanged);
            // 
            // colorChooser
            // 
            resources.ApplyResources(this.colorChooser, "colorChooser");
            this.colorChooser.Name = "colorChooser";
            this.colorChooser.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("colorChooser.Properties.Buttons"))))});
            this.colorChooser.ColorChanged += new System.EventHandler(this.colorEdit1_ColorChanged);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // textEditName
            // 
            resources.ApplyResources(this.textEditName, "textEditName");
            this.textEditName.Name = "textEditName";
            this.textEditName.EditValueChanged += new System.EventHandler(this.textEdit1_EditValueChanged);
            // 
            // labelControlGeometry
            // 
            resources.ApplyResources(this.labelControlGeometry, "labelControlGeometry");
            this.labelControlGeometry.Name = "labelControlGeometry";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // comboBoxIlluminant
            // 
            this.comboBoxIlluminant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIlluminant.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxIlluminant, "comboBoxIlluminant");
            this.comboBoxIlluminant.Name = "comboBoxIlluminant";
            this.comboBoxIlluminant.SelectedIndexChanged += new System.EventHandler(this.comboBoxIlluminant_SelectedIndexChanged);
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // comboBoxObserver
            // 
            this.comboBoxObserver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxObserver.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxObserver, "comboBoxObserver");
            this.comboBoxObserver.Name = "comboBoxObserver";
            this.comboBoxObserver.SelectedIndexChanged += new System.EventHandler(this.comboBoxObserver_SelectedIndexChanged);
            // 
            // labelControlAngle
            // 
            resources.ApplyResources(this.labelControlAngle, "labelControlAngle");
            this.labelControlAngle.Name = "labelControlAngle";
            this.labelControlAngle.Click += new System.EventHandler(this.labelControlAngle_Click);
            // 
            // comboBoxAngle
            // 
            this.comboBoxAngle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAngle.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAngle, "comboBoxAngle");
            this.comboBoxAngle.Name = "comboBoxAngle";
            this.comboBoxAngle.SelectedIndexChanged += new System.EventHandler(this.comboBoxAngle_SelectedIndexChanged);
            // 
            // checkEditColorTravel
            // 
            resources.ApplyResources(this.checkEditColorTravel, "checkEditColorTravel");
            this.checkEditColorTravel.Name = "checkEditColorTravel";
            this.checkEditColorTravel.Properties.Caption = resources.GetString("checkEditColorTravel.Properties.Caption");
            this.checkEditColorTravel.CheckedChanged += new System.EventHandler(this.checkEditColorTravel_CheckedChanged);
            // 
            // screenshotButton
            // 
            resources.ApplyResources(this.screenshotButton, "screenshotButton");
            this.screenshotButton.DefaultMenuItemId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.screenshotButton.Name = "screenshotButton";
            // 
            // checkEditUseTrueColorHull
            // 
            resources.ApplyResources(this.checkEditUseTrueColorHull, "checkEditUseTrueColorHull");
            this.checkEditUseTrueColorHull.Name = "checkEditUseTrueColorHull";
            this.checkEditUseTrueColorHull.Properties.Caption = resources.GetString("checkEditUseTrueColorHull.Properties.Caption");
            this.checkEditUseTrueColorHull.CheckedChanged += new System.EventHandler(this.checkEditUseTrueColor_CheckedChanged);
            // 
            // textBoxLabMinMaxInfo
            // 
            this.textBoxLabMinMaxInfo.BackColor = System.Drawing.Color.White;
            this.textBoxLabMinMaxInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxLabMinMaxInfo, "textBoxLabMinMaxInfo");
            this.textBoxLabMinMaxInfo.Name = "textBoxLabMinMaxInfo";
            this.textBoxLabMinMaxInfo.ReadOnly = true;
            // 
            // checkEditUseTrueColorPoints
            // 
            resources.ApplyResources(this.checkEditUseTrueColorPoints, "checkEditUseTrueColorPoints");
            this.checkEditUseTrueColorPoints.Name = "checkEditUseTrueColorPoints";
            this.checkEditUseTrueColorPoints.Properties.Caption = resources.GetString("checkEditUseTrueColorPoints.Properties.Caption");
            this.checkEditUseTrueColorPoints.CheckedChanged += new System.EventHandler(this.checkEditUseTrueColorPoints_CheckedChanged);
            // 
            // buttonCalculateCost
            // 
            this.buttonCalculateCost.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonCalculateCost.Appearance.Font")));
            this.buttonCalculateCost.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.buttonCalculateCost, "buttonCalculateCost");
            this.buttonCalculateCost.Name = "buttonCalculateCost";
            this.buttonCalculateCost.Click += new System.EventHandler(this.buttonCalculateCost_Click);
            // 
            // comboBoxGeometry
            // 
            this.comboBoxGeometry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGeometry.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxGeometry, "comboBoxGeometry");
            this.comboBoxGeometry.Name = "comboBoxGeometry";
            this.comboBoxGeometry.SelectedIndexChanged += new System.EventHandler(this.comboBoxSlot_SelectedIndexChanged);
            // 
            // comboBoxSpecular
            // 
            this.comboBoxSpecular.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSpecular.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSpecular, "comboBoxSpecular");
            this.comboBoxSpecular.Name = "comboBoxSpecular";
            this.comboBoxSpecular.SelectedIndexChanged += new System.EventHandler(this.comboBoxSlot_SelectedIndexChanged);
            // 
            // comboBoxInstrumentType
            // 
            this.comboBoxInstrumentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInstrumentType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxInstrumentType, "comboBoxInstrumentType");
            this.comboBoxInstrumentType.Name = "comboBoxInstrumentType";
            this.comboBoxInstrumentType.SelectedIndexChanged += new System.EventHandler(this.comboBoxSlot_SelectedIndexChanged);
            //
            // labelControlSpecular
            //
            resources.ApplyResources(this.labelControlSpecular, "labelControlSpecular");
            this.labelControlSpecular.Name = "labelControlSpecular";
            //
            // labelControlInstrumentType
            //
            resources.ApplyResources(this.labelControlInstrumentType, "labelControlInstrumentType");
            this.labelControlInstrumentType.Name = "labelControlInstrumentType";
            // 
            // CollectionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControlInstrumentType); 
            this.Controls.Add(this.labelControlSpecular);
            this.Controls.Add(this.comboBoxInstrumentType);
            this.Controls.Add(this.comboBoxSpecular);
            this.Controls.Add(this.comboBoxGeometry);
            this.Controls.Add(this.buttonCalculateCost);
            this.Controls.Add(this.checkEditUseTrueColorPoints);
            this.Controls.Add(this.textBoxLabMinMaxInfo);
            this.Controls.Add(this.checkEditUseTrueColorHull);
            this.Controls.Add(this.screenshotButton);
            this.Controls.Add(this.checkEditColorTravel);
            this.Controls.Add(this.comboBoxAngle);
            this.Controls.Add(this.labelControlAngle);
            this.Controls.Add(this.comboBoxObserver);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.comboBoxIlluminant);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labelControlGeometry);
            this.Controls.Add(this.textEditName);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.colorChooser);
            this.Controls.Add(this.checkEditShowPoints);
            this.Controls.Add(this.checkEditShowHull);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonNewCollection);
            this.Controls.Add(this.groupControlStandardsScan);
            this.Name = "CollectionControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlStandards)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewStandards)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlStandardsScan)).EndInit();
            this.groupControlStandardsScan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowHull.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowPoints.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorChooser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditColorTravel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseTrueColorHull.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseTrueColorPoints.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton buttonAddStandard;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colRemoveStandard;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.SimpleButton buttonNewCollection;
        private DevExpress.XtraEditors.SimpleButton buttonDelete;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraEditors.CheckEdit checkEditShowPoints;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraGrid.Columns.GridColumn colColorPreview;
        internal DevExpress.XtraEditors.GroupControl groupControlStandardsScan;
        internal DevExpress.XtraGrid.GridControl gridControlStandards;
        internal DevExpress.XtraEditors.ColorEdit colorChooser;
        internal DevExpress.XtraEditors.TextEdit textEditName;
        internal DevExpress.XtraGrid.Views.Grid.GridView gridViewStandards;
        private DevExpress.XtraEditors.LabelControl labelControlGeometry;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        internal System.Windows.Forms.ComboBox comboBoxIlluminant;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        internal System.Windows.Forms.ComboBox comboBoxObserver;
        internal System.Windows.Forms.ComboBox comboBoxAngle;
        internal DevExpress.XtraEditors.LabelControl labelControlAngle;
        internal DevExpress.XtraEditors.CheckEdit checkEditColorTravel;
        internal DevExpress.XtraEditors.CheckEdit checkEditShowHull;
        internal DevExpress.XtraEditors.SimpleButton unselect;
        private Selratia.Controls.UI.SimpleDropDownButton screenshotButton;
        internal DevExpress.XtraEditors.CheckEdit checkEditUseTrueColorHull;
        internal System.Windows.Forms.TextBox textBoxLabMinMaxInfo;
        internal DevExpress.XtraEditors.CheckEdit checkEditUseTrueColorPoints;
        private DevExpress.XtraGrid.Columns.GridColumn colProductionCost;
        private DevExpress.XtraGrid.Columns.GridColumn colCostPerUnit;
        internal DevExpress.XtraEditors.SimpleButton buttonCalculateCost;
        internal DevExpress.XtraEditors.SimpleButton clearButton;
        private DevExpress.XtraGrid.Columns.GridColumn colCoordL;
        private DevExpress.XtraGrid.Columns.GridColumn colCoordA;
        private DevExpress.XtraGrid.Columns.GridColumn colCoordB;
        private DevExpress.XtraGrid.Columns.GridColumn colCoordC;
        private DevExpress.XtraGrid.Columns.GridColumn colCoordH;

        internal System.Windows.Forms.ComboBox comboBoxGeometry;
        internal System.Windows.Forms.ComboBox comboBoxSpecular;
        internal System.Windows.Forms.ComboBox comboBoxInstrumentType;
        private DevExpress.XtraEditors.LabelControl labelControlSpecular;
        private DevExpress.XtraEditors.LabelControl labelControlInstrumentType;



        public delegate void NewCollection();
        public event NewCollection OnNewCollection;

        public delegate void DeleteCollection(CollectionControl collectionControl);
        public event DeleteCollection OnDeleteCollection;

        public delegate void NameChanged(CollectionControl collectionControl, string name);
        public delegate void CollectionChanged();
    }
}
