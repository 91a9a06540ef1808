using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace KonicaMinoltaCM3700APlus
{
    public partial class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.labelMeasurementType = new DevExpress.XtraEditors.LabelControl();
            this.labelSpectrumFormat = new DevExpress.XtraEditors.LabelControl();
            this.labelMeasurementArea = new DevExpress.XtraEditors.LabelControl();
            this.labelUvFilter = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxSpecularComponent = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelSpecularComponent = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelComPort = new DevExpress.XtraEditors.LabelControl();
            this.labelCalibrationRequired = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxCalibrationInterval = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlCalibrationIntervalUnit = new DevExpress.XtraEditors.LabelControl();
            this.labelCalibrationInterval = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxMeasurementType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.trackBarUvFilter = new System.Windows.Forms.TrackBar();
            this.textBoxUvFilter = new System.Windows.Forms.TextBox();
            this.labelUvFilter0Pct = new DevExpress.XtraEditors.LabelControl();
            this.labelUvFilter100Pct = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxMeasurementArea = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxSpectrumFormat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlPermission = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSpecularComponent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarUvFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementArea.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSpectrumFormat.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMeasurementType
            // 
            this.labelMeasurementType.Appearance.Options.UseTextOptions = true;
            resources.ApplyResources(this.labelMeasurementType, "labelMeasurementType");
            this.labelMeasurementType.Name = "labelMeasurementType";
            // 
            // labelSpectrumFormat
            // 
            this.labelSpectrumFormat.Appearance.Options.UseTextOptions = true;
            resources.ApplyResources(this.labelSpectrumFormat, "labelSpectrumFormat");
            this.labelSpectrumFormat.Name = "labelSpectrumFormat";
            // 
            // labelMeasurementArea
            // 
            this.labelMeasurementArea.Appearance.Options.UseTextOptions = true;
            resources.ApplyResources(this.labelMeasurementArea, "labelMeasurementArea");
            this.labelMeasurementArea.Name = "labelMeasurementArea";
            // 
            // labelUvFilter
            // 
            this.labelUvFilter.Appearance.Options.UseTextOptions = true;
            resources.ApplyResources(this.labelUvFilter, "labelUvFilter");
            this.labelUvFilter.Name = "labelUvFilter";
            // 
            // comboBoxSpecularComponent
            // 
            resources.ApplyResources(this.comboBoxSpecularComponent, "comboBoxSpecularComponent");
            this.comboBoxSpecularComponent.Name = "comboBoxSpecularComponent";
            this.comboBoxSpecularComponent.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxSpecularComponent.Properties.Buttons"))))});
            this.comboBoxSpecularComponent.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxSpecularComponent.SelectedIndexChanged += new System.EventHandler(this.comboBoxSpecularComponent_SelectedIndexChanged);
            // 
            // labelSpecularComponent
            // 
            this.labelSpecularComponent.Appearance.Options.UseTextOptions = true;
            resources.ApplyResources(this.labelSpecularComponent, "labelSpecularComponent");
            this.labelSpecularComponent.Name = "labelSpecularComponent";
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
            this.comboBoxEditComPort.Name = "comboBoxEditComPort";
            this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
            this.comboBoxEditComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
            // 
            // labelComPort
            // 
            this.labelComPort.Appearance.Options.UseTextOptions = true;
            resources.ApplyResources(this.labelComPort, "labelComPort");
            this.labelComPort.Name = "labelComPort";
            // 
            // labelCalibrationRequired
            // 
            this.labelCalibrationRequired.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelCalibrationRequired.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.labelCalibrationRequired, "labelCalibrationRequired");
            this.labelCalibrationRequired.Name = "labelCalibrationRequired";
            // 
            // comboBoxCalibrationInterval
            // 
            resources.ApplyResources(this.comboBoxCalibrationInterval, "comboBoxCalibrationInterval");
            this.comboBoxCalibrationInterval.Name = "comboBoxCalibrationInterval";
            this.comboBoxCalibrationInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxCalibrationInterval.Properties.Buttons"))))});
            this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatString = "##0";
            this.comboBoxCalibrationInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.comboBoxCalibrationInterval.Properties.EditFormat.FormatString = "##0";
            this.comboBoxCalibrationInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.comboBoxCalibrationInterval.SelectedIndexChanged += new System.EventHandler(this.comboBoxCalibrationInterval_SelectedIndexChanged);
            this.comboBoxCalibrationInterval.EditValueChanged += new System.EventHandler(this.comboBoxCalibrationInterval_EditValueChanged);
            // 
            // labelControlCalibrationIntervalUnit
            // 
            resources.ApplyResources(this.labelControlCalibrationIntervalUnit, "labelControlCalibrationIntervalUnit");
            this.labelControlCalibrationIntervalUnit.Name = "labelControlCalibrationIntervalUnit";
            // 
            // labelCalibrationInterval
            // 
            this.labelCalibrationInterval.Appearance.Options.UseTextOptions = true;
            resources.ApplyResources(this.labelCalibrationInterval, "labelCalibrationInterval");
            this.labelCalibrationInterval.Name = "labelCalibrationInterval";
            // 
            // comboBoxMeasurementType
            // 
            resources.ApplyResources(this.comboBoxMeasurementType, "comboBoxMeasurementType");
            this.comboBoxMeasurementType.Name = "comboBoxMeasurementType";
            this.comboBoxMeasurementType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxMeasurementType.Properties.Buttons"))))});
            this.comboBoxMeasurementType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxMeasurementType.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMeasurementType_SelectedIndexChanged);
            // 
            // trackBarUvFilter
            // 
            resources.ApplyResources(this.trackBarUvFilter, "trackBarUvFilter");
            this.trackBarUvFilter.LargeChange = 10;
            this.trackBarUvFilter.Maximum = 100;
            this.trackBarUvFilter.Name = "trackBarUvFilter";
            this.trackBarUvFilter.TickFrequency = 10;
            this.trackBarUvFilter.Scroll += new System.EventHandler(this.TrackBarUvFilter_Scroll);
            // 
            // textBoxUvFilter
            // 
            resources.ApplyResources(this.textBoxUvFilter, "textBoxUvFilter");
            this.textBoxUvFilter.Name = "textBoxUvFilter";
            this.textBoxUvFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextBoxUvFilter_KeyUp);
            // 
            // labelUvFilter0Pct
            // 
            resources.ApplyResources(this.labelUvFilter0Pct, "labelUvFilter0Pct");
            this.labelUvFilter0Pct.Name = "labelUvFilter0Pct";
            // 
            // labelUvFilter100Pct
            // 
            resources.ApplyResources(this.labelUvFilter100Pct, "labelUvFilter100Pct");
            this.labelUvFilter100Pct.Name = "labelUvFilter100Pct";
            // 
            // comboBoxMeasurementArea
            // 
            resources.ApplyResources(this.comboBoxMeasurementArea, "comboBoxMeasurementArea");
            this.comboBoxMeasurementArea.Name = "comboBoxMeasurementArea";
            this.comboBoxMeasurementArea.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxMeasurementArea.Properties.Buttons"))))});
            this.comboBoxMeasurementArea.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxMeasurementArea.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMeasurementArea_SelectedIndexChanged);
            // 
            // comboBoxSpectrumFormat
            // 
            resources.ApplyResources(this.comboBoxSpectrumFormat, "comboBoxSpectrumFormat");
            this.comboBoxSpectrumFormat.Name = "comboBoxSpectrumFormat";
            this.comboBoxSpectrumFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxSpectrumFormat.Properties.Buttons"))))});
            this.comboBoxSpectrumFormat.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxSpectrumFormat.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSpectrumFormat_SelectedIndexChanged);
            // 
            // labelControlPermission
            // 
            this.labelControlPermission.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelControlPermission.Appearance.Options.UseForeColor = true;
            this.labelControlPermission.Appearance.Options.UseTextOptions = true;
            this.labelControlPermission.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelControlPermission.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.labelControlPermission, "labelControlPermission");
            this.labelControlPermission.Name = "labelControlPermission";
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxSpecularComponent);
            this.Controls.Add(this.labelSpecularComponent);
            this.Controls.Add(this.labelComPort);
            this.Controls.Add(this.comboBoxEditComPort);
            this.Controls.Add(this.labelMeasurementType);
            this.Controls.Add(this.labelSpectrumFormat);
            this.Controls.Add(this.labelMeasurementArea);
            this.Controls.Add(this.labelUvFilter);
            this.Controls.Add(this.labelCalibrationRequired);
            this.Controls.Add(this.comboBoxSpectrumFormat);
            this.Controls.Add(this.comboBoxCalibrationInterval);
            this.Controls.Add(this.comboBoxMeasurementArea);
            this.Controls.Add(this.labelControlCalibrationIntervalUnit);
            this.Controls.Add(this.trackBarUvFilter);
            this.Controls.Add(this.textBoxUvFilter);
            this.Controls.Add(this.labelUvFilter0Pct);
            this.Controls.Add(this.labelUvFilter100Pct);
            this.Controls.Add(this.labelCalibrationInterval);
            this.Controls.Add(this.comboBoxMeasurementType);
            this.Controls.Add(this.labelControlPermission);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSpecularComponent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxCalibrationInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarUvFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxMeasurementArea.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSpectrumFormat.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxMeasurementArea;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxMeasurementType;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxSpectrumFormat;
        private System.Windows.Forms.TrackBar trackBarUvFilter;
        private System.Windows.Forms.TextBox textBoxUvFilter;
        private DevExpress.XtraEditors.LabelControl labelUvFilter0Pct;
        private DevExpress.XtraEditors.LabelControl labelUvFilter100Pct;
        private DevExpress.XtraEditors.LabelControl labelMeasurementArea;
        private DevExpress.XtraEditors.LabelControl labelMeasurementType;
        private DevExpress.XtraEditors.LabelControl labelSpectrumFormat;
        private DevExpress.XtraEditors.LabelControl labelUvFilter;
        private DevExpress.XtraEditors.LabelControl labelCalibrationRequired;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxCalibrationInterval;
        private DevExpress.XtraEditors.LabelControl labelControlCalibrationIntervalUnit;
        private DevExpress.XtraEditors.LabelControl labelCalibrationInterval;
        private DevExpress.XtraEditors.LabelControl labelComPort;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxSpecularComponent;
        private DevExpress.XtraEditors.LabelControl labelSpecularComponent;
        private DevExpress.XtraEditors.LabelControl labelControlPermission;
    }
}
