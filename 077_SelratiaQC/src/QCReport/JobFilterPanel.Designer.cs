namespace Selratia.QC.QCReport
{
    partial class JobFilterPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobFilterPanel));
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditStatus = new DevExpress.XtraEditors.CheckEdit();
            this.textEditJobName = new DevExpress.XtraEditors.TextEdit();
            this.textEditJobId = new DevExpress.XtraEditors.TextEdit();
            this.textEditPartner = new DevExpress.XtraEditors.TextEdit();
            this.comboBoxEditStatus = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEditModificationDate = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditCreationDate = new DevExpress.XtraEditors.CheckEdit();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.dateEditModificationFrom = new DevExpress.XtraEditors.DateEdit();
            this.dateEditModificationTo = new DevExpress.XtraEditors.DateEdit();
            this.dateEditCreationFrom = new DevExpress.XtraEditors.DateEdit();
            this.dateEditCreationTo = new DevExpress.XtraEditors.DateEdit();
            this.comboBoxEditSlot = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEditSlot = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlMaxResults = new DevExpress.XtraEditors.LabelControl();
            this.spinEditMaxResults = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditJobName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditJobId.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPartner.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditStatus.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditModificationDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCreationDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModificationFrom.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModificationFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModificationTo.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModificationTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditCreationFrom.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditCreationFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditCreationTo.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditCreationTo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSlot.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSlot.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMaxResults.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkEditStatus
            // 
            resources.ApplyResources(this.checkEditStatus, "checkEditStatus");
            this.checkEditStatus.Name = "checkEditStatus";
            this.checkEditStatus.Properties.Caption = resources.GetString("checkEditStatus.Properties.Caption");
            this.checkEditStatus.CheckedChanged += new System.EventHandler(this.checkEditStatus_CheckedChanged);
            // 
            // textEditJobName
            // 
            resources.ApplyResources(this.textEditJobName, "textEditJobName");
            this.textEditJobName.Name = "textEditJobName";
            // 
            // textEditJobId
            // 
            resources.ApplyResources(this.textEditJobId, "textEditJobId");
            this.textEditJobId.Name = "textEditJobId";
            // 
            // textEditPartner
            // 
            resources.ApplyResources(this.textEditPartner, "textEditPartner");
            this.textEditPartner.Name = "textEditPartner";
            // 
            // comboBoxEditStatus
            // 
            resources.ApplyResources(this.comboBoxEditStatus, "comboBoxEditStatus");
            this.comboBoxEditStatus.Name = "comboBoxEditStatus";
            this.comboBoxEditStatus.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditStatus.Properties.Buttons"))))});
            this.comboBoxEditStatus.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // checkEditModificationDate
            // 
            resources.ApplyResources(this.checkEditModificationDate, "checkEditModificationDate");
            this.checkEditModificationDate.Name = "checkEditModificationDate";
            this.checkEditModificationDate.Properties.Caption = resources.GetString("checkEditModificationDate.Properties.Caption");
            this.checkEditModificationDate.CheckedChanged += new System.EventHandler(this.checkEditModificationDate_CheckedChanged);
            // 
            // checkEditCreationDate
            // 
            resources.ApplyResources(this.checkEditCreationDate, "checkEditCreationDate");
            this.checkEditCreationDate.Name = "checkEditCreationDate";
            this.checkEditCreationDate.Properties.Caption = resources.GetString("checkEditCreationDate.Properties.Caption");
            this.checkEditCreationDate.CheckedChanged += new System.EventHandler(this.checkEditCreationDate_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // dateEditModificationFrom
            // 
            resources.ApplyResources(this.dateEditModificationFrom, "dateEditModificationFrom");
            this.dateEditModificationFrom.Name = "dateEditModificationFrom";
            this.dateEditModificationFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditModificationFrom.Properties.Buttons"))))});
            this.dateEditModificationFrom.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditModificationFrom.Properties.CalendarTimeProperties.Buttons"))))});
            // 
            // dateEditModificationTo
            // 
            resources.ApplyResources(this.dateEditModificationTo, "dateEditModificationTo");
            this.dateEditModificationTo.Name = "dateEditModificationTo";
            this.dateEditModificationTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditModificationTo.Properties.Buttons"))))});
            this.dateEditModificationTo.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditModificationTo.Properties.CalendarTimeProperties.Buttons"))))});
            // 
            // dateEditCreationFrom
            // 
            resources.ApplyResources(this.dateEditCreationFrom, "dateEditCreationFrom");
            this.dateEditCreationFrom.Name = "dateEditCreationFrom";
            this.dateEditCreationFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditCreationFrom.Properties.Buttons"))))});
            this.dateEditCreationFrom.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditCreationFrom.Properties.CalendarTimeProperties.Buttons"))))});
            // 
            // dateEditCreationTo
            // 
            resources.ApplyResources(this.dateEditCreationTo, "dateEditCreationTo");
            this.dateEditCreationTo.Name = "dateEditCreationTo";
            this.dateEditCreationTo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditCreationTo.Properties.Buttons"))))});
            this.dateEditCreationTo.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditCreationTo.Properties.CalendarTimeProperties.Buttons"))))});
            // 
            // comboBoxEditSlot
            // 
            resources.ApplyResources(this.comboBoxEditSlot, "comboBoxEditSlot");
            this.comboBoxEditSlot.Name = "comboBoxEditSlot";
            this.comboBoxEditSlot.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditSlot.Properties.Buttons"))))});
            this.comboBoxEditSlot.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // checkEditSlot
            // 
            resources.ApplyResources(this.checkEditSlot, "checkEditSlot");
            this.checkEditSlot.Name = "checkEditSlot";
            this.checkEditSlot.Properties.Caption = resources.GetString("checkEditSlot.Properties.Caption");
            this.checkEditSlot.CheckedChanged += new System.EventHandler(this.checkEditSlot_CheckedChanged);
            // 
            // labelControlMaxResults
            // 
            resources.ApplyResources(this.labelControlMaxResults, "labelControlMaxResults");
            this.labelControlMaxResults.Name = "labelControlMaxResults";
            // 
            // spinEditMaxResults
            // 
            resources.ApplyResources(this.spinEditMaxResults, "spinEditMaxResults");
            this.spinEditMaxResults.Name = "spinEditMaxResults";
            this.spinEditMaxResults.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.spinEditMaxResults.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit1.Properties.Buttons"))))});
            this.spinEditMaxResults.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditMaxResults.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditMaxResults.Properties.IsFloatValue = false;
            this.spinEditMaxResults.Properties.Mask.EditMask = resources.GetString("spinEdit1.Properties.Mask.EditMask");
            this.spinEditMaxResults.Properties.MaxValue = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.spinEditMaxResults.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.spinEditMaxResults_CustomDisplayText);
            // 
            // JobFilterPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.spinEditMaxResults);
            this.Controls.Add(this.labelControlMaxResults);
            this.Controls.Add(this.checkEditSlot);
            this.Controls.Add(this.comboBoxEditSlot);
            this.Controls.Add(this.dateEditCreationTo);
            this.Controls.Add(this.dateEditCreationFrom);
            this.Controls.Add(this.dateEditModificationTo);
            this.Controls.Add(this.dateEditModificationFrom);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.checkEditCreationDate);
            this.Controls.Add(this.checkEditModificationDate);
            this.Controls.Add(this.comboBoxEditStatus);
            this.Controls.Add(this.textEditPartner);
            this.Controls.Add(this.textEditJobId);
            this.Controls.Add(this.textEditJobName);
            this.Controls.Add(this.checkEditStatus);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "JobFilterPanel";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditJobName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditJobId.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPartner.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditStatus.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditModificationDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditCreationDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModificationFrom.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModificationFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModificationTo.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditModificationTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditCreationFrom.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditCreationFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditCreationTo.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditCreationTo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSlot.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSlot.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMaxResults.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.CheckEdit checkEditStatus;
        private DevExpress.XtraEditors.TextEdit textEditJobName;
        private DevExpress.XtraEditors.TextEdit textEditJobId;
        private DevExpress.XtraEditors.TextEdit textEditPartner;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditStatus;
        private DevExpress.XtraEditors.CheckEdit checkEditModificationDate;
        private DevExpress.XtraEditors.CheckEdit checkEditCreationDate;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.LabelControl label7;
        private DevExpress.XtraEditors.DateEdit dateEditModificationFrom;
        private DevExpress.XtraEditors.DateEdit dateEditModificationTo;
        private DevExpress.XtraEditors.DateEdit dateEditCreationFrom;
        private DevExpress.XtraEditors.DateEdit dateEditCreationTo;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditSlot;
        private DevExpress.XtraEditors.CheckEdit checkEditSlot;
        private DevExpress.XtraEditors.LabelControl labelControlMaxResults;
        private DevExpress.XtraEditors.SpinEdit spinEditMaxResults;
    }
}
