using Selratia.Controls.UI;

namespace Selratia.Dialogs;

partial class LabChInputDialog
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabChInputDialog));
        panelLabInput = new DevExpress.XtraEditors.PanelControl();
        snapSpinEditXYZ_X = new SnapSpinEdit();
        labelXYZ_Z = new DevExpress.XtraEditors.LabelControl();
        snapSpinEditXYZ_Y = new SnapSpinEdit();
        snapSpinEditXYZ_Z = new SnapSpinEdit();
        labelXYZ_X = new DevExpress.XtraEditors.LabelControl();
        labelXYZ_Y = new DevExpress.XtraEditors.LabelControl();
        snapSpinEditYxy_Y = new SnapSpinEdit();
        labelYxy__y = new DevExpress.XtraEditors.LabelControl();
        snapSpinEditYxy_x = new SnapSpinEdit();
        snapSpinEditYxy__y = new SnapSpinEdit();
        labelYxy_Y = new DevExpress.XtraEditors.LabelControl();
        labelYxy_x = new DevExpress.XtraEditors.LabelControl();
        snapSpinEditLCh_L = new SnapSpinEdit();
        labelLCh_h = new DevExpress.XtraEditors.LabelControl();
        snapSpinEditLCh_C = new SnapSpinEdit();
        snapSpinEditLCh_h = new SnapSpinEdit();
        snapSpinEditLab_b = new SnapSpinEdit();
        snapSpinEditLab_a = new SnapSpinEdit();
        snapSpinEditLab_L = new SnapSpinEdit();
        labelLab_b = new DevExpress.XtraEditors.LabelControl();
        labelLab_a = new DevExpress.XtraEditors.LabelControl();
        labelLab_L = new DevExpress.XtraEditors.LabelControl();
        labelLCh_L = new DevExpress.XtraEditors.LabelControl();
        labelLCh_C = new DevExpress.XtraEditors.LabelControl();
        buttonOK = new DevExpress.XtraEditors.SimpleButton();
        buttonCancel = new DevExpress.XtraEditors.SimpleButton();
        radioGroupLabSelected = new DevExpress.XtraEditors.RadioGroup();
        labelSpectrumType = new DevExpress.XtraEditors.LabelControl();
        label9 = new DevExpress.XtraEditors.LabelControl();
        labelSpecular = new DevExpress.XtraEditors.LabelControl();
        labelInstrument = new DevExpress.XtraEditors.LabelControl();
        labelGeometry = new DevExpress.XtraEditors.LabelControl();
        labelSpectrumFormat = new DevExpress.XtraEditors.LabelControl();
        label5 = new DevExpress.XtraEditors.LabelControl();
        label6 = new DevExpress.XtraEditors.LabelControl();
        label7 = new DevExpress.XtraEditors.LabelControl();
        label8 = new DevExpress.XtraEditors.LabelControl();
        groupControl1 = new DevExpress.XtraEditors.GroupControl();
        snapSpinEditR = new SnapSpinEdit();
        labelControlB = new DevExpress.XtraEditors.LabelControl();
        snapSpinEditG = new SnapSpinEdit();
        snapSpinEditB = new SnapSpinEdit();
        labelControlR = new DevExpress.XtraEditors.LabelControl();
        labelControlG = new DevExpress.XtraEditors.LabelControl();
        ((System.ComponentModel.ISupportInitialize)panelLabInput).BeginInit();
        panelLabInput.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditXYZ_X.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditXYZ_Y.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditXYZ_Z.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditYxy_Y.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditYxy_x.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditYxy__y.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLCh_L.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLCh_C.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLCh_h.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLab_b.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLab_a.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLab_L.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)radioGroupLabSelected.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)groupControl1).BeginInit();
        groupControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditR.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditG.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditB.Properties).BeginInit();
        SuspendLayout();
        // 
        // panelLabInput
        // 
        panelLabInput.Controls.Add(snapSpinEditR);
        panelLabInput.Controls.Add(labelControlB);
        panelLabInput.Controls.Add(snapSpinEditG);
        panelLabInput.Controls.Add(snapSpinEditB);
        panelLabInput.Controls.Add(labelControlR);
        panelLabInput.Controls.Add(labelControlG);
        panelLabInput.Controls.Add(snapSpinEditXYZ_X);
        panelLabInput.Controls.Add(labelXYZ_Z);
        panelLabInput.Controls.Add(snapSpinEditXYZ_Y);
        panelLabInput.Controls.Add(snapSpinEditXYZ_Z);
        panelLabInput.Controls.Add(labelXYZ_X);
        panelLabInput.Controls.Add(labelXYZ_Y);
        panelLabInput.Controls.Add(snapSpinEditYxy_Y);
        panelLabInput.Controls.Add(labelYxy__y);
        panelLabInput.Controls.Add(snapSpinEditYxy_x);
        panelLabInput.Controls.Add(snapSpinEditYxy__y);
        panelLabInput.Controls.Add(labelYxy_Y);
        panelLabInput.Controls.Add(labelYxy_x);
        panelLabInput.Controls.Add(snapSpinEditLCh_L);
        panelLabInput.Controls.Add(labelLCh_h);
        panelLabInput.Controls.Add(snapSpinEditLCh_C);
        panelLabInput.Controls.Add(snapSpinEditLCh_h);
        panelLabInput.Controls.Add(snapSpinEditLab_b);
        panelLabInput.Controls.Add(snapSpinEditLab_a);
        panelLabInput.Controls.Add(snapSpinEditLab_L);
        panelLabInput.Controls.Add(labelLab_b);
        panelLabInput.Controls.Add(labelLab_a);
        panelLabInput.Controls.Add(labelLab_L);
        panelLabInput.Controls.Add(labelLCh_L);
        panelLabInput.Controls.Add(labelLCh_C);
        resources.ApplyResources(panelLabInput, "panelLabInput");
        panelLabInput.Name = "panelLabInput";
        // 
        // snapSpinEditXYZ_X
        // 
        snapSpinEditXYZ_X.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditXYZ_X, "snapSpinEditXYZ_X");
        snapSpinEditXYZ_X.Name = "snapSpinEditXYZ_X";
        snapSpinEditXYZ_X.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditXYZ_X.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditXYZ_X.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditXYZ_X.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditXYZ_X.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditXYZ_X.Properties.MaxValue = new decimal(new int[] { 110, 0, 0, 0 });
        // 
        // labelXYZ_Z
        // 
        resources.ApplyResources(labelXYZ_Z, "labelXYZ_Z");
        labelXYZ_Z.Name = "labelXYZ_Z";
        // 
        // snapSpinEditXYZ_Y
        // 
        snapSpinEditXYZ_Y.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditXYZ_Y, "snapSpinEditXYZ_Y");
        snapSpinEditXYZ_Y.Name = "snapSpinEditXYZ_Y";
        snapSpinEditXYZ_Y.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditXYZ_Y.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditXYZ_Y.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditXYZ_Y.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditXYZ_Y.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditXYZ_Y.Properties.MaxValue = new decimal(new int[] { 110, 0, 0, 0 });
        // 
        // snapSpinEditXYZ_Z
        // 
        snapSpinEditXYZ_Z.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditXYZ_Z, "snapSpinEditXYZ_Z");
        snapSpinEditXYZ_Z.Name = "snapSpinEditXYZ_Z";
        snapSpinEditXYZ_Z.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditXYZ_Z.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditXYZ_Z.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditXYZ_Z.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditXYZ_Z.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditXYZ_Z.Properties.MaxValue = new decimal(new int[] { 110, 0, 0, 0 });
        // 
        // labelXYZ_X
        // 
        resources.ApplyResources(labelXYZ_X, "labelXYZ_X");
        labelXYZ_X.Name = "labelXYZ_X";
        // 
        // labelXYZ_Y
        // 
        resources.ApplyResources(labelXYZ_Y, "labelXYZ_Y");
        labelXYZ_Y.Name = "labelXYZ_Y";
        // 
        // snapSpinEditYxy_Y
        // 
        snapSpinEditYxy_Y.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditYxy_Y, "snapSpinEditYxy_Y");
        snapSpinEditYxy_Y.Name = "snapSpinEditYxy_Y";
        snapSpinEditYxy_Y.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditYxy_Y.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditYxy_Y.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditYxy_Y.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditYxy_Y.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditYxy_Y.Properties.MaxValue = new decimal(new int[] { 110, 0, 0, 0 });
        // 
        // labelYxy__y
        // 
        resources.ApplyResources(labelYxy__y, "labelYxy__y");
        labelYxy__y.Name = "labelYxy__y";
        // 
        // snapSpinEditYxy_x
        // 
        snapSpinEditYxy_x.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditYxy_x, "snapSpinEditYxy_x");
        snapSpinEditYxy_x.Name = "snapSpinEditYxy_x";
        snapSpinEditYxy_x.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditYxy_x.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditYxy_x.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditYxy_x.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditYxy_x.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditYxy_x.Properties.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
        snapSpinEditYxy_x.Properties.MaxValue = new decimal(new int[] { 1, 0, 0, 0 });
        // 
        // snapSpinEditYxy__y
        // 
        snapSpinEditYxy__y.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditYxy__y, "snapSpinEditYxy__y");
        snapSpinEditYxy__y.Name = "snapSpinEditYxy__y";
        snapSpinEditYxy__y.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditYxy__y.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditYxy__y.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditYxy__y.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditYxy__y.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditYxy__y.Properties.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
        snapSpinEditYxy__y.Properties.MaxValue = new decimal(new int[] { 1, 0, 0, 0 });
        // 
        // labelYxy_Y
        // 
        resources.ApplyResources(labelYxy_Y, "labelYxy_Y");
        labelYxy_Y.Name = "labelYxy_Y";
        // 
        // labelYxy_x
        // 
        resources.ApplyResources(labelYxy_x, "labelYxy_x");
        labelYxy_x.Name = "labelYxy_x";
        // 
        // snapSpinEditLCh_L
        // 
        snapSpinEditLCh_L.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditLCh_L, "snapSpinEditLCh_L");
        snapSpinEditLCh_L.Name = "snapSpinEditLCh_L";
        snapSpinEditLCh_L.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditLCh_L.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditLCh_L.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLCh_L.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditLCh_L.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLCh_L.Properties.MaxValue = new decimal(new int[] { 110, 0, 0, 0 });
        // 
        // labelLCh_h
        // 
        resources.ApplyResources(labelLCh_h, "labelLCh_h");
        labelLCh_h.Name = "labelLCh_h";
        // 
        // snapSpinEditLCh_C
        // 
        snapSpinEditLCh_C.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditLCh_C, "snapSpinEditLCh_C");
        snapSpinEditLCh_C.Name = "snapSpinEditLCh_C";
        snapSpinEditLCh_C.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditLCh_C.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditLCh_C.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLCh_C.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditLCh_C.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLCh_C.Properties.MaxValue = new decimal(new int[] { 150, 0, 0, 0 });
        // 
        // snapSpinEditLCh_h
        // 
        snapSpinEditLCh_h.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditLCh_h, "snapSpinEditLCh_h");
        snapSpinEditLCh_h.Name = "snapSpinEditLCh_h";
        snapSpinEditLCh_h.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditLCh_h.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditLCh_h.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLCh_h.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditLCh_h.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLCh_h.Properties.MaxValue = new decimal(new int[] { 360, 0, 0, 0 });
        snapSpinEditLCh_h.Properties.MinValue = new decimal(new int[] { 360, 0, 0, int.MinValue });
        // 
        // snapSpinEditLab_b
        // 
        snapSpinEditLab_b.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditLab_b, "snapSpinEditLab_b");
        snapSpinEditLab_b.Name = "snapSpinEditLab_b";
        snapSpinEditLab_b.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditLab_b.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditLab_b.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLab_b.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditLab_b.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLab_b.Properties.MaxValue = new decimal(new int[] { 150, 0, 0, 0 });
        snapSpinEditLab_b.Properties.MinValue = new decimal(new int[] { 150, 0, 0, int.MinValue });
        // 
        // snapSpinEditLab_a
        // 
        snapSpinEditLab_a.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditLab_a, "snapSpinEditLab_a");
        snapSpinEditLab_a.Name = "snapSpinEditLab_a";
        snapSpinEditLab_a.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditLab_a.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditLab_a.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLab_a.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditLab_a.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLab_a.Properties.MaxValue = new decimal(new int[] { 150, 0, 0, 0 });
        snapSpinEditLab_a.Properties.MinValue = new decimal(new int[] { 150, 0, 0, int.MinValue });
        // 
        // snapSpinEditLab_L
        // 
        snapSpinEditLab_L.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditLab_L, "snapSpinEditLab_L");
        snapSpinEditLab_L.Name = "snapSpinEditLab_L";
        snapSpinEditLab_L.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditLab_L.Properties.DisplayFormat.FormatString = "0.##";
        snapSpinEditLab_L.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLab_L.Properties.EditFormat.FormatString = "0.##";
        snapSpinEditLab_L.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditLab_L.Properties.MaxValue = new decimal(new int[] { 110, 0, 0, 0 });
        // 
        // labelLab_b
        // 
        resources.ApplyResources(labelLab_b, "labelLab_b");
        labelLab_b.Name = "labelLab_b";
        // 
        // labelLab_a
        // 
        resources.ApplyResources(labelLab_a, "labelLab_a");
        labelLab_a.Name = "labelLab_a";
        // 
        // labelLab_L
        // 
        resources.ApplyResources(labelLab_L, "labelLab_L");
        labelLab_L.Name = "labelLab_L";
        // 
        // labelLCh_L
        // 
        resources.ApplyResources(labelLCh_L, "labelLCh_L");
        labelLCh_L.Name = "labelLCh_L";
        // 
        // labelLCh_C
        // 
        resources.ApplyResources(labelLCh_C, "labelLCh_C");
        labelLCh_C.Name = "labelLCh_C";
        // 
        // buttonOK
        // 
        resources.ApplyResources(buttonOK, "buttonOK");
        buttonOK.Name = "buttonOK";
        buttonOK.Click += buttonOK_Click;
        // 
        // buttonCancel
        // 
        resources.ApplyResources(buttonCancel, "buttonCancel");
        buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Click += buttonCancel_Click;
        // 
        // radioGroupLabSelected
        // 
        resources.ApplyResources(radioGroupLabSelected, "radioGroupLabSelected");
        radioGroupLabSelected.Name = "radioGroupLabSelected";
        radioGroupLabSelected.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        radioGroupLabSelected.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupLabSelected.Properties.Items"), resources.GetString("radioGroupLabSelected.Properties.Items1")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupLabSelected.Properties.Items2"), resources.GetString("radioGroupLabSelected.Properties.Items3")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupLabSelected.Properties.Items4"), resources.GetString("radioGroupLabSelected.Properties.Items5")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupLabSelected.Properties.Items6"), resources.GetString("radioGroupLabSelected.Properties.Items7")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupLabSelected.Properties.Items8"), resources.GetString("radioGroupLabSelected.Properties.Items9")) });
        radioGroupLabSelected.SelectedIndexChanged += radioGroupLabSelected_SelectedIndexChanged;
        // 
        // labelSpectrumType
        // 
        labelSpectrumType.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelSpectrumType.Appearance.ForeColor")));
        resources.ApplyResources(labelSpectrumType, "labelSpectrumType");
        labelSpectrumType.Name = "labelSpectrumType";
        // 
        // label9
        // 
        resources.ApplyResources(label9, "label9");
        label9.Name = "label9";
        // 
        // labelSpecular
        // 
        labelSpecular.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelSpecular.Appearance.ForeColor")));
        resources.ApplyResources(labelSpecular, "labelSpecular");
        labelSpecular.Name = "labelSpecular";
        // 
        // labelInstrument
        // 
        labelInstrument.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelInstrument.Appearance.ForeColor")));
        resources.ApplyResources(labelInstrument, "labelInstrument");
        labelInstrument.Name = "labelInstrument";
        // 
        // labelGeometry
        // 
        labelGeometry.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelGeometry.Appearance.ForeColor")));
        resources.ApplyResources(labelGeometry, "labelGeometry");
        labelGeometry.Name = "labelGeometry";
        // 
        // labelSpectrumFormat
        // 
        labelSpectrumFormat.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelSpectrumFormat.Appearance.ForeColor")));
        resources.ApplyResources(labelSpectrumFormat, "labelSpectrumFormat");
        labelSpectrumFormat.Name = "labelSpectrumFormat";
        // 
        // label5
        // 
        resources.ApplyResources(label5, "label5");
        label5.Name = "label5";
        // 
        // label6
        // 
        resources.ApplyResources(label6, "label6");
        label6.Name = "label6";
        // 
        // label7
        // 
        resources.ApplyResources(label7, "label7");
        label7.Name = "label7";
        // 
        // label8
        // 
        resources.ApplyResources(label8, "label8");
        label8.Name = "label8";
        // 
        // groupControl1
        // 
        groupControl1.Controls.Add(labelSpectrumType);
        groupControl1.Controls.Add(label8);
        groupControl1.Controls.Add(label9);
        groupControl1.Controls.Add(label7);
        groupControl1.Controls.Add(labelSpecular);
        groupControl1.Controls.Add(label6);
        groupControl1.Controls.Add(labelInstrument);
        groupControl1.Controls.Add(label5);
        groupControl1.Controls.Add(labelGeometry);
        groupControl1.Controls.Add(labelSpectrumFormat);
        resources.ApplyResources(groupControl1, "groupControl1");
        groupControl1.Name = "groupControl1";
        // 
        // snapSpinEditR
        // 
        snapSpinEditR.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditR, "snapSpinEditR");
        snapSpinEditR.Name = "snapSpinEditR";
        snapSpinEditR.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditR.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditR.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditR.Properties.IsFloatValue = false;
        snapSpinEditR.Properties.Mask.EditMask = resources.GetString("snapSpinEdit1.Properties.Mask.EditMask");
        snapSpinEditR.Properties.MaxValue = new decimal(new int[] { 255, 0, 0, 0 });
        // 
        // labelControlB
        // 
        resources.ApplyResources(labelControlB, "labelControlB");
        labelControlB.Name = "labelControlB";
        // 
        // snapSpinEditG
        // 
        snapSpinEditG.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditG, "snapSpinEditG");
        snapSpinEditG.Name = "snapSpinEditG";
        snapSpinEditG.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditG.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditG.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditG.Properties.IsFloatValue = false;
        snapSpinEditG.Properties.Mask.EditMask = resources.GetString("snapSpinEdit2.Properties.Mask.EditMask");
        snapSpinEditG.Properties.MaxValue = new decimal(new int[] { 255, 0, 0, 0 });
        // 
        // snapSpinEditB
        // 
        snapSpinEditB.DoubleValue = 0D;
        resources.ApplyResources(snapSpinEditB, "snapSpinEditB");
        snapSpinEditB.Name = "snapSpinEditB";
        snapSpinEditB.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
        snapSpinEditB.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditB.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        snapSpinEditB.Properties.IsFloatValue = false;
        snapSpinEditB.Properties.Mask.EditMask = resources.GetString("snapSpinEdit3.Properties.Mask.EditMask");
        snapSpinEditB.Properties.MaxValue = new decimal(new int[] { 255, 0, 0, 0 });
        // 
        // labelControlR
        // 
        resources.ApplyResources(labelControlR, "labelControlR");
        labelControlR.Name = "labelControlR";
        // 
        // labelControlG
        // 
        resources.ApplyResources(labelControlG, "labelControlG");
        labelControlG.Name = "labelControlG";
        // 
        // LabChInputDialog
        // 
        AcceptButton = buttonOK;
        Appearance.Options.UseBackColor = true;
        CancelButton = buttonCancel;
        resources.ApplyResources(this, "$this");
        ControlBox = false;
        Controls.Add(groupControl1);
        Controls.Add(radioGroupLabSelected);
        Controls.Add(buttonCancel);
        Controls.Add(buttonOK);
        Controls.Add(panelLabInput);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        Name = "LabChInputDialog";
        ShowIcon = false;
        ShowInTaskbar = false;
        Load += LabChInputForm_Load;
        ((System.ComponentModel.ISupportInitialize)panelLabInput).EndInit();
        panelLabInput.ResumeLayout(false);
        panelLabInput.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditXYZ_X.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditXYZ_Y.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditXYZ_Z.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditYxy_Y.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditYxy_x.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditYxy__y.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLCh_L.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLCh_C.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLCh_h.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLab_b.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLab_a.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditLab_L.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)radioGroupLabSelected.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)groupControl1).EndInit();
        groupControl1.ResumeLayout(false);
        groupControl1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditR.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditG.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)snapSpinEditB.Properties).EndInit();
        ResumeLayout(false);
    }

    private DevExpress.XtraEditors.PanelControl panelLabInput;
    internal SnapSpinEdit snapSpinEditLCh_L;
    private DevExpress.XtraEditors.LabelControl labelLCh_h;
    internal SnapSpinEdit snapSpinEditLCh_C;
    internal SnapSpinEdit snapSpinEditLCh_h;
    internal SnapSpinEdit snapSpinEditLab_b;
    internal SnapSpinEdit snapSpinEditLab_a;
    internal SnapSpinEdit snapSpinEditLab_L;
    private DevExpress.XtraEditors.LabelControl labelLab_b;
    private DevExpress.XtraEditors.LabelControl labelLab_a;
    private DevExpress.XtraEditors.LabelControl labelLab_L;
    private DevExpress.XtraEditors.LabelControl labelLCh_L;
    private DevExpress.XtraEditors.LabelControl labelLCh_C;
    private DevExpress.XtraEditors.SimpleButton buttonOK;
    private DevExpress.XtraEditors.SimpleButton buttonCancel;
    private DevExpress.XtraEditors.RadioGroup radioGroupLabSelected;
    private DevExpress.XtraEditors.LabelControl labelSpectrumType;
    private DevExpress.XtraEditors.LabelControl labelSpecular;
    private DevExpress.XtraEditors.LabelControl labelInstrument;
    private DevExpress.XtraEditors.LabelControl labelGeometry;
    private DevExpress.XtraEditors.LabelControl labelSpectrumFormat;
    private DevExpress.XtraEditors.LabelControl label5;
    private DevExpress.XtraEditors.LabelControl label6;
    private DevExpress.XtraEditors.LabelControl label7;
    private DevExpress.XtraEditors.LabelControl label8;
    private DevExpress.XtraEditors.LabelControl label9;
    private DevExpress.XtraEditors.GroupControl groupControl1;
    internal SnapSpinEdit snapSpinEditXYZ_X;
    private DevExpress.XtraEditors.LabelControl labelXYZ_Z;
    internal SnapSpinEdit snapSpinEditXYZ_Y;
    internal SnapSpinEdit snapSpinEditXYZ_Z;
    private DevExpress.XtraEditors.LabelControl labelXYZ_X;
    private DevExpress.XtraEditors.LabelControl labelXYZ_Y;
    internal SnapSpinEdit snapSpinEditYxy_Y;
    private DevExpress.XtraEditors.LabelControl labelYxy__y;
    internal SnapSpinEdit snapSpinEditYxy_x;
    internal SnapSpinEdit snapSpinEditYxy__y;
    private DevExpress.XtraEditors.LabelControl labelYxy_Y;
    private DevExpress.XtraEditors.LabelControl labelYxy_x;
    internal SnapSpinEdit snapSpinEditR;
    private DevExpress.XtraEditors.LabelControl labelControlB;
    internal SnapSpinEdit snapSpinEditG;
    internal SnapSpinEdit snapSpinEditB;
    private DevExpress.XtraEditors.LabelControl labelControlR;
    private DevExpress.XtraEditors.LabelControl labelControlG;
}
