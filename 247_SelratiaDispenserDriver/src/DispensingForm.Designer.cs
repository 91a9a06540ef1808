namespace Selratia.Dispenser.Driver
{
    partial class DispensingForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DispensingForm));
            this.gridControlIngredients = new DevExpress.XtraGrid.GridControl();
            this.gridViewIngredients = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panelControlCurrentIngredient = new DevExpress.XtraEditors.PanelControl();
            this.labelControlStartText = new DevExpress.XtraEditors.LabelControl();
            this.labelControlActualAndUnit = new DevExpress.XtraEditors.LabelControl();
            this.labelControlActualAmount = new DevExpress.XtraEditors.LabelControl();
            this.labelControlTargetAndUnit = new DevExpress.XtraEditors.LabelControl();
            this.labelControlTargetAmount = new DevExpress.XtraEditors.LabelControl();
            this.labelControlIngredient = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonDone = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonNext = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonStart = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlIngredients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCurrentIngredient)).BeginInit();
            this.panelControlCurrentIngredient.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControlIngredients
            // 
            resources.ApplyResources(this.gridControlIngredients, "gridControlIngredients");
            this.gridControlIngredients.MainView = this.gridViewIngredients;
            this.gridControlIngredients.Name = "gridControlIngredients";
            this.gridControlIngredients.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewIngredients});
            // 
            // gridViewIngredients
            // 
            this.gridViewIngredients.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewIngredients.GridControl = this.gridControlIngredients;
            this.gridViewIngredients.Name = "gridViewIngredients";
            this.gridViewIngredients.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewIngredients.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewIngredients.OptionsBehavior.AllowFixedGroups = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewIngredients.OptionsBehavior.Editable = false;
            this.gridViewIngredients.OptionsBehavior.ReadOnly = true;
            this.gridViewIngredients.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewIngredients.OptionsCustomization.AllowFilter = false;
            this.gridViewIngredients.OptionsCustomization.AllowGroup = false;
            this.gridViewIngredients.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewIngredients.OptionsCustomization.AllowSort = false;
            this.gridViewIngredients.OptionsFind.AllowFindPanel = false;
            this.gridViewIngredients.OptionsMenu.EnableColumnMenu = false;
            this.gridViewIngredients.OptionsMenu.EnableFooterMenu = false;
            this.gridViewIngredients.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewIngredients.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewIngredients.OptionsNavigation.UseOfficePageNavigation = false;
            this.gridViewIngredients.OptionsNavigation.UseTabKey = false;
            this.gridViewIngredients.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewIngredients.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewIngredients.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewIngredients.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewIngredients.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewIngredients.OptionsSelection.ShowCheckBoxSelectorInPrintExport = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewIngredients.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewIngredients.OptionsView.ShowGroupPanel = false;
            this.gridViewIngredients.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridViewIngredients.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridViewIngredients.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridViewIngredients_RowStyle);
            this.gridViewIngredients.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.gridView_CalcRowHeight);
            // 
            // panelControlCurrentIngredient
            // 
            resources.ApplyResources(this.panelControlCurrentIngredient, "panelControlCurrentIngredient");
            this.panelControlCurrentIngredient.Controls.Add(this.labelControlStartText);
            this.panelControlCurrentIngredient.Controls.Add(this.labelControlActualAndUnit);
            this.panelControlCurrentIngredient.Controls.Add(this.labelControlActualAmount);
            this.panelControlCurrentIngredient.Controls.Add(this.labelControlTargetAndUnit);
            this.panelControlCurrentIngredient.Controls.Add(this.labelControlTargetAmount);
            this.panelControlCurrentIngredient.Controls.Add(this.labelControlIngredient);
            this.panelControlCurrentIngredient.Name = "panelControlCurrentIngredient";
            // 
            // labelControlStartText
            // 
            this.labelControlStartText.AllowHtmlString = true;
            this.labelControlStartText.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlStartText.Appearance.Font")));
            this.labelControlStartText.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.labelControlStartText, "labelControlStartText");
            this.labelControlStartText.Name = "labelControlStartText";
            // 
            // labelControlActualAndUnit
            // 
            this.labelControlActualAndUnit.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlActualAndUnit.Appearance.Font")));
            resources.ApplyResources(this.labelControlActualAndUnit, "labelControlActualAndUnit");
            this.labelControlActualAndUnit.Name = "labelControlActualAndUnit";
            // 
            // labelControlActualAmount
            // 
            this.labelControlActualAmount.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlActualAmount.Appearance.Font")));
            resources.ApplyResources(this.labelControlActualAmount, "labelControlActualAmount");
            this.labelControlActualAmount.Name = "labelControlActualAmount";
            // 
            // labelControlTargetAndUnit
            // 
            this.labelControlTargetAndUnit.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlTargetAndUnit.Appearance.Font")));
            resources.ApplyResources(this.labelControlTargetAndUnit, "labelControlTargetAndUnit");
            this.labelControlTargetAndUnit.Name = "labelControlTargetAndUnit";
            // 
            // labelControlTargetAmount
            // 
            this.labelControlTargetAmount.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlTargetAmount.Appearance.Font")));
            resources.ApplyResources(this.labelControlTargetAmount, "labelControlTargetAmount");
            this.labelControlTargetAmount.Name = "labelControlTargetAmount";
            // 
            // labelControlIngredient
            // 
            this.labelControlIngredient.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlIngredient.Appearance.Font")));
            resources.ApplyResources(this.labelControlIngredient, "labelControlIngredient");
            this.labelControlIngredient.Name = "labelControlIngredient";
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // simpleButtonDone
            // 
            resources.ApplyResources(this.simpleButtonDone, "simpleButtonDone");
            this.simpleButtonDone.Name = "simpleButtonDone";
            this.simpleButtonDone.Click += new System.EventHandler(this.simpleButtonDone_Click);
            // 
            // simpleButtonNext
            // 
            resources.ApplyResources(this.simpleButtonNext, "simpleButtonNext");
            this.simpleButtonNext.Name = "simpleButtonNext";
            this.simpleButtonNext.Click += new System.EventHandler(this.simpleButtonNext_Click);
            // 
            // simpleButtonStart
            // 
            resources.ApplyResources(this.simpleButtonStart, "simpleButtonStart");
            this.simpleButtonStart.Name = "simpleButtonStart";
            this.simpleButtonStart.Click += new System.EventHandler(this.simpleButtonStart_Click);
            // 
            // DispensingForm
            // 
            this.AcceptButton = this.simpleButtonDone;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.Controls.Add(this.simpleButtonStart);
            this.Controls.Add(this.simpleButtonNext);
            this.Controls.Add(this.simpleButtonDone);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.panelControlCurrentIngredient);
            this.Controls.Add(this.gridControlIngredients);
            this.Name = "DispensingForm";
            this.Tag = "NoStateRestauration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DispensingForm_FormClosing);
            this.Shown += new System.EventHandler(this.DispensingForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlIngredients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewIngredients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlCurrentIngredient)).EndInit();
            this.panelControlCurrentIngredient.ResumeLayout(false);
            this.panelControlCurrentIngredient.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraGrid.GridControl gridControlIngredients;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewIngredients;
        private DevExpress.XtraEditors.PanelControl panelControlCurrentIngredient;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDone;
        private DevExpress.XtraEditors.SimpleButton simpleButtonNext;
        private DevExpress.XtraEditors.LabelControl labelControlActualAndUnit;
        private DevExpress.XtraEditors.LabelControl labelControlActualAmount;
        private DevExpress.XtraEditors.LabelControl labelControlTargetAndUnit;
        private DevExpress.XtraEditors.LabelControl labelControlTargetAmount;
        private DevExpress.XtraEditors.LabelControl labelControlIngredient;
        private DevExpress.XtraEditors.SimpleButton simpleButtonStart;
        private DevExpress.XtraEditors.LabelControl labelControlStartText;     
    }
}
