namespace Selratia.BatchCalculator
{
    partial class BatchProgressForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchProgressForm));
           this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
           this.simpleButtonPauseResume = new DevExpress.XtraEditors.SimpleButton();
           this.gridControlBatchProgress = new DevExpress.XtraGrid.GridControl();
           this.gridViewBatchProgress = new DevExpress.XtraGrid.Views.Grid.GridView();
           this.colNumber = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
           this.coRecipelPath = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colTime = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colDeltaE = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colCost = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colContrast = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colMetamerie1 = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colMetamerie2 = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colTemplateName = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colStandardName = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colL = new DevExpress.XtraGrid.Columns.GridColumn();
           this.cola = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colb = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colC = new DevExpress.XtraGrid.Columns.GridColumn();
           this.colh = new DevExpress.XtraGrid.Columns.GridColumn();
           this.label12 = new DevExpress.XtraEditors.LabelControl();
           this.labelTimeElapsed = new DevExpress.XtraEditors.LabelControl();
           this.labelTimeRemaning = new DevExpress.XtraEditors.LabelControl();
           this.label3 = new DevExpress.XtraEditors.LabelControl();
           this.labelSamplesRemaining = new DevExpress.XtraEditors.LabelControl();
           this.label2 = new DevExpress.XtraEditors.LabelControl();
           this.labelSamplesProcessed = new DevExpress.XtraEditors.LabelControl();
           this.label5 = new DevExpress.XtraEditors.LabelControl();
           this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
           this.label1 = new DevExpress.XtraEditors.LabelControl();
           this.labelRecipesGenerated = new DevExpress.XtraEditors.LabelControl();
           this.memoEditErrorReport = new DevExpress.XtraEditors.MemoEdit();
           this.colibriGroupControlErrorReport = new DevExpress.XtraEditors.GroupControl();
           this.buttonUseAsStandards = new DevExpress.XtraEditors.SimpleButton();
           ((System.ComponentModel.ISupportInitialize)(this.gridControlBatchProgress)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.gridViewBatchProgress)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
           this.panelControl1.SuspendLayout();
           ((System.ComponentModel.ISupportInitialize)(this.memoEditErrorReport.Properties)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlErrorReport)).BeginInit();
           this.colibriGroupControlErrorReport.SuspendLayout();
           this.SuspendLayout();
           // 
           // simpleButtonCancel
           // 
           resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
           this.simpleButtonCancel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButtonCancel.Appearance.Font")));
           this.simpleButtonCancel.Appearance.Options.UseFont = true;
           this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
           this.simpleButtonCancel.Name = "simpleButtonCancel";
           this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
           // 
           // simpleButtonPauseResume
           // 
           resources.ApplyResources(this.simpleButtonPauseResume, "simpleButtonPauseResume");
           this.simpleButtonPauseResume.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButtonPauseResume.Appearance.Font")));
           this.simpleButtonPauseResume.Appearance.Options.UseFont = true;
           this.simpleButtonPauseResume.Name = "simpleButtonPauseResume";
           this.simpleButtonPauseResume.Click += new System.EventHandler(this.simpleButtonPauseResume_Click);
           // 
           // gridControlBatchProgress
           // 
           resources.ApplyResources(this.gridControlBatchProgress, "gridControlBatchProgress");
           this.gridControlBatchProgress.MainView = this.gridViewBatchProgress;
           this.gridControlBatchProgress.Name = "gridControlBatchProgress";
           this.gridControlBatchProgress.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewBatchProgress});
           // 
           // gridViewBatchProgress
           // 
           this.gridViewBatchProgress.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
           this.gridViewBatchProgress.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colNumber,
            this.colColorPreview,
            this.coRecipelPath,
            this.colTime,
            this.colDeltaE,
            this.colCost,
            this.colContrast,
            this.colMetamerie1,
            this.colMetamerie2,
            this.colTemplateName,
            this.colStandardName,
            this.colL,
            this.cola,
            this.colb,
            this.colC,
            this.colh});
           this.gridViewBatchProgress.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
           this.gridViewBatchProgress.GridControl = this.gridControlBatchProgress;
           this.gridViewBatchProgress.Name = "gridViewBatchProgress";
           this.gridViewBatchProgress.OptionsBehavior.Editable = false;
           this.gridViewBatchProgress.OptionsMenu.EnableFooterMenu = false;
           this.gridViewBatchProgress.OptionsNavigation.AutoFocusNewRow = true;
           this.gridViewBatchProgress.OptionsView.ShowGroupedColumns = true;
           this.gridViewBatchProgress.OptionsView.ShowGroupPanel = false;
           this.gridViewBatchProgress.OptionsView.ShowIndicator = false;
           this.gridViewBatchProgress.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colNumber, DevExpress.Data.ColumnSortOrder.Ascending)});
           this.gridViewBatchProgress.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.CustomDrawCell);
           // 
           // colNumber
           // 
           resources.ApplyResources(this.colNumber, "colNumber");
           this.colNumber.FieldName = "Number";
           this.colNumber.Name = "colNumber";
           this.colNumber.OptionsColumn.AllowFocus = false;
           this.colNumber.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
           this.colNumber.OptionsColumn.ReadOnly = true;
           this.colNumber.Tag = "RestoreVisibility";
           // 
           // colColorPreview
           // 
           resources.ApplyResources(this.colColorPreview, "colColorPreview");
           this.colColorPreview.FieldName = "ColorPreview";
           this.colColorPreview.Name = "colColorPreview";
           this.colColorPreview.OptionsColumn.AllowFocus = false;
           this.colColorPreview.OptionsColumn.ReadOnly = true;
           this.colColorPreview.Tag = "RestoreVisibility";
           // 
           // coRecipelPath
           // 
           resources.ApplyResources(this.coRecipelPath, "coRecipelPath");
           this.coRecipelPath.FieldName = "RecipeName";
           this.coRecipelPath.Name = "coRecipelPath";
           this.coRecipelPath.OptionsColumn.AllowFocus = false;
           this.coRecipelPath.OptionsColumn.ReadOnly = true;
           this.coRecipelPath.Tag = "RestoreVisibility";
           // 
           // colTime
           // 
           resources.ApplyResources(this.colTime, "colTime");
           this.colTime.DisplayFormat.FormatString = "T";
           this.colTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
           this.colTime.FieldName = "StatusChangeTime";
           this.colTime.Name = "colTime";
           this.colTime.OptionsColumn.AllowFocus = false;
           this.colTime.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
           this.colTime.OptionsColumn.ReadOnly = true;
           this.colTime.Tag = "RestoreVisibility";
           // 
           // colDeltaE
           // 
           resources.ApplyResources(this.colDeltaE, "colDeltaE");
           this.colDeltaE.DisplayFormat.FormatString = "f2";
           this.colDeltaE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
           this.colDeltaE.FieldName = "DeltaE";
           this.colDeltaE.MinWidth = 40;
           this.colDeltaE.Name = "colDeltaE";
           this.colDeltaE.OptionsColumn.AllowFocus = false;
           this.colDeltaE.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
           this.colDeltaE.OptionsColumn.ReadOnly = true;
           this.colDeltaE.Tag = "RestoreVisibility";
           // 
           // colCost
           // 
           resources.ApplyResources(this.colCost, "colCost");
           this.colCost.DisplayFormat.FormatString = "f2";
           this.colCost.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
           this.colCost.FieldName = "Cost";
           this.colCost.MinWidth = 40;
           this.colCost.Name = "colCost";
           this.colCost.OptionsColumn.AllowFocus = false;
           this.colCost.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
           this.colCost.OptionsColumn.ReadOnly = true;
           this.colCost.Tag = "RestoreVisibility";
           // 
           // colContrast
           // 
           resources.ApplyResources(this.colContrast, "colContrast");
           this.colContrast.DisplayFormat.FormatString = "f2";
           this.colContrast.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
           this.colContrast.FieldName = "Contrast";
           this.colContrast.MinWidth = 40;
           this.colContrast.Name = "colContrast";
           this.colContrast.OptionsColumn.AllowFocus = false;
           this.colContrast.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
           this.colContrast.OptionsColumn.ReadOnly = true;
           this.colContrast.Tag = "RestoreVisibility";
           // 
           // colMetamerie1
           // 
           resources.ApplyResources(this.colMetamerie1, "colMetamerie1");
           this.colMetamerie1.DisplayFormat.FormatString = "f2";
           this.colMetamerie1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
           this.colMetamerie1.FieldName = "MI1";
           this.colMetamerie1.MinWidth = 40;
           this.colMetamerie1.Name = "colMetamerie1";
           this.colMetamerie1.OptionsColumn.AllowFocus = false;
           this.colMetamerie1.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
           this.colMetamerie1.OptionsColumn.ReadOnly = true;
           this.colMetamerie1.Tag = "RestoreVisibility";
           // 
           // colMetamerie2
           // 
           resources.ApplyResources(this.colMetamerie2, "colMetamerie2");
           this.colMetamerie2.DisplayFormat.FormatString = "f2";
           this.colMetamerie2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
           this.colMetamerie2.FieldName = "MI2";
           this.colMetamerie2.Name = "colMetamerie2";
           this.colMetamerie2.OptionsColumn.AllowFocus = false;
           this.colMetamerie2.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
           this.colMetamerie2.OptionsColumn.ReadOnly = true;
           this.colMetamerie2.Tag = "RestoreVisibility";
           // 
           // colTemplateName
           // 
           resources.ApplyResources(this.colTemplateName, "colTemplateName");
           this.colTemplateName.FieldName = "TemplateName";
           this.colTemplateName.Name = "colTemplateName";
           this.colTemplateName.OptionsColumn.AllowFocus = false;
           this.colTemplateName.OptionsColumn.ReadOnly = true;
           this.colTemplateName.Tag = "RestoreVisibility";
           // 
           // colStandardName
           // 
           resources.ApplyResources(this.colStandardName, "colStandardName");
           this.colStandardName.FieldName = "StandardName";
           this.colStandardName.Name = "colStandardName";
           this.colStandardName.OptionsColumn.AllowFocus = false;
           this.colStandardName.OptionsColumn.ReadOnly = true;
           this.colStandardName.Tag = "RestoreVisibility";
           // 
           // colL
           // 
           resources.ApplyResources(this.colL, "colL");
           this.colL.DisplayFormat.FormatString = "f2";
           this.colL.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
           this.colL.FieldName = "L";
           this.colL.Name = "colL";
           this.colL.OptionsColumn.AllowFocus = false;
           this.colL.OptionsColumn.ReadOnly = true;
           this.colL.Tag = "RestoreVisibility";
           // 
           // cola
           // 
           resources.ApplyResources(this.cola, "cola");
           this.cola.DisplayFormat.FormatString = "f2";
           this.cola.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
           this.cola.FieldName = "a";
           this.cola.Name = "cola";
           this.cola.OptionsColumn.AllowFocus = false;
           this.cola.OptionsColumn.ReadOnly = true;
           this.cola.Tag = "RestoreVisibility";
           // 
           // colb
           // 
           resources.ApplyResources(this.colb, "colb");
           this.colb.DisplayFormat.FormatString = "f2";
           this.colb.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
           this.colb.FieldName = "b";
           this.colb.Name = "colb";
           this.colb.OptionsColumn.AllowFocus = false;
           this.colb.OptionsColumn.ReadOnly = true;
           this.colb.Tag = "RestoreVisibility";
           // 
           // colC
           // 
           resources.ApplyResources(this.colC, "colC");
           this.colC.DisplayFormat.FormatString = "f2";
           this.colC.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
           this.colC.FieldName = "C";
           this.colC.Name = "colC";
           this.colC.OptionsColumn.AllowFocus = false;
           this.colC.OptionsColumn.ReadOnly = true;
           this.colC.Tag = "RestoreVisibility";
           // 
           // colh
           // 
           resources.ApplyResources(this.colh, "colh");
           this.colh.DisplayFormat.FormatString = "f2";
           this.colh.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
           this.colh.FieldName = "h";
           this.colh.Name = "colh";
           this.colh.OptionsColumn.AllowFocus = false;
           this.colh.OptionsColumn.ReadOnly = true;
           this.colh.Tag = "RestoreVisibility";
           // 
           // label12
           // 
           this.label12.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label12.Appearance.Font")));
           resources.ApplyResources(this.label12, "label12");
           this.label12.Name = "label12";
           // 
           // labelTimeElapsed
           // 
           this.labelTimeElapsed.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelTimeElapsed.Appearance.Font")));
           resources.ApplyResources(this.labelTimeElapsed, "labelTimeElapsed");
           this.labelTimeElapsed.Name = "labelTimeElapsed";
           // 
           // labelTimeRemaning
           // 
           this.labelTimeRemaning.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelTimeRemaning.Appearance.Font")));
           resources.ApplyResources(this.labelTimeRemaning, "labelTimeRemaning");
           this.labelTimeRemaning.Name = "labelTimeRemaning";
           // 
           // label3
           // 
           this.label3.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label3.Appearance.Font")));
           resources.ApplyResources(this.label3, "label3");
           this.label3.Name = "label3";
           // 
           // labelSamplesRemaining
           // 
           this.labelSamplesRemaining.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelSamplesRemaining.Appearance.Font")));
           resources.ApplyResources(this.labelSamplesRemaining, "labelSamplesRemaining");
           this.labelSamplesRemaining.Name = "labelSamplesRemaining";
           // 
           // label2
           // 
           this.label2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label2.Appearance.Font")));
           resources.ApplyResources(this.label2, "label2");
           this.label2.Name = "label2";
           // 
           // labelSamplesProcessed
           // 
           this.labelSamplesProcessed.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelSamplesProcessed.Appearance.Font")));
           resources.ApplyResources(this.labelSamplesProcessed, "labelSamplesProcessed");
           this.labelSamplesProcessed.Name = "labelSamplesProcessed";
           // 
           // label5
           // 
           this.label5.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label5.Appearance.Font")));
           resources.ApplyResources(this.label5, "label5");
           this.label5.Name = "label5";
           // 
           // panelControl1
           // 
           resources.ApplyResources(this.panelControl1, "panelControl1");
           this.panelControl1.Controls.Add(this.label1);
           this.panelControl1.Controls.Add(this.labelRecipesGenerated);
           this.panelControl1.Controls.Add(this.label5);
           this.panelControl1.Controls.Add(this.labelSamplesRemaining);
           this.panelControl1.Controls.Add(this.label12);
           this.panelControl1.Controls.Add(this.label2);
           this.panelControl1.Controls.Add(this.labelTimeElapsed);
           this.panelControl1.Controls.Add(this.labelSamplesProcessed);
           this.panelControl1.Controls.Add(this.label3);
           this.panelControl1.Controls.Add(this.labelTimeRemaning);
           this.panelControl1.Name = "panelControl1";
           // 
           // label1
           // 
           this.label1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label1.Appearance.Font")));
           resources.ApplyResources(this.label1, "label1");
           this.label1.Name = "label1";
           // 
           // labelRecipesGenerated
           // 
           this.labelRecipesGenerated.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelRecipesGenerated.Appearance.Font")));
           resources.ApplyResources(this.labelRecipesGenerated, "labelRecipesGenerated");
           this.labelRecipesGenerated.Name = "labelRecipesGenerated";
           // 
           // memoEditErrorReport
           // 
           resources.ApplyResources(this.memoEditErrorReport, "memoEditErrorReport");
           this.memoEditErrorReport.Name = "memoEditErrorReport";
           this.memoEditErrorReport.Properties.ReadOnly = true;
           this.memoEditErrorReport.UseOptimizedRendering = true;
           // 
           // colibriGroupControlErrorReport
           // 
           resources.ApplyResources(this.colibriGroupControlErrorReport, "colibriGroupControlErrorReport");
           this.colibriGroupControlErrorReport.Controls.Add(this.memoEditErrorReport);
           this.colibriGroupControlErrorReport.Name = "colibriGroupControlErrorReport";
           // 
           // buttonUseAsStandards
           // 
           resources.ApplyResources(this.buttonUseAsStandards, "buttonUseAsStandards");
           this.buttonUseAsStandards.Name = "buttonUseAsStandards";
           this.buttonUseAsStandards.Click += new System.EventHandler(this.buttonTakeStandards_Click);
           // 
           // BatchProgressForm
           // 
           this.AcceptButton = this.simpleButtonPauseResume;
           this.CancelButton = this.simpleButtonCancel;
           resources.ApplyResources(this, "$this");
           this.Controls.Add(this.buttonUseAsStandards);
           this.Controls.Add(this.colibriGroupControlErrorReport);
           this.Controls.Add(this.panelControl1);
           this.Controls.Add(this.gridControlBatchProgress);
           this.Controls.Add(this.simpleButtonPauseResume);
           this.Controls.Add(this.simpleButtonCancel);
           this.Name = "BatchProgressForm";
           this.ShowInTaskbar = false;
           this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
           this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BatchProgressForm_Closing);
           this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BatchProgressForm_FormClosed);
           ((System.ComponentModel.ISupportInitialize)(this.gridControlBatchProgress)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.gridViewBatchProgress)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
           this.panelControl1.ResumeLayout(false);
           this.panelControl1.PerformLayout();
           ((System.ComponentModel.ISupportInitialize)(this.memoEditErrorReport.Properties)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlErrorReport)).EndInit();
           this.colibriGroupControlErrorReport.ResumeLayout(false);
           this.ResumeLayout(false);
        }
        #endregion

        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonPauseResume;
        private DevExpress.XtraGrid.Columns.GridColumn colNumber;
        private DevExpress.XtraGrid.Columns.GridColumn coRecipelPath;
        private DevExpress.XtraGrid.Columns.GridColumn colTime;
        private DevExpress.XtraEditors.LabelControl label12;
        private DevExpress.XtraEditors.LabelControl labelTimeElapsed;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewBatchProgress;
        private DevExpress.XtraGrid.GridControl gridControlBatchProgress;
        private DevExpress.XtraEditors.LabelControl labelTimeRemaning;
        private DevExpress.XtraGrid.Columns.GridColumn colDeltaE;
        private DevExpress.XtraGrid.Columns.GridColumn colCost;
        private DevExpress.XtraEditors.LabelControl labelSamplesRemaining;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl labelSamplesProcessed;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl labelRecipesGenerated;
        private DevExpress.XtraGrid.Columns.GridColumn colTemplateName;
        private DevExpress.XtraGrid.Columns.GridColumn colStandardName;
        private DevExpress.XtraGrid.Columns.GridColumn colColorPreview;
        private DevExpress.XtraGrid.Columns.GridColumn colL;
        private DevExpress.XtraGrid.Columns.GridColumn cola;
        private DevExpress.XtraGrid.Columns.GridColumn colb;
        private DevExpress.XtraGrid.Columns.GridColumn colC;
        private DevExpress.XtraGrid.Columns.GridColumn colh;
        private DevExpress.XtraEditors.MemoEdit memoEditErrorReport;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlErrorReport;
        private DevExpress.XtraGrid.Columns.GridColumn colContrast;
        private DevExpress.XtraGrid.Columns.GridColumn colMetamerie1;
        private DevExpress.XtraGrid.Columns.GridColumn colMetamerie2;
        private DevExpress.XtraEditors.SimpleButton buttonUseAsStandards;
   }
}
