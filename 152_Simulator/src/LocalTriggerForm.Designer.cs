namespace Simulator
{
    partial class LocalTriggerForm
    {
        private System.ComponentModel.IContainer? components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private DevExpress.XtraEditors.SimpleButton simpleButtonMeasure;
        private DevExpress.XtraEditors.GroupControl groupControlSpectrum;
        private DevExpress.XtraEditors.CheckEdit checkEditPureRandom;
        private DevExpress.XtraEditors.SimpleButton simpleButtonLoadSelection;
        private DevExpress.XtraEditors.CheckEdit checkEditFromSelection;
        private DevExpress.XtraEditors.CheckEdit checkEditHistory;
        private DevExpress.XtraEditors.CheckEdit checkEditLastSpectrum;
        private Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit spinEditLOffset;
        private Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit spinEditBOffset;
        private Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit spinEditCOffset;
        private Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit spinEditAOffset;
        private Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit spinEditHOffset;
        private DevExpress.XtraEditors.GridLookUpEdit gridLookUpEditFrom;
        private DevExpress.XtraGrid.Views.Grid.GridView gridLookUpEditViewFrom;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnFromName;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnFromColor;

        private DevExpress.XtraEditors.GridLookUpEdit gridLookUpEditHistory;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnHistoryColor;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnHistoryName;

        private DevExpress.XtraEditors.SimpleButton simpleButtonPaste;
        private DevExpress.XtraEditors.CheckEdit checkEditPasted;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnFromFolder;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnHistoryFolder;
        private DevExpress.XtraEditors.CheckEdit checkEditUseOffsetsInitial;
        private DevExpress.XtraEditors.CheckEdit checkEditUseOffsetsMultiAngle;
        private DevExpress.XtraEditors.CheckEdit checkEditMelveNex;
        private Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit spectroSnapSpinEditScanningMode;
        private Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit spectroSnapSpinEditRandomness;
        private DevExpress.XtraEditors.LabelControl labelControlStdNoPatches;
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalTriggerForm));
            this.checkEditUseOffsetsMultiAngle = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUseOffsetsInitial = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditHOffset = new Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit();
            this.spinEditBOffset = new Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit();
            this.spinEditCOffset = new Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit();
            this.spinEditAOffset = new Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit();
            this.spinEditLOffset = new Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit();
            this.labelControlStdNoPatches = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonMeasure = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlSpectrum = new DevExpress.XtraEditors.GroupControl();
            this.spectroSnapSpinEditRandomness = new Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit();
            this.simpleButtonPaste = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditPasted = new DevExpress.XtraEditors.CheckEdit();
            this.gridLookUpEditHistory = new DevExpress.XtraEditors.GridLookUpEdit();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnHistoryColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnHistoryName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnHistoryFolder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.checkEditMelveNex = new DevExpress.XtraEditors.CheckEdit();
            this.gridLookUpEditFrom = new DevExpress.XtraEditors.GridLookUpEdit();
            this.gridLookUpEditViewFrom = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnFromColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFromName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnFromFolder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.checkEditLastSpectrum = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButtonLoadSelection = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditFromSelection = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHistory = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditPureRandom = new DevExpress.XtraEditors.CheckEdit();
            this.spectroSnapSpinEditScanningMode = new Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit();
            DevExpress.XtraEditors.LabelControl labelControlHOffset = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControlAOffset = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControlBOffset = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControlCOffset = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControlLOffset = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.GroupControl groupControlOffsets = new DevExpress.XtraEditors.GroupControl();
            DevExpress.XtraEditors.LabelControl labelControlRandomness = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControlNoSpectraOut = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControlStdNoPatchesText = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(groupControlOffsets)).BeginInit();
            groupControlOffsets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseOffsetsMultiAngle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseOffsetsInitial.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditAOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditLOffset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSpectrum)).BeginInit();
            this.groupControlSpectrum.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spectroSnapSpinEditRandomness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPasted.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUpEditHistory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMelveNex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUpEditFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUpEditViewFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLastSpectrum.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFromSelection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHistory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPureRandom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectroSnapSpinEditScanningMode.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControlHOffset
            // 
            resources.ApplyResources(labelControlHOffset, "labelControl2");
            labelControlHOffset.Name = "labelControl2";
            // 
            // labelControlAOffset
            // 
            resources.ApplyResources(labelControlAOffset, "labelControl3");
            labelControlAOffset.Name = "labelControl3";
            // 
            // labelControlBOffset
            // 
            resources.ApplyResources(labelControlBOffset, "labelControl5");
            labelControlBOffset.Name = "labelControl5";
            // 
            // labelControlCOffset
            // 
            resources.ApplyResources(labelControlCOffset, "labelControl7");
            labelControlCOffset.Name = "labelControl7";
            // 
            // labelControlLOffset
            // 
            resources.ApplyResources(labelControlLOffset, "labelControl1");
            labelControlLOffset.Name = "labelControl1";
            // 
            // groupControlOffsets
            // 
            resources.ApplyResources(groupControlOffsets, "groupControlOffsets");
            groupControlOffsets.Controls.Add(this.checkEditUseOffsetsMultiAngle);
            groupControlOffsets.Controls.Add(this.checkEditUseOffsetsInitial);
            groupControlOffsets.Controls.Add(labelControlLOffset);
            groupControlOffsets.Controls.Add(this.spinEditHOffset);
            groupControlOffsets.Controls.Add(labelControlCOffset);
            groupControlOffsets.Controls.Add(labelControlBOffset);
            groupControlOffsets.Controls.Add(this.spinEditBOffset);
            groupControlOffsets.Controls.Add(this.spinEditCOffset);
            groupControlOffsets.Controls.Add(labelControlAOffset);
            groupControlOffsets.Controls.Add(this.spinEditAOffset);
            groupControlOffsets.Controls.Add(labelControlHOffset);
            groupControlOffsets.Controls.Add(this.spinEditLOffset);
            groupControlOffsets.Name = "groupControlOffsets";
            // 
            // checkEditUseOffsetsMultiAngle
            // 
            resources.ApplyResources(this.checkEditUseOffsetsMultiAngle, "checkEditUseOffsetsMultiAngle");
            this.checkEditUseOffsetsMultiAngle.Name = "checkEditUseOffsetsMultiAngle";
            this.checkEditUseOffsetsMultiAngle.Properties.Caption = resources.GetString("checkEditUseOffsetsMultiAngle.Properties.Caption");
            this.checkEditUseOffsetsMultiAngle.CheckedChanged += new System.EventHandler(this.checkEditOffsets_CheckedChanged);
            // 
            // checkEditUseOffsetsInitial
            // 
            resources.ApplyResources(this.checkEditUseOffsetsInitial, "checkEditUseOffsetsInitial");
            this.checkEditUseOffsetsInitial.Name = "checkEditUseOffsetsInitial";
            this.checkEditUseOffsetsInitial.Properties.Caption = resources.GetString("checkEditUseOffsetsInitial.Properties.Caption");
            this.checkEditUseOffsetsInitial.CheckedChanged += new System.EventHandler(this.checkEditOffsets_CheckedChanged);
            // 
            // spinEditHOffset
            // 
            this.spinEditHOffset.DoubleValue = 0D;
            resources.ApplyResources(this.spinEditHOffset, "spinEditHOffset");
            this.spinEditHOffset.MaxValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditHOffset.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditHOffset.Name = "spinEditHOffset";
            this.spinEditHOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditHOffset.Properties.Mask.EditMask = resources.GetString("spinEditHOffset.Properties.Mask.EditMask");
            this.spinEditHOffset.Properties.MaxValue = new decimal(new int[] { 359, 0, 0, 0 });
            this.spinEditHOffset.Properties.MinValue = new decimal(new int[] { 359, 0, 0, -2147483648 });
            // 
            // spinEditBOffset
            // 
            this.spinEditBOffset.DoubleValue = 0D;
            resources.ApplyResources(this.spinEditBOffset, "spinEditBOffset");
            this.spinEditBOffset.MaxValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditBOffset.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditBOffset.Name = "spinEditBOffset";
            this.spinEditBOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditBOffset.Properties.Mask.EditMask = resources.GetString("spinEditBOffset.Properties.Mask.EditMask");
            this.spinEditBOffset.Properties.MaxValue = new decimal(new int[] { 99, 0, 0, 0 });
            this.spinEditBOffset.Properties.MinValue = new decimal(new int[] { 99, 0, 0, -2147483648 });
            // 
            // spinEditCOffset
            // 
            this.spinEditCOffset.DoubleValue = 0D;
            resources.ApplyResources(this.spinEditCOffset, "spinEditCOffset");
            this.spinEditCOffset.MaxValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditCOffset.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditCOffset.Name = "spinEditCOffset";
            this.spinEditCOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditCOffset.Properties.Mask.EditMask = resources.GetString("spinEditCOffset.Properties.Mask.EditMask");
            this.spinEditCOffset.Properties.MaxValue = new decimal(new int[] { 99, 0, 0, 0 });
            this.spinEditCOffset.Properties.MinValue = new decimal(new int[] { 99, 0, 0, -2147483648 });
            // 
            // spinEditAOffset
            // 
            this.spinEditAOffset.DoubleValue = 0D;
            resources.ApplyResources(this.spinEditAOffset, "spinEditAOffset");
            this.spinEditAOffset.MaxValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditAOffset.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditAOffset.Name = "spinEditAOffset";
            this.spinEditAOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditAOffset.Properties.Mask.EditMask = resources.GetString("spinEditAOffset.Properties.Mask.EditMask");
            this.spinEditAOffset.Properties.MaxValue = new decimal(new int[] { 99, 0, 0, 0 });
            this.spinEditAOffset.Properties.MinValue = new decimal(new int[] { 99, 0, 0, -2147483648 });
            // 
            // spinEditLOffset
            // 
            this.spinEditLOffset.DoubleValue = 0D;
            resources.ApplyResources(this.spinEditLOffset, "spinEditLOffset");
            this.spinEditLOffset.MaxValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditLOffset.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditLOffset.Name = "spinEditLOffset";
            this.spinEditLOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditLOffset.Properties.Mask.EditMask = resources.GetString("spinEditLOffset.Properties.Mask.EditMask");
            this.spinEditLOffset.Properties.MaxValue = new decimal(new int[] { 99, 0, 0, 0 });
            this.spinEditLOffset.Properties.MinValue = new decimal(new int[] { 99, 0, 0, -2147483648 });
            // 
            // labelControlRandomness
            // 
            resources.ApplyResources(labelControlRandomness, "labelControl4");
            labelControlRandomness.Name = "labelControl4";
            // 
            // labelControlNoSpectraOut
            // 
            resources.ApplyResources(labelControlNoSpectraOut, "labelControl6");
            labelControlNoSpectraOut.Name = "labelControl6";
            // 
            // labelControlStdNoPatchesText
            // 
            resources.ApplyResources(labelControlStdNoPatchesText, "labelControl8");
            labelControlStdNoPatchesText.Name = "labelControl8";
            // 
            // labelControlStdNoPatches
            // 
            resources.ApplyResources(this.labelControlStdNoPatches, "labelControlStdNoPatches");
            this.labelControlStdNoPatches.Name = "labelControlStdNoPatches";
            // 
            // simpleButtonMeasure
            // 
            resources.ApplyResources(this.simpleButtonMeasure, "simpleButtonMeasure");
            this.simpleButtonMeasure.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButtonMeasure.Appearance.Font")));
            this.simpleButtonMeasure.Appearance.Options.UseFont = true;
            this.simpleButtonMeasure.Name = "simpleButtonMeasure";
            this.simpleButtonMeasure.Click += new System.EventHandler(this.simpleButtonMeasure_Click);
            // 
            // groupControlSpectrum
            // 
            resources.ApplyResources(this.groupControlSpectrum, "groupControlSpectrum");
            this.groupControlSpectrum.Controls.Add(labelControlStdNoPatchesText);
            this.groupControlSpectrum.Controls.Add(this.spectroSnapSpinEditRandomness);
            this.groupControlSpectrum.Controls.Add(this.simpleButtonPaste);
            this.groupControlSpectrum.Controls.Add(this.checkEditPasted);
            this.groupControlSpectrum.Controls.Add(this.gridLookUpEditHistory);
            this.groupControlSpectrum.Controls.Add(this.checkEditMelveNex);
            this.groupControlSpectrum.Controls.Add(this.gridLookUpEditFrom);
            this.groupControlSpectrum.Controls.Add(this.checkEditLastSpectrum);
            this.groupControlSpectrum.Controls.Add(this.simpleButtonLoadSelection);
            this.groupControlSpectrum.Controls.Add(this.checkEditFromSelection);
            this.groupControlSpectrum.Controls.Add(this.checkEditHistory);
            this.groupControlSpectrum.Controls.Add(this.checkEditPureRandom);
            this.groupControlSpectrum.Name = "groupControlSpectrum";
            // 
            // spectroSnapSpinEditRandomness
            // 
            resources.ApplyResources(this.spectroSnapSpinEditRandomness, "spectroSnapSpinEditRandomness");
            this.spectroSnapSpinEditRandomness.DoubleValue = 1;
            this.spectroSnapSpinEditRandomness.IntValue = 1;
            this.spectroSnapSpinEditRandomness.MaxValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spectroSnapSpinEditRandomness.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spectroSnapSpinEditRandomness.Name = "spectroSnapSpinEditRandomness";
            this.spectroSnapSpinEditRandomness.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spectroSnapSpinEditRandomness.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spectroSnapSpinEditRandomness.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spectroSnapSpinEditRandomness.Properties.Mask.EditMask = resources.GetString("spectroSnapSpinEditRandomness.Properties.Mask.EditMask");
            this.spectroSnapSpinEditRandomness.Properties.MaxValue = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // simpleButtonPaste
            // 
            resources.ApplyResources(this.simpleButtonPaste, "simpleButtonPaste");
            this.simpleButtonPaste.Name = "simpleButtonPaste";
            this.simpleButtonPaste.Click += new System.EventHandler(this.simpleButtonPaste_Click);
            // 
            // checkEditPasted
            // 
            resources.ApplyResources(this.checkEditPasted, "checkEditPasted");
            this.checkEditPasted.Name = "checkEditPasted";
            this.checkEditPasted.Properties.Caption = resources.GetString("checkEditPasted.Properties.Caption");
            this.checkEditPasted.Properties.RadioGroupIndex = 1;
            this.checkEditPasted.TabStop = false;
            this.checkEditPasted.CheckedChanged += new System.EventHandler(this.checkEditPasted_CheckedChanged);
            // 
            // gridLookUpEditHistory
            // 
            resources.ApplyResources(this.gridLookUpEditHistory, "gridLookUpEditHistory");
            this.gridLookUpEditHistory.Name = "gridLookUpEditHistory";
            this.gridLookUpEditHistory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("gridLookUpEditHistory.Properties.Buttons"))))});
            this.gridLookUpEditHistory.Properties.DisplayMember = "Name";
            this.gridLookUpEditHistory.Properties.NullText = resources.GetString("gridLookUpEditHistory.Properties.NullText");
            this.gridLookUpEditHistory.Properties.PopupView = this.gridView1;
            this.gridLookUpEditHistory.Properties.ValueMember = "Guid";
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnHistoryColor,
            this.gridColumnHistoryName,
            this.gridColumnHistoryFolder});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridLookUpEditView_CustomDrawCell);
            // 
            // gridColumnHistoryColor
            // 
            resources.ApplyResources(this.gridColumnHistoryColor, "gridColumnHistoryColor");
            this.gridColumnHistoryColor.FieldName = "Color";
            this.gridColumnHistoryColor.MinWidth = 40;
            this.gridColumnHistoryColor.Name = "gridColumnHistoryColor";
            // 
            // gridColumnHistoryName
            // 
            resources.ApplyResources(this.gridColumnHistoryName, "gridColumnHistoryName");
            this.gridColumnHistoryName.FieldName = "Name";
            this.gridColumnHistoryName.MinWidth = 80;
            this.gridColumnHistoryName.Name = "gridColumnHistoryName";
            // 
            // gridColumnHistoryFolder
            // 
            resources.ApplyResources(this.gridColumnHistoryFolder, "gridColumnHistoryFolder");
            this.gridColumnHistoryFolder.FieldName = "Folder";
            this.gridColumnHistoryFolder.MinWidth = 50;
            this.gridColumnHistoryFolder.Name = "gridColumnHistoryFolder";
            // 
            // checkEditMelveNex
            // 
            resources.ApplyResources(this.checkEditMelveNex, "checkEditMelveNex");
            this.checkEditMelveNex.Name = "checkEditMelveNex";
            this.checkEditMelveNex.Properties.Caption = resources.GetString("checkEditMelveNex.Properties.Caption");
            // 
            // gridLookUpEditFrom
            // 
            resources.ApplyResources(this.gridLookUpEditFrom, "gridLookUpEditFrom");
            this.gridLookUpEditFrom.Name = "gridLookUpEditFrom";
            this.gridLookUpEditFrom.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("gridLookUpEditFrom.Properties.Buttons"))))});
            this.gridLookUpEditFrom.Properties.DisplayMember = "Name";
            this.gridLookUpEditFrom.Properties.NullText = resources.GetString("gridLookUpEditFrom.Properties.NullText");
            this.gridLookUpEditFrom.Properties.PopupView = this.gridLookUpEditViewFrom;
            this.gridLookUpEditFrom.Properties.ValueMember = "Guid";
            // 
            // gridLookUpEditViewFrom
            // 
            this.gridLookUpEditViewFrom.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnFromColor,
            this.gridColumnFromName,
            this.gridColumnFromFolder});
            this.gridLookUpEditViewFrom.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridLookUpEditViewFrom.Name = "gridLookUpEditViewFrom";
            this.gridLookUpEditViewFrom.OptionsBehavior.Editable = false;
            this.gridLookUpEditViewFrom.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridLookUpEditViewFrom.OptionsView.ShowGroupPanel = false;
            this.gridLookUpEditViewFrom.OptionsView.ShowIndicator = false;
            this.gridLookUpEditViewFrom.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridLookUpEditView_CustomDrawCell);
            // 
            // gridColumnFromColor
            // 
            resources.ApplyResources(this.gridColumnFromColor, "gridColumnFromColor");
            this.gridColumnFromColor.FieldName = "Color";
            this.gridColumnFromColor.MinWidth = 40;
            this.gridColumnFromColor.Name = "gridColumnFromColor";
            // 
            // gridColumnFromName
            // 
            resources.ApplyResources(this.gridColumnFromName, "gridColumnFromName");
            this.gridColumnFromName.FieldName = "Name";
            this.gridColumnFromName.MinWidth = 80;
            this.gridColumnFromName.Name = "gridColumnFromName";
            // 
            // gridColumnFromFolder
            // 
            resources.ApplyResources(this.gridColumnFromFolder, "gridColumnFromFolder");
            this.gridColumnFromFolder.FieldName = "Folder";
            this.gridColumnFromFolder.MinWidth = 50;
            this.gridColumnFromFolder.Name = "gridColumnFromFolder";
            // 
            // checkEditLastSpectrum
            // 
            resources.ApplyResources(this.checkEditLastSpectrum, "checkEditLastSpectrum");
            this.checkEditLastSpectrum.Name = "checkEditLastSpectrum";
            this.checkEditLastSpectrum.Properties.Caption = resources.GetString("checkEditLastSpectrum.Properties.Caption");
            this.checkEditLastSpectrum.Properties.RadioGroupIndex = 1;
            this.checkEditLastSpectrum.TabStop = false;
            this.checkEditLastSpectrum.CheckedChanged += new System.EventHandler(this.checkEditLastSpectrum_CheckedChanged);
            // 
            // simpleButtonLoadSelection
            // 
            resources.ApplyResources(this.simpleButtonLoadSelection, "simpleButtonLoadSelection");
            this.simpleButtonLoadSelection.Name = "simpleButtonLoadSelection";
            this.simpleButtonLoadSelection.Click += new System.EventHandler(this.simpleButtonLoadSelection_Click);
            // 
            // checkEditFromSelection
            // 
            resources.ApplyResources(this.checkEditFromSelection, "checkEditFromSelection");
            this.checkEditFromSelection.Name = "checkEditFromSelection";
            this.checkEditFromSelection.Properties.Caption = resources.GetString("checkEditFromSelection.Properties.Caption");
            this.checkEditFromSelection.Properties.RadioGroupIndex = 1;
            this.checkEditFromSelection.TabStop = false;
            this.checkEditFromSelection.CheckedChanged += new System.EventHandler(this.checkEditFromSelection_CheckedChanged);
            // 
            // checkEditHistory
            // 
            resources.ApplyResources(this.checkEditHistory, "checkEditHistory");
            this.checkEditHistory.Name = "checkEditHistory";
            this.checkEditHistory.Properties.Caption = resources.GetString("checkEditHistory.Properties.Caption");
            this.checkEditHistory.Properties.RadioGroupIndex = 1;
            this.checkEditHistory.TabStop = false;
            this.checkEditHistory.CheckedChanged += new System.EventHandler(this.checkEditHistory_CheckedChanged);
            // 
            // checkEditPureRandom
            // 
            resources.ApplyResources(this.checkEditPureRandom, "checkEditPureRandom");
            this.checkEditPureRandom.Name = "checkEditPureRandom";
            this.checkEditPureRandom.Properties.Caption = resources.GetString("checkEditPureRandom.Properties.Caption");
            this.checkEditPureRandom.Properties.RadioGroupIndex = 1;
            this.checkEditPureRandom.CheckedChanged += new System.EventHandler(this.checkEditPureRandom_CheckedChanged);
            // 
            // spectroSnapSpinEditScanningMode
            // 
            resources.ApplyResources(this.spectroSnapSpinEditScanningMode, "spectroSnapSpinEditScanningMode");
            this.spectroSnapSpinEditScanningMode.DoubleValue = 1D;
            this.spectroSnapSpinEditScanningMode.IntValue = 1;
            this.spectroSnapSpinEditScanningMode.MaxValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spectroSnapSpinEditScanningMode.MinValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spectroSnapSpinEditScanningMode.Name = "spectroSnapSpinEditScanningMode";
            this.spectroSnapSpinEditScanningMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spectroSnapSpinEditScanningMode.Properties.Mask.EditMask = resources.GetString("spectroSnapSpinEditScanningMode.Properties.Mask.EditMask");
            this.spectroSnapSpinEditScanningMode.Properties.MaxValue = new decimal(new int[] { 999, 0, 0, 0 });
            this.spectroSnapSpinEditScanningMode.Properties.MinValue = new decimal(new int[] { 999, 0, 0, -2147483648 });
            // 
            // LocalTriggerForm
            // 
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControlStdNoPatches);
            this.Controls.Add(labelControlNoSpectraOut);
            this.Controls.Add(labelControlRandomness);
            this.Controls.Add(this.spectroSnapSpinEditScanningMode);
            this.Controls.Add(this.simpleButtonMeasure);
            this.Controls.Add(groupControlOffsets);
            this.Controls.Add(this.groupControlSpectrum);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("LocalTriggerForm.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.Name = "LocalTriggerForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LocalTriggerForm_FormClosing);
            this.Load += new System.EventHandler(this.LocalTriggerForm_Load);
            ((System.ComponentModel.ISupportInitialize)(groupControlOffsets)).EndInit();
            groupControlOffsets.ResumeLayout(false);
            groupControlOffsets.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseOffsetsMultiAngle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseOffsetsInitial.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditAOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditLOffset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSpectrum)).EndInit();
            this.groupControlSpectrum.ResumeLayout(false);
            this.groupControlSpectrum.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spectroSnapSpinEditRandomness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPasted.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUpEditHistory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMelveNex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUpEditFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridLookUpEditViewFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLastSpectrum.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFromSelection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHistory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPureRandom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectroSnapSpinEditScanningMode.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
