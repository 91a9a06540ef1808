namespace Selratia.EditSample
{
    public partial class CustomBreakdownLevelControl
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
            this.labelControlCustomBreakdownLevel = new DevExpress.XtraEditors.LabelControl();
            this.gridControlCustomBreakdownLevelLimit = new DevExpress.XtraGrid.GridControl();
            this.gridViewCustomBreakdownLevelLimit = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnBreakdownlevel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditBreakdownlevel = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumnLower = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEditLimit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gridColumnLowerInner = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnUpperInner = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnUpper = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlCustomBreakdownLevelLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCustomBreakdownLevelLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditBreakdownlevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControlCustomBreakdownLevel
            // 
            this.labelControlCustomBreakdownLevel.Location = new System.Drawing.Point(6, 3);
            this.labelControlCustomBreakdownLevel.Name = "labelControlCustomBreakdownLevel";
            this.labelControlCustomBreakdownLevel.Size = new System.Drawing.Size(41, 13);
            this.labelControlCustomBreakdownLevel.TabIndex = 0;
            this.labelControlCustomBreakdownLevel.Text = "Custom Breakdown Level Limit";
            // 
            // gridControlCustomBreakdownLevelLimit
            // 
            this.gridControlCustomBreakdownLevelLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlCustomBreakdownLevelLimit.Location = new System.Drawing.Point(6, 22);
            this.gridControlCustomBreakdownLevelLimit.MainView = this.gridViewCustomBreakdownLevelLimit;
            this.gridControlCustomBreakdownLevelLimit.Name = "gridControlCustomBreakdownLevelLimit";
            this.gridControlCustomBreakdownLevelLimit.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEditLimit,
            this.repositoryItemSpinEditBreakdownlevel});
            this.gridControlCustomBreakdownLevelLimit.Size = new System.Drawing.Size(144, 125);
            this.gridControlCustomBreakdownLevelLimit.TabIndex = 1;
            this.gridControlCustomBreakdownLevelLimit.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewCustomBreakdownLevelLimit});
            // 
            // gridViewCustomBreakdownLevelLimit
            // 
            this.gridViewCustomBreakdownLevelLimit.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnBreakdownlevel,
            this.gridColumnLower,
            this.gridColumnLowerInner,
            this.gridColumnUpperInner,
            this.gridColumnUpper});
            this.gridViewCustomBreakdownLevelLimit.GridControl = this.gridControlCustomBreakdownLevelLimit;
            this.gridViewCustomBreakdownLevelLimit.Name = "gridViewCustomBreakdownLevelLimit";
            this.gridViewCustomBreakdownLevelLimit.OptionsView.ShowGroupPanel = false;
            this.gridViewCustomBreakdownLevelLimit.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridViewCustomBreakdownLevelLimit_PopupMenuShowing);
            // 
            // gridColumnBreakdownlevel
            // 
            this.gridColumnBreakdownlevel.Caption = "Breakdownlevel";
            this.gridColumnBreakdownlevel.ColumnEdit = this.repositoryItemSpinEditBreakdownlevel;
            this.gridColumnBreakdownlevel.FieldName = "Breakdownlevel";
            this.gridColumnBreakdownlevel.Name = "gridColumnBreakdownlevel";
            this.gridColumnBreakdownlevel.Visible = true;
            this.gridColumnBreakdownlevel.VisibleIndex = 0;
            // 
            // repositoryItemSpinEditBreakdownlevel
            // 
            this.repositoryItemSpinEditBreakdownlevel.AutoHeight = false;
            this.repositoryItemSpinEditBreakdownlevel.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEditBreakdownlevel.EditFormat.FormatString = "N2";
            this.repositoryItemSpinEditBreakdownlevel.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditBreakdownlevel.Mask.EditMask = "###.##";
            this.repositoryItemSpinEditBreakdownlevel.Name = "repositoryItemSpinEditBreakdownlevel";
            this.repositoryItemSpinEditBreakdownlevel.Tag = "";
            this.repositoryItemSpinEditBreakdownlevel.ValidateOnEnterKey = true;
            // 
            // gridColumnLower
            // 
            this.gridColumnLower.Caption = "Lower";
            this.gridColumnLower.ColumnEdit = this.repositoryItemSpinEditLimit;
            this.gridColumnLower.FieldName = "Lower";
            this.gridColumnLower.Name = "gridColumnLower";
            this.gridColumnLower.Visible = true;
            this.gridColumnLower.VisibleIndex = 1;
            // 
            // repositoryItemSpinEditLimit
            // 
            this.repositoryItemSpinEditLimit.AutoHeight = false;
            this.repositoryItemSpinEditLimit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEditLimit.EditFormat.FormatString = "N2";
            this.repositoryItemSpinEditLimit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEditLimit.Mask.EditMask = "###.##;###.##";
            this.repositoryItemSpinEditLimit.Name = "repositoryItemSpinEditLimit";
            // 
            // gridColumnLowerInner
            // 
            this.gridColumnLowerInner.Caption = "Lower Inner";
            this.gridColumnLowerInner.ColumnEdit = this.repositoryItemSpinEditLimit;
            this.gridColumnLowerInner.FieldName = "LowerInner";
            this.gridColumnLowerInner.Name = "gridColumnLowerInner";
            this.gridColumnLowerInner.Visible = true;
            this.gridColumnLowerInner.VisibleIndex = 2;
            // 
            // gridColumnUpperInner
            // 
            this.gridColumnUpperInner.Caption = "Upper Inner";
            this.gridColumnUpperInner.ColumnEdit = this.repositoryItemSpinEditLimit;
            this.gridColumnUpperInner.FieldName = "UpperInner";
            this.gridColumnUpperInner.Name = "gridColumnUpperInner";
            this.gridColumnUpperInner.Visible = true;
            this.gridColumnUpperInner.VisibleIndex = 3;
            // 
            // gridColumnUpper
            // 
            this.gridColumnUpper.Caption = "Upper";
            this.gridColumnUpper.ColumnEdit = this.repositoryItemSpinEditLimit;
            this.gridColumnUpper.FieldName = "Upper";
            this.gridColumnUpper.Name = "gridColumnUpper";
            this.gridColumnUpper.Visible = true;
            this.gridColumnUpper.VisibleIndex = 4;
            // 
            // CustomBreakdownLevelControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControlCustomBreakdownLevelLimit);
            this.Controls.Add(this.labelControlCustomBreakdownLevel);
            this.MinimumSize = new System.Drawing.Size(150, 150);
            this.Name = "CustomBreakDownLevelControl";
            this.Tag = "\"NoStateRestauration\"";
            this.Load += new System.EventHandler(this.CustomBreakdownLevelControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlCustomBreakdownLevelLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCustomBreakdownLevelLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditBreakdownlevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditLimit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControlCustomBreakdownLevel;
        private DevExpress.XtraGrid.GridControl gridControlCustomBreakdownLevelLimit;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewCustomBreakdownLevelLimit;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnBreakdownlevel;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLower;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnUpper;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLowerInner;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnUpperInner;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditLimit;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditBreakdownlevel;
    }
}
