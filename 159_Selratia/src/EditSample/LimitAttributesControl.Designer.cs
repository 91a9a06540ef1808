namespace Selratia.EditSample
{
    partial class LimitAttributesControl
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraEditors.LabelControl label3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LimitAttributesControl));
            DevExpress.XtraEditors.LabelControl label2;
            DevExpress.XtraEditors.LabelControl label4;
            DevExpress.XtraEditors.LabelControl labelControl1;
            DevExpress.XtraEditors.LabelControl labelControl2;
            this.limitNameTextBox = new DevExpress.XtraEditors.TextEdit();
            this.addLimitButton = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxLimits = new DevExpress.XtraEditors.ComboBoxEdit();
            this.removeLimitButton = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditActive = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditDisplay = new DevExpress.XtraEditors.CheckEdit();
            this.correctionModeLookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
            this.panelLimits = new Selratia.Controls.LayoutManager.FlowLayoutPanelControl();
            this.checkEditGlossSubtractionStd = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditSubtractGlossStd = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditSubtractGlossSample = new DevExpress.XtraEditors.SpinEdit();
            this.checkEditGlossSubtractionSample = new DevExpress.XtraEditors.CheckEdit();
            this.groupControlLimits = new DevExpress.XtraEditors.GroupControl();
            this.groupControlSpectrumManipulation = new DevExpress.XtraEditors.GroupControl();
            this.labelControlInstrumentOffset = new DevExpress.XtraEditors.LabelControl();
            this.labelControlInstrumentFactor = new DevExpress.XtraEditors.LabelControl();
            this.spinEditInstrumentOffset = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditInstrumentFactor = new DevExpress.XtraEditors.SpinEdit();
            this.groupControlIlluObs = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditAngles = new DevExpress.XtraEditors.ComboBoxEdit();
            this.illuminantLookUpEdit = new DevExpress.XtraEditors.LookUpEdit();
            this.observerRadioGroup = new DevExpress.XtraEditors.RadioGroup();
            this.labelControlAngle = new DevExpress.XtraEditors.LabelControl();
            this.colibriGroupControlImplicitExplicitInner = new DevExpress.XtraEditors.GroupControl();
            this.spinEditBorderlinePercent = new DevExpress.XtraEditors.SpinEdit();
            this.radioGroupImplicitInnerValues = new DevExpress.XtraEditors.RadioGroup();
            label3 = new DevExpress.XtraEditors.LabelControl();
            label2 = new DevExpress.XtraEditors.LabelControl();
            label4 = new DevExpress.XtraEditors.LabelControl();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.limitNameTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxLimits.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditActive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDisplay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.correctionModeLookUpEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGlossSubtractionStd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSubtractGlossStd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSubtractGlossSample.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGlossSubtractionSample.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlLimits)).BeginInit();
            this.groupControlLimits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSpectrumManipulation)).BeginInit();
            this.groupControlSpectrumManipulation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentFactor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlIlluObs)).BeginInit();
            this.groupControlIlluObs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditAngles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.illuminantLookUpEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.observerRadioGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlImplicitExplicitInner)).BeginInit();
            this.colibriGroupControlImplicitExplicitInner.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBorderlinePercent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupImplicitInnerValues.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // limitNameTextBox
            // 
            resources.ApplyResources(this.limitNameTextBox, "limitNameTextBox");
            this.limitNameTextBox.Name = "limitNameTextBox";
            // 
            // addLimitButton
            // 
            resources.ApplyResources(this.addLimitButton, "addLimitButton");
            this.addLimitButton.Name = "addLimitButton";
            this.addLimitButton.Click += new System.EventHandler(this.AddLimitButton_Click);
            // 
            // comboBoxLimits
            // 
            resources.ApplyResources(this.comboBoxLimits, "comboBoxLimits");
            this.comboBoxLimits.Name = "comboBoxLimits";
            this.comboBoxLimits.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxLimits.Properties.Buttons"))))});
            this.comboBoxLimits.Properties.DropDownRows = 12;
            this.comboBoxLimits.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // removeLimitButton
            // 
            resources.ApplyResources(this.removeLimitButton, "removeLimitButton");
            this.removeLimitButton.Name = "removeLimitButton";
            this.removeLimitButton.Click += new System.EventHandler(this.RemoveLimitButton_Click);
            // 
            // checkEditActive
            // 
            resources.ApplyResources(this.checkEditActive, "checkEditActive");
            this.checkEditActive.Name = "checkEditActive";
            this.checkEditActive.Properties.Caption = resources.GetString("checkEditActive.Properties.Caption");
            // 
            // checkEditDisplay
            // 
            resources.ApplyResources(this.checkEditDisplay, "checkEditDisplay");
            this.checkEditDisplay.Name = "checkEditDisplay";
            this.checkEditDisplay.Properties.Caption = resources.GetString("checkEditDisplay.Properties.Caption");
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // correctionModeLookUpEdit
            // 
            resources.ApplyResources(this.correctionModeLookUpEdit, "correctionModeLookUpEdit");
            this.correctionModeLookUpEdit.Name = "correctionModeLookUpEdit";
            this.correctionModeLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("correctionModeLookUpEdit.Properties.Buttons"))))});
            this.correctionModeLookUpEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("correctionModeLookUpEdit.Properties.Columns"), resources.GetString("correctionModeLookUpEdit.Properties.Columns1"), ((int)(resources.GetObject("correctionModeLookUpEdit.Properties.Columns2"))), ((DevExpress.Utils.FormatType)(resources.GetObject("correctionModeLookUpEdit.Properties.Columns3"))), resources.GetString("correctionModeLookUpEdit.Properties.Columns4"), ((bool)(resources.GetObject("correctionModeLookUpEdit.Properties.Columns5"))), ((DevExpress.Utils.HorzAlignment)(resources.GetObject("correctionModeLookUpEdit.Properties.Columns6"))), ((DevExpress.Data.ColumnSortOrder)(resources.GetObject("correctionModeLookUpEdit.Properties.Columns7"))))});
            this.correctionModeLookUpEdit.Properties.DropDownRows = 6;
            this.correctionModeLookUpEdit.Properties.NullText = resources.GetString("correctionModeLookUpEdit.Properties.NullText");
            this.correctionModeLookUpEdit.Properties.PopupWidth = 250;
            this.correctionModeLookUpEdit.Properties.SortColumnIndex = 1;
            // 
            // panelLimits
            // 
            resources.ApplyResources(this.panelLimits, "panelLimits");
            this.panelLimits.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelLimits.Appearance.BackColor")));
            this.panelLimits.Appearance.Options.UseBackColor = true;
            this.panelLimits.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelLimits.HorizontalGap = 0;
            this.panelLimits.LayoutStyle = Selratia.Controls.LayoutManager.LayoutStyle.VerticalLayout;
            this.panelLimits.Name = "panelLimits";
            this.panelLimits.SizeChanged += new System.EventHandler(this.panelLimits_SizeChanged);
            // 
            // checkEditGlossSubtractionStd
            // 
            resources.ApplyResources(this.checkEditGlossSubtractionStd, "checkEditGlossSubtractionStd");
            this.checkEditGlossSubtractionStd.Name = "checkEditGlossSubtractionStd";
            this.checkEditGlossSubtractionStd.Properties.Caption = resources.GetString("checkEditGlossSubtractionStd.Properties.Caption");
            this.checkEditGlossSubtractionStd.CheckedChanged += new System.EventHandler(this.checkEditGlossSubtractionStd_CheckedChanged);
            // 
            // spinEditSubtractGlossStd
            // 
            resources.ApplyResources(this.spinEditSubtractGlossStd, "spinEditSubtractGlossStd");
            this.spinEditSubtractGlossStd.Name = "spinEditSubtractGlossStd";
            this.spinEditSubtractGlossStd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditSubtractGlossStd.Properties.DisplayFormat.FormatString = "f1";
            this.spinEditSubtractGlossStd.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditSubtractGlossStd.Properties.EditFormat.FormatString = "f1";
            this.spinEditSubtractGlossStd.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditSubtractGlossStd.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditSubtractGlossStd.Properties.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
            // 
            // spinEditSubtractGlossSample
            // 
            resources.ApplyResources(this.spinEditSubtractGlossSample, "spinEditSubtractGlossSample");
            this.spinEditSubtractGlossSample.Name = "spinEditSubtractGlossSample";
            this.spinEditSubtractGlossSample.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditSubtractGlossSample.Properties.DisplayFormat.FormatString = "f1";
            this.spinEditSubtractGlossSample.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditSubtractGlossSample.Properties.EditFormat.FormatString = "f1";
            this.spinEditSubtractGlossSample.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditSubtractGlossSample.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditSubtractGlossSample.Properties.MaxValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
            // 
            // checkEditGlossSubtractionSample
            // 
            resources.ApplyResources(this.checkEditGlossSubtractionSample, "checkEditGlossSubtractionSample");
            this.checkEditGlossSubtractionSample.Name = "checkEditGlossSubtractionSample";
            this.checkEditGlossSubtractionSample.Properties.Caption = resources.GetString("checkEditGlossSubtractionSample.Properties.Caption");
            this.checkEditGlossSubtractionSample.CheckedChanged += new System.EventHandler(this.checkEditGlossSubtractionSample_CheckedChanged);
            // 
            // groupControlLimits
            // 
            resources.ApplyResources(this.groupControlLimits, "groupControlLimits");
            this.groupControlLimits.Controls.Add(this.panelLimits);
            this.groupControlLimits.Name = "groupControlLimits";
            // 
            // groupControlSpectrumManipulation
            // 
            this.groupControlSpectrumManipulation.Controls.Add(this.labelControlInstrumentOffset);
            this.groupControlSpectrumManipulation.Controls.Add(this.labelControlInstrumentFactor);
            this.groupControlSpectrumManipulation.Controls.Add(this.spinEditInstrumentOffset);
            this.groupControlSpectrumManipulation.Controls.Add(this.spinEditInstrumentFactor);
            this.groupControlSpectrumManipulation.Controls.Add(this.checkEditGlossSubtractionStd);
            this.groupControlSpectrumManipulation.Controls.Add(this.spinEditSubtractGlossStd);
            this.groupControlSpectrumManipulation.Controls.Add(this.checkEditGlossSubtractionSample);
            this.groupControlSpectrumManipulation.Controls.Add(this.spinEditSubtractGlossSample);
            this.groupControlSpectrumManipulation.Controls.Add(label2);
            this.groupControlSpectrumManipulation.Controls.Add(this.correctionModeLookUpEdit);
            resources.ApplyResources(this.groupControlSpectrumManipulation, "groupControlSpectrumManipulation");
            this.groupControlSpectrumManipulation.Name = "groupControlSpectrumManipulation";
            // 
            // labelControlInstrumentOffset
            // 
            resources.ApplyResources(this.labelControlInstrumentOffset, "labelControlInstrumentOffset");
            this.labelControlInstrumentOffset.Name = "labelControlInstrumentOffset";
            // 
            // labelControlInstrumentFactor
            // 
            resources.ApplyResources(this.labelControlInstrumentFactor, "labelControlInstrumentFactor");
            this.labelControlInstrumentFactor.Name = "labelControlInstrumentFactor";
            // 
            // spinEditInstrumentOffset
            // 
            resources.ApplyResources(this.spinEditInstrumentOffset, "spinEditInstrumentOffset");
            this.spinEditInstrumentOffset.Name = "spinEditInstrumentOffset";
            this.spinEditInstrumentOffset.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.spinEditInstrumentOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditInstrumentOffset.Properties.Buttons"))))});
            this.spinEditInstrumentOffset.Properties.DisplayFormat.FormatString = "n1";
            this.spinEditInstrumentOffset.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentOffset.Properties.EditFormat.FormatString = "n1";
            this.spinEditInstrumentOffset.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentOffset.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinEditInstrumentOffset.Properties.Mask.EditMask = resources.GetString("spinEditInstrumentOffset.Properties.Mask.EditMask");
            // 
            // spinEditInstrumentFactor
            // 
            resources.ApplyResources(this.spinEditInstrumentFactor, "spinEditInstrumentFactor");
            this.spinEditInstrumentFactor.Name = "spinEditInstrumentFactor";
            this.spinEditInstrumentFactor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.spinEditInstrumentFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditInstrumentFactor.Properties.Buttons"))))});
            this.spinEditInstrumentFactor.Properties.DisplayFormat.FormatString = "n3";
            this.spinEditInstrumentFactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentFactor.Properties.EditFormat.FormatString = "n3";
            this.spinEditInstrumentFactor.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditInstrumentFactor.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.spinEditInstrumentFactor.Properties.Mask.EditMask = resources.GetString("spinEditInstrumentFactor.Properties.Mask.EditMask");
            this.spinEditInstrumentFactor.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // groupControlIlluObs
            // 
            this.groupControlIlluObs.Controls.Add(this.comboBoxEditAngles);
            this.groupControlIlluObs.Controls.Add(labelControl1);
            this.groupControlIlluObs.Controls.Add(label4);
            this.groupControlIlluObs.Controls.Add(this.illuminantLookUpEdit);
            this.groupControlIlluObs.Controls.Add(this.observerRadioGroup);
            this.groupControlIlluObs.Controls.Add(this.labelControlAngle);
            resources.ApplyResources(this.groupControlIlluObs, "groupControlIlluObs");
            this.groupControlIlluObs.Name = "groupControlIlluObs";
            // 
            // comboBoxEditAngles
            // 
            resources.ApplyResources(this.comboBoxEditAngles, "comboBoxEditAngles");
            this.comboBoxEditAngles.Name = "comboBoxEditAngles";
            this.comboBoxEditAngles.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditAngles.Properties.Buttons"))))});
            // 
            // illuminantLookUpEdit
            // 
            resources.ApplyResources(this.illuminantLookUpEdit, "illuminantLookUpEdit");
            this.illuminantLookUpEdit.Name = "illuminantLookUpEdit";
            this.illuminantLookUpEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("illuminantLookUpEdit.Properties.Buttons"))))});
            this.illuminantLookUpEdit.Properties.DropDownRows = 14;
            this.illuminantLookUpEdit.Properties.NullText = resources.GetString("illuminantLookUpEdit.Properties.NullText");
            this.illuminantLookUpEdit.Properties.PopupWidth = 92;
            this.illuminantLookUpEdit.Properties.ShowFooter = false;
            this.illuminantLookUpEdit.Properties.ShowHeader = false;
            // 
            // observerRadioGroup
            // 
            resources.ApplyResources(this.observerRadioGroup, "observerRadioGroup");
            this.observerRadioGroup.Name = "observerRadioGroup";
            this.observerRadioGroup.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("observerRadioGroup.Properties.Appearance.BackColor")));
            this.observerRadioGroup.Properties.Appearance.Options.UseBackColor = true;
            this.observerRadioGroup.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.observerRadioGroup.Properties.Columns = 2;
            this.observerRadioGroup.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("observerRadioGroup.Properties.Items"), resources.GetString("observerRadioGroup.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("observerRadioGroup.Properties.Items2"), resources.GetString("observerRadioGroup.Properties.Items3"))});
            // 
            // labelControlAngle
            // 
            resources.ApplyResources(this.labelControlAngle, "labelControlAngle");
            this.labelControlAngle.Name = "labelControlAngle";
            // 
            // colibriGroupControlImplicitExplicitInner
            // 
            resources.ApplyResources(this.colibriGroupControlImplicitExplicitInner, "colibriGroupControlImplicitExplicitInner");
            this.colibriGroupControlImplicitExplicitInner.Controls.Add(labelControl2);
            this.colibriGroupControlImplicitExplicitInner.Controls.Add(this.spinEditBorderlinePercent);
            this.colibriGroupControlImplicitExplicitInner.Controls.Add(this.radioGroupImplicitInnerValues);
            this.colibriGroupControlImplicitExplicitInner.Name = "colibriGroupControlImplicitExplicitInner";
            // 
            // spinEditBorderlinePercent
            // 
            resources.ApplyResources(this.spinEditBorderlinePercent, "spinEditBorderlinePercent");
            this.spinEditBorderlinePercent.Name = "spinEditBorderlinePercent";
            this.spinEditBorderlinePercent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // radioGroupImplicitInnerValues
            // 
            resources.ApplyResources(this.radioGroupImplicitInnerValues, "radioGroupImplicitInnerValues");
            this.radioGroupImplicitInnerValues.Name = "radioGroupImplicitInnerValues";
            this.radioGroupImplicitInnerValues.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("radioGroupImplicitInnerValues.Properties.Appearance.BackColor")));
            this.radioGroupImplicitInnerValues.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupImplicitInnerValues.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupImplicitInnerValues.Properties.Columns = 1;
            this.radioGroupImplicitInnerValues.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupImplicitInnerValues.Properties.Items"), resources.GetString("radioGroupImplicitInnerValues.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupImplicitInnerValues.Properties.Items2"), resources.GetString("radioGroupImplicitInnerValues.Properties.Items3"))});
            this.radioGroupImplicitInnerValues.SelectedIndexChanged += new System.EventHandler(this.radioGroupImplicitInnerValues_SelectedIndexChanged);
            // 
            // LimitAttributesControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkEditActive);
            this.Controls.Add(this.checkEditDisplay);
            this.Controls.Add(this.groupControlIlluObs);
            this.Controls.Add(this.colibriGroupControlImplicitExplicitInner);
            this.Controls.Add(this.groupControlSpectrumManipulation);
            this.Controls.Add(this.removeLimitButton);
            this.Controls.Add(this.addLimitButton);
            this.Controls.Add(this.comboBoxLimits);
            this.Controls.Add(this.groupControlLimits);
            this.Controls.Add(label3);
            this.Controls.Add(this.limitNameTextBox);
            this.Name = "LimitAttributesControl";
            ((System.ComponentModel.ISupportInitialize)(this.limitNameTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxLimits.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditActive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDisplay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.correctionModeLookUpEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGlossSubtractionStd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSubtractGlossStd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSubtractGlossSample.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGlossSubtractionSample.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlLimits)).EndInit();
            this.groupControlLimits.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSpectrumManipulation)).EndInit();
            this.groupControlSpectrumManipulation.ResumeLayout(false);
            this.groupControlSpectrumManipulation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditInstrumentFactor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlIlluObs)).EndInit();
            this.groupControlIlluObs.ResumeLayout(false);
            this.groupControlIlluObs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditAngles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.illuminantLookUpEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.observerRadioGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlImplicitExplicitInner)).EndInit();
            this.colibriGroupControlImplicitExplicitInner.ResumeLayout(false);
            this.colibriGroupControlImplicitExplicitInner.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBorderlinePercent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupImplicitInnerValues.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Selratia.Controls.LayoutManager.FlowLayoutPanelControl panelLimits;
        private DevExpress.XtraEditors.LookUpEdit correctionModeLookUpEdit;
        internal DevExpress.XtraEditors.TextEdit limitNameTextBox;
        private DevExpress.XtraEditors.SimpleButton addLimitButton;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxLimits;
        private DevExpress.XtraEditors.CheckEdit checkEditGlossSubtractionStd;
        private DevExpress.XtraEditors.SpinEdit spinEditSubtractGlossStd;
        private DevExpress.XtraEditors.SpinEdit spinEditSubtractGlossSample;
        private DevExpress.XtraEditors.CheckEdit checkEditGlossSubtractionSample;
        private DevExpress.XtraEditors.GroupControl groupControlLimits;
        private DevExpress.XtraEditors.GroupControl groupControlSpectrumManipulation;
        private DevExpress.XtraEditors.SimpleButton removeLimitButton;
        private DevExpress.XtraEditors.GroupControl groupControlIlluObs;
        internal DevExpress.XtraEditors.LookUpEdit illuminantLookUpEdit;
        internal DevExpress.XtraEditors.RadioGroup observerRadioGroup;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlImplicitExplicitInner;
        internal DevExpress.XtraEditors.RadioGroup radioGroupImplicitInnerValues;
        private DevExpress.XtraEditors.SpinEdit spinEditBorderlinePercent;
        private DevExpress.XtraEditors.LabelControl labelControlAngle;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditAngles;
        private DevExpress.XtraEditors.CheckEdit checkEditActive;
        private DevExpress.XtraEditors.CheckEdit checkEditDisplay;
        private DevExpress.XtraEditors.SpinEdit spinEditInstrumentOffset;
        private DevExpress.XtraEditors.SpinEdit spinEditInstrumentFactor;
        private DevExpress.XtraEditors.LabelControl labelControlInstrumentFactor;
        private DevExpress.XtraEditors.LabelControl labelControlInstrumentOffset;
    }
}
