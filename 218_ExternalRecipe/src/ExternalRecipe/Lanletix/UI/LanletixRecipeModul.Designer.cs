using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace ExternalRecipe.Lanletix.UI
{
    partial class LanletixRecipeModul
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalRecipe.Lanletix.UI.LanletixRecipeModul));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            this.simpleButtonRetrieveTasks = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonLoadSpecificTask = new DevExpress.XtraEditors.SimpleButton();
            this.textEditSpecificTask = new DevExpress.XtraEditors.TextEdit();
            this.labelControlTaskSearchField = new DevExpress.XtraEditors.LabelControl();
            this.gridControlTasks = new DevExpress.XtraGrid.GridControl();
            this.gridViewTasks = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnAuftragsNr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnRecipeNr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnCorrectionStep = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDeltaE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFolientyp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnBetriebsmittel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDruckDessin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnVeredelung = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFolienfarbe = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnPraegung = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnEditTask = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEditTask = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridColumnSendTask = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonSendTask = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridColumnFinishTask = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonFinishTask = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridColumnPrintTask = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonPrintTask = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridColumnSomeThingToDo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnDate = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSpecificTask.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditTask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonSendTask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonFinishTask)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonPrintTask)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonRetrieveTasks
            // 
            resources.ApplyResources(this.simpleButtonRetrieveTasks, "simpleButtonRetrieveTasks");
            this.simpleButtonRetrieveTasks.Name = "simpleButtonRetrieveTasks";
            this.simpleButtonRetrieveTasks.Click += new System.EventHandler(this.simpleButtonRetrieveTasks_Click);
            // 
            // simpleButtonLoadSpecificTask
            // 
            resources.ApplyResources(this.simpleButtonLoadSpecificTask, "simpleButtonLoadSpecificTask");
            this.simpleButtonLoadSpecificTask.Name = "simpleButtonLoadSpecificTask";
            this.simpleButtonLoadSpecificTask.Click += new System.EventHandler(this.simpleButtonLoadSpecificTask_Click);
            // 
            // textEditSpecificTask
            // 
            resources.ApplyResources(this.textEditSpecificTask, "textEditSpecificTask");
            this.textEditSpecificTask.Name = "textEditSpecificTask";
            // 
            // labelControlTaskSearchField
            // 
            resources.ApplyResources(this.labelControlTaskSearchField, "labelControlTaskSearchField");
            this.labelControlTaskSearchField.Name = "labelControlTaskSearchField";
            // 
            // gridControlTasks
            // 
            resources.ApplyResources(this.gridControlTasks, "gridControlTasks");
            this.gridControlTasks.MainView = this.gridViewTasks;
            this.gridControlTasks.Name = "gridControlTasks";
            this.gridControlTasks.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEditTask,
            this.repositoryItemButtonSendTask,
            this.repositoryItemButtonPrintTask,
            this.repositoryItemButtonFinishTask});
            this.gridControlTasks.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewTasks});
            // 
            // gridViewTasks
            // 
            this.gridViewTasks.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnAuftragsNr,
            this.gridColumnRecipeNr,
            this.gridColumnCorrectionStep,
            this.gridColumnDeltaE,
            this.gridColumnStatus,
            this.gridColumnDate,
            this.gridColumnFolientyp,
            this.gridColumnBetriebsmittel,
            this.gridColumnDruckDessin,
            this.gridColumnVeredelung,
            this.gridColumnFolienfarbe,
            this.gridColumnPraegung,
            this.gridColumnEditTask,
            this.gridColumnSendTask,
            this.gridColumnFinishTask,
            this.gridColumnPrintTask,
            this.gridColumnSomeThingToDo});
            this.gridViewTasks.GridControl = this.gridControlTasks;
            this.gridViewTasks.Name = "gridViewTasks";
            this.gridViewTasks.OptionsCustomization.AllowGroup = false;
            this.gridViewTasks.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewTasks.OptionsView.ShowDetailButtons = false;
            this.gridViewTasks.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridViewTasks.OptionsView.ShowGroupPanel = false;
            this.gridViewTasks.OptionsView.ShowIndicator = false;
            // 
            // gridColumnAuftragsNr
            // 
            resources.ApplyResources(this.gridColumnAuftragsNr, "gridColumnAuftragsNr");
            this.gridColumnAuftragsNr.FieldName = "Auftragsnummer";
            this.gridColumnAuftragsNr.Name = "gridColumnAuftragsNr";
            this.gridColumnAuftragsNr.OptionsColumn.AllowEdit = false;
            this.gridColumnAuftragsNr.OptionsColumn.AllowFocus = false;
            this.gridColumnAuftragsNr.OptionsColumn.AllowShowHide = false;
            this.gridColumnAuftragsNr.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnRecipeNr
            // 
            resources.ApplyResources(this.gridColumnRecipeNr, "gridColumnRecipeNr");
            this.gridColumnRecipeNr.FieldName = "RezeptnummerWithExtension";
            this.gridColumnRecipeNr.Name = "gridColumnRecipeNr";
            this.gridColumnRecipeNr.OptionsColumn.AllowEdit = false;
            this.gridColumnRecipeNr.OptionsColumn.AllowFocus = false;
            this.gridColumnRecipeNr.OptionsColumn.AllowShowHide = false;
            this.gridColumnRecipeNr.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnCorrectionStep
            // 
            resources.ApplyResources(this.gridColumnCorrectionStep, "gridColumnCorrectionStep");
            this.gridColumnCorrectionStep.FieldName = "Korrekturschritt";
            this.gridColumnCorrectionStep.Name = "gridColumnCorrectionStep";
            this.gridColumnCorrectionStep.OptionsColumn.AllowEdit = false;
            this.gridColumnCorrectionStep.OptionsColumn.AllowFocus = false;
            this.gridColumnCorrectionStep.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnDeltaE
            // 
            resources.ApplyResources(this.gridColumnDeltaE, "gridColumnDeltaE");
            this.gridColumnDeltaE.FieldName = "DeltaE";
            this.gridColumnDeltaE.Name = "gridColumnDeltaE";
            this.gridColumnDeltaE.OptionsColumn.AllowEdit = false;
            this.gridColumnDeltaE.OptionsColumn.AllowFocus = false;
            this.gridColumnDeltaE.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnStatus
            // 
            resources.ApplyResources(this.gridColumnStatus, "gridColumnStatus");
            this.gridColumnStatus.FieldName = "Status";
            this.gridColumnStatus.Name = "gridColumnStatus";
            this.gridColumnStatus.OptionsColumn.AllowEdit = false;
            this.gridColumnStatus.OptionsColumn.AllowFocus = false;
            this.gridColumnStatus.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnFolientyp
            // 
            resources.ApplyResources(this.gridColumnFolientyp, "gridColumnFolientyp");
            this.gridColumnFolientyp.FieldName = "Folientyp";
            this.gridColumnFolientyp.Name = "gridColumnFolientyp";
            this.gridColumnFolientyp.OptionsColumn.AllowEdit = false;
            this.gridColumnFolientyp.OptionsColumn.AllowFocus = false;
            this.gridColumnFolientyp.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnBetriebsmittel
            // 
            resources.ApplyResources(this.gridColumnBetriebsmittel, "gridColumnBetriebsmittel");
            this.gridColumnBetriebsmittel.FieldName = "Betriebsmittel";
            this.gridColumnBetriebsmittel.Name = "gridColumnBetriebsmittel";
            this.gridColumnBetriebsmittel.OptionsColumn.AllowEdit = false;
            this.gridColumnBetriebsmittel.OptionsColumn.AllowFocus = false;
            this.gridColumnBetriebsmittel.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnDruckDessin
            // 
            resources.ApplyResources(this.gridColumnDruckDessin, "gridColumnDruckDessin");
            this.gridColumnDruckDessin.FieldName = "DruckDessin";
            this.gridColumnDruckDessin.Name = "gridColumnDruckDessin";
            this.gridColumnDruckDessin.OptionsColumn.AllowEdit = false;
            this.gridColumnDruckDessin.OptionsColumn.AllowFocus = false;
            this.gridColumnDruckDessin.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnVeredelung
            // 
            resources.ApplyResources(this.gridColumnVeredelung, "gridColumnVeredelung");
            this.gridColumnVeredelung.FieldName = "Veredelung";
            this.gridColumnVeredelung.Name = "gridColumnVeredelung";
            this.gridColumnVeredelung.OptionsColumn.AllowEdit = false;
            this.gridColumnVeredelung.OptionsColumn.AllowFocus = false;
            this.gridColumnVeredelung.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnFolienfarbe
            // 
            resources.ApplyResources(this.gridColumnFolienfarbe, "gridColumnFolienfarbe");
            this.gridColumnFolienfarbe.FieldName = "Folienfarbe";
            this.gridColumnFolienfarbe.Name = "gridColumnFolienfarbe";
            this.gridColumnFolienfarbe.OptionsColumn.AllowEdit = false;
            this.gridColumnFolienfarbe.OptionsColumn.AllowFocus = false;
            this.gridColumnFolienfarbe.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnPraegung
            // 
            resources.ApplyResources(this.gridColumnPraegung, "gridColumnPraegung");
            this.gridColumnPraegung.FieldName = "Praegung";
            this.gridColumnPraegung.Name = "gridColumnPraegung";
            this.gridColumnPraegung.OptionsColumn.AllowEdit = false;
            this.gridColumnPraegung.OptionsColumn.AllowFocus = false;
            this.gridColumnPraegung.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnEditTask
            // 
            this.gridColumnEditTask.ColumnEdit = this.repositoryItemButtonEditTask;
            this.gridColumnEditTask.MinWidth = 53;
            this.gridColumnEditTask.Name = "gridColumnEditTask";
            this.gridColumnEditTask.OptionsColumn.AllowShowHide = false;
            this.gridColumnEditTask.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.gridColumnEditTask, "gridColumnEditTask");
            // 
            // repositoryItemButtonEditTask
            // 
            resources.ApplyResources(this.repositoryItemButtonEditTask, "repositoryItemButtonEditTask");
            this.repositoryItemButtonEditTask.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditTask.Buttons"))), resources.GetString("repositoryItemButtonEditTask.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditTask.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditTask.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditTask.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditTask.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEditTask.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonEditTask.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("repositoryItemButtonEditTask.Buttons8"), resources.GetObject("repositoryItemButtonEditTask.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonEditTask.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonEditTask.Buttons11"))))});
            this.repositoryItemButtonEditTask.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.repositoryItemButtonEditTask.LookAndFeel.UseDefaultLookAndFeel = false;
            this.repositoryItemButtonEditTask.Name = "repositoryItemButtonEditTask";
            this.repositoryItemButtonEditTask.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repositoryItemButtonEditTask.Click += new System.EventHandler(this.repositoryItemButtonEditTask_Click);
            // 
            // gridColumnSendTask
            // 
            this.gridColumnSendTask.ColumnEdit = this.repositoryItemButtonSendTask;
            this.gridColumnSendTask.MinWidth = 53;
            this.gridColumnSendTask.Name = "gridColumnSendTask";
            this.gridColumnSendTask.OptionsColumn.AllowShowHide = false;
            this.gridColumnSendTask.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.gridColumnSendTask, "gridColumnSendTask");
            // 
            // repositoryItemButtonSendTask
            // 
            resources.ApplyResources(this.repositoryItemButtonSendTask, "repositoryItemButtonSendTask");
            this.repositoryItemButtonSendTask.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonSendTask.Buttons"))), resources.GetString("repositoryItemButtonSendTask.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonSendTask.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonSendTask.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonSendTask.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonSendTask.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonSendTask.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonSendTask.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("repositoryItemButtonSendTask.Buttons8"), resources.GetObject("repositoryItemButtonSendTask.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonSendTask.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonSendTask.Buttons11"))))});
            this.repositoryItemButtonSendTask.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.repositoryItemButtonSendTask.LookAndFeel.UseDefaultLookAndFeel = false;
            this.repositoryItemButtonSendTask.Name = "repositoryItemButtonSendTask";
            this.repositoryItemButtonSendTask.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repositoryItemButtonSendTask.Click += new System.EventHandler(this.repositoryItemButtonSendTask_Click);
            // 
            // gridColumnFinishTask
            // 
            this.gridColumnFinishTask.ColumnEdit = this.repositoryItemButtonFinishTask;
            this.gridColumnFinishTask.MinWidth = 120;
            this.gridColumnFinishTask.Name = "gridColumnFinishTask";
            this.gridColumnFinishTask.OptionsColumn.AllowShowHide = false;
            this.gridColumnFinishTask.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.gridColumnFinishTask, "gridColumnFinishTask");
            // 
            // repositoryItemButtonFinishTask
            // 
            resources.ApplyResources(this.repositoryItemButtonFinishTask, "repositoryItemButtonFinishTask");
            this.repositoryItemButtonFinishTask.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonFinishTask.Buttons"))), resources.GetString("repositoryItemButtonFinishTask.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonFinishTask.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonFinishTask.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonFinishTask.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonFinishTask.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonFinishTask.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonFinishTask.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("repositoryItemButtonFinishTask.Buttons8"), resources.GetObject("repositoryItemButtonFinishTask.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonFinishTask.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonFinishTask.Buttons11"))))});
            this.repositoryItemButtonFinishTask.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.repositoryItemButtonFinishTask.LookAndFeel.UseDefaultLookAndFeel = false;
            this.repositoryItemButtonFinishTask.Name = "repositoryItemButtonFinishTask";
            this.repositoryItemButtonFinishTask.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repositoryItemButtonFinishTask.Click += new System.EventHandler(this.repositoryItemButtonFinishTask_Click);
            // 
            // gridColumnPrintTask
            // 
            this.gridColumnPrintTask.ColumnEdit = this.repositoryItemButtonPrintTask;
            this.gridColumnPrintTask.MinWidth = 53;
            this.gridColumnPrintTask.Name = "gridColumnPrintTask";
            this.gridColumnPrintTask.OptionsColumn.AllowShowHide = false;
            this.gridColumnPrintTask.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.gridColumnPrintTask, "gridColumnPrintTask");
            // 
            // repositoryItemButtonPrintTask
            // 
            resources.ApplyResources(this.repositoryItemButtonPrintTask, "repositoryItemButtonPrintTask");
            this.repositoryItemButtonPrintTask.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonPrintTask.Buttons"))), resources.GetString("repositoryItemButtonPrintTask.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonPrintTask.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonPrintTask.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonPrintTask.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonPrintTask.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonPrintTask.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemButtonPrintTask.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, resources.GetString("repositoryItemButtonPrintTask.Buttons8"), resources.GetObject("repositoryItemButtonPrintTask.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemButtonPrintTask.Buttons10"))), ((bool)(resources.GetObject("repositoryItemButtonPrintTask.Buttons11"))))});
            this.repositoryItemButtonPrintTask.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.repositoryItemButtonPrintTask.LookAndFeel.UseDefaultLookAndFeel = false;
            this.repositoryItemButtonPrintTask.Name = "repositoryItemButtonPrintTask";
            this.repositoryItemButtonPrintTask.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repositoryItemButtonPrintTask.Click += new System.EventHandler(this.repositoryItemButtonPrintTask_Click);
            // 
            // gridColumnSomeThingToDo
            // 
            resources.ApplyResources(this.gridColumnSomeThingToDo, "gridColumnSomeThingToDo");
            this.gridColumnSomeThingToDo.FieldName = "SomethingToDo";
            this.gridColumnSomeThingToDo.Name = "gridColumnSomeThingToDo";
            this.gridColumnSomeThingToDo.OptionsColumn.AllowEdit = false;
            this.gridColumnSomeThingToDo.OptionsColumn.AllowFocus = false;
            this.gridColumnSomeThingToDo.OptionsColumn.AllowShowHide = false;
            this.gridColumnSomeThingToDo.OptionsColumn.ReadOnly = true;
            // 
            // gridColumnDate
            // 
            resources.ApplyResources(this.gridColumnDate, "gridColumnDate");
            this.gridColumnDate.DisplayFormat.FormatString = "g";
            this.gridColumnDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumnDate.FieldName = "Date";
            this.gridColumnDate.Name = "gridColumnDate";
            this.gridColumnDate.OptionsColumn.AllowEdit = false;
            this.gridColumnDate.OptionsColumn.AllowFocus = false;
            this.gridColumnDate.OptionsColumn.ReadOnly = true;
            // 
            // LanletixRecipeModul
            // 
            this.AcceptButton = this.simpleButtonLoadSpecificTask;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControlTasks);
            this.Controls.Add(this.labelControlTaskSearchField);
            this.Controls.Add(this.textEditSpecificTask);
            this.Controls.Add(this.simpleButtonLoadSpecificTask);
            this.Controls.Add(this.simpleButtonRetrieveTasks);
            this.Name = "LanletixRecipeModul";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LanletixRecipeModul_FormClosed);
            this.Enter += new System.EventHandler(this.LanletixRecipeModul_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.textEditSpecificTask.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditTask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonSendTask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonFinishTask)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonPrintTask)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.SimpleButton simpleButtonRetrieveTasks;
        private DevExpress.XtraEditors.SimpleButton simpleButtonLoadSpecificTask;
        private DevExpress.XtraEditors.TextEdit textEditSpecificTask;
        private DevExpress.XtraEditors.LabelControl labelControlTaskSearchField;
        private DevExpress.XtraGrid.GridControl gridControlTasks;
        private GridView gridViewTasks;
        private GridColumn gridColumnAuftragsNr;
        private GridColumn gridColumnRecipeNr;
        private GridColumn gridColumnEditTask;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditTask;
        private GridColumn gridColumnSendTask;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonSendTask;
        private GridColumn gridColumnPrintTask;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonPrintTask;
        private GridColumn gridColumnFinishTask;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonFinishTask;
        private GridColumn gridColumnDeltaE;
        private GridColumn gridColumnStatus;
        private GridColumn gridColumnFolientyp;
        private GridColumn gridColumnBetriebsmittel;
        private GridColumn gridColumnDruckDessin;
        private GridColumn gridColumnVeredelung;
        private GridColumn gridColumnFolienfarbe;
        private GridColumn gridColumnPraegung;
        private GridColumn gridColumnCorrectionStep;
        private GridColumn gridColumnSomeThingToDo;
        private GridColumn gridColumnDate;
    }
}
