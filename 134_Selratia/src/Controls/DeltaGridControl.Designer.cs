namespace Selratia.Controls {
    partial class DeltaGridControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeltaGridControl));
            this.groupControlDelta = new DevExpress.XtraEditors.GroupControl();
            this.gridControlColorimetricData = new Selratia.XtraGrid.SelratiaGridControl();
            this.gridViewColorimetricData = new Selratia.XtraGrid.SelratiaGridView();
            this.colParameter = new Selratia.XtraGrid.ColibriGridColumn();
            this.colTarget = new Selratia.XtraGrid.ColibriGridColumn();
            this.colPhysical = new Selratia.XtraGrid.ColibriGridColumn();
            this.colDeltaPhysical = new Selratia.XtraGrid.ColibriGridColumn();
            this.colPredicted = new Selratia.XtraGrid.ColibriGridColumn();
            this.colDeltaPredicted = new Selratia.XtraGrid.ColibriGridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDelta)).BeginInit();
            this.groupControlDelta.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColorimetricData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColorimetricData)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControlDelta
            // 
            this.groupControlDelta.Controls.Add(this.gridControlColorimetricData);
            resources.ApplyResources(this.groupControlDelta, "groupControlDelta");
            this.groupControlDelta.Name = "groupControlDelta";
            // 
            // gridControlColorimetricData
            // 
            resources.ApplyResources(this.gridControlColorimetricData, "gridControlColorimetricData");
            this.gridControlColorimetricData.MainView = this.gridViewColorimetricData;
            this.gridControlColorimetricData.Name = "gridControlColorimetricData";
            this.gridControlColorimetricData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewColorimetricData});
            // 
            // gridViewColorimetricData
            // 
            this.gridViewColorimetricData.AllowAnyRowHeight = true;
            this.gridViewColorimetricData.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewColorimetricData.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colParameter,
            this.colTarget,
            this.colPhysical,
            this.colDeltaPhysical,
            this.colPredicted,
            this.colDeltaPredicted});
            this.gridViewColorimetricData.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewColorimetricData.GridControl = this.gridControlColorimetricData;
            resources.ApplyResources(this.gridViewColorimetricData, "gridViewColorimetricData");
            this.gridViewColorimetricData.Name = "gridViewColorimetricData";
            this.gridViewColorimetricData.OptionsBehavior.Editable = false;
            this.gridViewColorimetricData.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewColorimetricData.OptionsCustomization.AllowFilter = false;
            this.gridViewColorimetricData.OptionsCustomization.AllowGroup = false;
            this.gridViewColorimetricData.OptionsCustomization.AllowSort = false;
            this.gridViewColorimetricData.OptionsMenu.EnableFooterMenu = false;
            this.gridViewColorimetricData.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewColorimetricData.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewColorimetricData.OptionsNavigation.UseTabKey = false;
            this.gridViewColorimetricData.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewColorimetricData.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewColorimetricData.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewColorimetricData.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewColorimetricData.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewColorimetricData.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewColorimetricData.OptionsView.ShowDetailButtons = false;
            this.gridViewColorimetricData.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewColorimetricData.OptionsView.ShowGroupPanel = false;
            this.gridViewColorimetricData.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewColorimetricData.OptionsView.ShowIndicator = false;
            this.gridViewColorimetricData.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewColorimetricData.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewColorimetricData_CustomDrawCell);
            this.gridViewColorimetricData.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.gridViewColorimetricData_CalcRowHeight);
            // 
            // colParameter
            // 
            this.colParameter.AppearanceHeader.Options.UseTextOptions = true;
            this.colParameter.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colParameter.FieldName = "Parameter";
            this.colParameter.MinWidth = 35;
            this.colParameter.Name = "colParameter";
            this.colParameter.OptionsColumn.AllowEdit = false;
            this.colParameter.OptionsColumn.AllowFocus = false;
            this.colParameter.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colParameter.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colParameter.OptionsColumn.ReadOnly = true;
            this.colParameter.OptionsColumn.ShowInCustomizationForm = false;
            this.colParameter.OptionsFilter.AllowFilter = false;
            resources.ApplyResources(this.colParameter, "colParameter");
            // 
            // colTarget
            // 
            this.colTarget.AppearanceCell.BackColor = System.Drawing.Color.White;
            this.colTarget.AppearanceCell.Options.UseBackColor = true;
            this.colTarget.AppearanceCell.Options.UseTextOptions = true;
            this.colTarget.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colTarget.AppearanceHeader.Options.UseTextOptions = true;
            this.colTarget.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colTarget, "colTarget");
            this.colTarget.DisplayFormat.FormatString = "f2";
            this.colTarget.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colTarget.FieldName = "Target";
            this.colTarget.MinWidth = 40;
            this.colTarget.Name = "colTarget";
            this.colTarget.OptionsColumn.AllowEdit = false;
            this.colTarget.OptionsColumn.AllowFocus = false;
            this.colTarget.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colTarget.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colTarget.OptionsColumn.ReadOnly = true;
            this.colTarget.OptionsColumn.ShowInCustomizationForm = false;
            this.colTarget.OptionsFilter.AllowFilter = false;
            // 
            // colPhysical
            // 
            this.colPhysical.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.colPhysical.AppearanceCell.Options.UseBackColor = true;
            this.colPhysical.AppearanceCell.Options.UseTextOptions = true;
            this.colPhysical.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colPhysical.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
            this.colPhysical.AppearanceHeader.Options.UseBackColor = true;
            this.colPhysical.AppearanceHeader.Options.UseTextOptions = true;
            this.colPhysical.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colPhysical, "colPhysical");
            this.colPhysical.DisplayFormat.FormatString = "f2";
            this.colPhysical.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPhysical.FieldName = "Physical";
            this.colPhysical.MinWidth = 40;
            this.colPhysical.Name = "colPhysical";
            this.colPhysical.OptionsColumn.AllowEdit = false;
            this.colPhysical.OptionsColumn.AllowFocus = false;
            this.colPhysical.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPhysical.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPhysical.OptionsColumn.ReadOnly = true;
            this.colPhysical.OptionsColumn.ShowInCustomizationForm = false;
            this.colPhysical.OptionsFilter.AllowFilter = false;
            this.colPhysical.PercentageOfHeaderInBestFit = 33;
            // 
            // colDeltaPhysical
            // 
            this.colDeltaPhysical.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.colDeltaPhysical.AppearanceCell.Options.UseBackColor = true;
            this.colDeltaPhysical.AppearanceCell.Options.UseTextOptions = true;
            this.colDeltaPhysical.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colDeltaPhysical.AppearanceHeader.BackColor = System.Drawing.Color.Gray;
            this.colDeltaPhysical.AppearanceHeader.Options.UseBackColor = true;
            this.colDeltaPhysical.AppearanceHeader.Options.UseTextOptions = true;
            this.colDeltaPhysical.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colDeltaPhysical, "colDeltaPhysical");
            this.colDeltaPhysical.DisplayFormat.FormatString = "f2";
            this.colDeltaPhysical.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colDeltaPhysical.FieldName = "DeltaPhysical";
            this.colDeltaPhysical.MinWidth = 40;
            this.colDeltaPhysical.Name = "colDeltaPhysical";
            this.colDeltaPhysical.OptionsColumn.AllowEdit = false;
            this.colDeltaPhysical.OptionsColumn.AllowFocus = false;
            this.colDeltaPhysical.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaPhysical.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaPhysical.OptionsColumn.ReadOnly = true;
            this.colDeltaPhysical.OptionsColumn.ShowInCustomizationForm = false;
            this.colDeltaPhysical.OptionsFilter.AllowFilter = false;
            // 
            // colPredicted
            // 
            this.colPredicted.AppearanceCell.BackColor = System.Drawing.Color.White;
            this.colPredicted.AppearanceCell.Options.UseBackColor = true;
            this.colPredicted.AppearanceCell.Options.UseTextOptions = true;
            this.colPredicted.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colPredicted.AppearanceHeader.Options.UseTextOptions = true;
            this.colPredicted.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colPredicted, "colPredicted");
            this.colPredicted.DisplayFormat.FormatString = "f2";
            this.colPredicted.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPredicted.FieldName = "Predicted";
            this.colPredicted.MinWidth = 40;
            this.colPredicted.Name = "colPredicted";
            this.colPredicted.OptionsColumn.AllowEdit = false;
            this.colPredicted.OptionsColumn.AllowFocus = false;
            this.colPredicted.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colPredicted.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colPredicted.OptionsColumn.ReadOnly = true;
            this.colPredicted.OptionsColumn.ShowInCustomizationForm = false;
            this.colPredicted.OptionsFilter.AllowFilter = false;
            // 
            // colDeltaPredicted
            // 
            this.colDeltaPredicted.AppearanceCell.BackColor = System.Drawing.Color.White;
            this.colDeltaPredicted.AppearanceCell.Options.UseBackColor = true;
            this.colDeltaPredicted.AppearanceCell.Options.UseTextOptions = true;
            this.colDeltaPredicted.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colDeltaPredicted.AppearanceHeader.Options.UseTextOptions = true;
            this.colDeltaPredicted.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.colDeltaPredicted, "colDeltaPredicted");
            this.colDeltaPredicted.DisplayFormat.FormatString = "f2";
            this.colDeltaPredicted.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colDeltaPredicted.FieldName = "DeltaPredicted";
            this.colDeltaPredicted.MinWidth = 40;
            this.colDeltaPredicted.Name = "colDeltaPredicted";
            this.colDeltaPredicted.OptionsColumn.AllowEdit = false;
            this.colDeltaPredicted.OptionsColumn.AllowFocus = false;
            this.colDeltaPredicted.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaPredicted.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colDeltaPredicted.OptionsColumn.ReadOnly = true;
            this.colDeltaPredicted.OptionsColumn.ShowInCustomizationForm = false;
            this.colDeltaPredicted.OptionsFilter.AllowFilter = false;
            // 
            // DeltaGridControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControlDelta);
            this.MinimumSize = new System.Drawing.Size(200, 125);
            this.Name = "DeltaGridControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDelta)).EndInit();
            this.groupControlDelta.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlColorimetricData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewColorimetricData)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupControlDelta;
        private Selratia.XtraGrid.SelratiaGridView gridViewColorimetricData;
        private Selratia.XtraGrid.ColibriGridColumn colParameter;
        private Selratia.XtraGrid.ColibriGridColumn colTarget;
        private Selratia.XtraGrid.ColibriGridColumn colPhysical;
        private Selratia.XtraGrid.ColibriGridColumn colPredicted;
        private Selratia.XtraGrid.ColibriGridColumn colDeltaPredicted;
        private Selratia.XtraGrid.SelratiaGridControl gridControlColorimetricData;
        private Selratia.XtraGrid.ColibriGridColumn colDeltaPhysical;


    }
}
