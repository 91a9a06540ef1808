/*
 * A DevExpress user control that shows and edits the single configuration row of a typed DataSet:
 * the COM port, five burst counts, the UV filter mode and the trigger mode. Load copies row 0 of
 * the Configuration table into the editors. Each editor's change handler then writes its value
 * straight back into that same row, so the DataSet is the only shared state and the control keeps
 * no copy of its own. ConfigurationDS hands that DataSet back to its caller. The Configuration
 * table needs at least one row before Load runs, or indexing [0] throws.
 */
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System.Data;

namespace TordeTro
{
    public class ConfigurationControl : ConfigurationControlBase
    {
        private readonly SelreRelScanXEConfigDS configuration;

        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraEditors.GroupControl groupBoxBPR;
        private DevExpress.XtraEditors.GroupControl groupBoxCom;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComPort;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl label1;
        internal DevExpress.XtraEditors.TextEdit textEdit1d8;
        private DevExpress.XtraEditors.LabelControl label4;
        internal DevExpress.XtraEditors.TextEdit textEdit13d4;
        private DevExpress.XtraEditors.LabelControl label6;
        internal DevExpress.XtraEditors.TextEdit textEdit1d1;
        private DevExpress.XtraEditors.LabelControl label5;
        internal DevExpress.XtraEditors.TextEdit textEdit1d2;
        private DevExpress.XtraEditors.LabelControl label3;
        internal DevExpress.XtraEditors.TextEdit textEdit1d4;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.GroupControl groupBoxUVFilter;
        private DevExpress.XtraEditors.CheckEdit checkEditUVCalibrated;
        private DevExpress.XtraEditors.CheckEdit checkEditUVNominal;
        private DevExpress.XtraEditors.CheckEdit checkEditUVExcluded;
        private DevExpress.XtraEditors.GroupControl groupBoxTriggerMode;
        private DevExpress.XtraEditors.CheckEdit radioTriggerLocal;
        private DevExpress.XtraEditors.CheckEdit radioTriggerRemote;

        public ConfigurationControl(DataSet configuration)
            :base()
        {
            InitializeComponent();
            // The "as" cast gives null for any other DataSet type. In that case ConfigurationDS
            // returns null and every handler's row access fails.
            this.configuration = configuration as SelreRelScanXEConfigDS;
        }

        public override DataSet ConfigurationDS
        {
            get { return configuration; }
        }

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            // The port names come from ComPortService. The list is rebuilt on every Load, so a
            // stored port that is not currently listed is still set as the EditValue below.
            string[] a = ComPortService.GetComPortsAsStrings(false);
            comboBoxEditComPort.Properties.Items.Clear();
            // AddRange takes object[], hence the ToArray<object> conversion of the string array.
            comboBoxEditComPort.Properties.Items.AddRange(a.ToArray<object>());

            SelreRelScanXEConfigDS.ConfigurationRow row = configuration.Configuration[0];
            comboBoxEditComPort.EditValue = row.ComPort;

            textEdit1d8.EditValue = row.NumberOfBursts1d8;
            textEdit1d4.EditValue = row.NumberOfBursts1d4;
            textEdit1d2.EditValue = row.NumberOfBursts1d2;
            textEdit1d1.EditValue = row.NumberOfBursts1d1;
            textEdit13d4.EditValue = row.NumberOfBursts13d4;

            // The stored codes map 0 to Excluded, 1 to Nominal and 2 to Calibrated. Any other
            // value leaves all three radios unchecked.
            checkEditUVExcluded.Checked = row.UVFilter == 0;
            checkEditUVNominal.Checked = row.UVFilter == 1;
            checkEditUVCalibrated.Checked = row.UVFilter == 2;

            // Both trigger radios are set from the stored mode; they share RadioGroupIndex 6.
            radioTriggerLocal.Checked = row.LocalTrigger;
            radioTriggerRemote.Checked = !row.LocalTrigger;
        }

        private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The EditValue is cast to string, so a non-string value here would throw
            // InvalidCastException.
            configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
        }

        private void textEdit1d8_EditValueChanged(object sender, EventArgs e)
        {
            // An empty or non-integer text stores zero. The same holds for the other four burst
            // counts.
            configuration.Configuration[0].NumberOfBursts1d8 = ParseBursts(textEdit1d8.Text);
        }

        /// <summary>
        /// TryParse sets value to 0 whenever it fails. For example, "12" gives 12, while "", "abc"
        /// and an overflowing "99999999999" all give 0.
        /// </summary>
        private static int ParseBursts(string text)
        {
            int value;
            int.TryParse(text, out value);
            return value;
        }

        private void textEdit1d4_EditValueChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].NumberOfBursts1d4 = ParseBursts(textEdit1d4.Text);
        }

        private void textEdit1d2_EditValueChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].NumberOfBursts1d2 = ParseBursts(textEdit1d2.Text);
        }

        private void textEdit1d1_EditValueChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].NumberOfBursts1d1 = ParseBursts(textEdit1d1.Text);
        }

        private void textEdit13d4_EditValueChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].NumberOfBursts13d4 = ParseBursts(textEdit13d4.Text);
        }

        /// <summary>
        /// All three UV radios share this handler, which runs for both the radio being cleared and
        /// the radio being checked. The if-chain reads the current states rather than the sender.
        /// If no radio is checked, UVFilter keeps its previous value.
        /// </summary>
        private void checkEditUV_CheckedChanged(object sender, EventArgs e)
        {
            var row = configuration.Configuration[0];

            if( checkEditUVExcluded.Checked )
            {
                row.UVFilter = 0;
            }
            else if (checkEditUVNominal.Checked)
            {
                row.UVFilter = 1;
            }
            else if (checkEditUVCalibrated.Checked)
            {
                row.UVFilter = 2;
            }
        }

        /// <summary>
        /// Both trigger radios are wired to this handler, and it reads only radioTriggerLocal.
        /// Whichever radio raises the event, LocalTrigger ends equal to the local radio's state:
        /// true when Local is selected, false when Remote is.
        /// </summary>
        private void radioTriggerRemote_CheckedChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].LocalTrigger = radioTriggerLocal.Checked;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.groupBoxBPR = new DevExpress.XtraEditors.GroupControl();
            this.textEdit13d4 = new DevExpress.XtraEditors.TextEdit();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit1d1 = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit1d2 = new DevExpress.XtraEditors.TextEdit();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit1d4 = new DevExpress.XtraEditors.TextEdit();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit1d8 = new DevExpress.XtraEditors.TextEdit();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.groupBoxCom = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupBoxUVFilter = new DevExpress.XtraEditors.GroupControl();
            this.checkEditUVCalibrated = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUVNominal = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUVExcluded = new DevExpress.XtraEditors.CheckEdit();
            this.groupBoxTriggerMode = new DevExpress.XtraEditors.GroupControl();
            this.radioTriggerLocal = new DevExpress.XtraEditors.CheckEdit();
            this.radioTriggerRemote = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxBPR)).BeginInit();
            this.groupBoxBPR.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit13d4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1d1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1d2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1d4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1d8.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).BeginInit();
            this.groupBoxCom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxUVFilter)).BeginInit();
            this.groupBoxUVFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUVCalibrated.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUVNominal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUVExcluded.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxTriggerMode)).BeginInit();
            this.groupBoxTriggerMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioTriggerLocal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioTriggerRemote.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxBPR
            // 
            resources.ApplyResources(this.groupBoxBPR, "groupBoxBPR");
            this.groupBoxBPR.Controls.Add(this.textEdit13d4);
            this.groupBoxBPR.Controls.Add(this.label6);
            this.groupBoxBPR.Controls.Add(this.textEdit1d1);
            this.groupBoxBPR.Controls.Add(this.label5);
            this.groupBoxBPR.Controls.Add(this.textEdit1d2);
            this.groupBoxBPR.Controls.Add(this.label3);
            this.groupBoxBPR.Controls.Add(this.textEdit1d4);
            this.groupBoxBPR.Controls.Add(this.label2);
            this.groupBoxBPR.Controls.Add(this.label1);
            this.groupBoxBPR.Controls.Add(this.textEdit1d8);
            this.groupBoxBPR.Controls.Add(this.label4);
            this.groupBoxBPR.Name = "groupBoxBPR";
            // 
            // textEdit13d4
            // 
            resources.ApplyResources(this.textEdit13d4, "textEdit13d4");
            this.textEdit13d4.Name = "textEdit13d4";
            this.textEdit13d4.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.textEdit13d4.Properties.DisplayFormat.FormatString = "#0";
            this.textEdit13d4.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit13d4.Properties.EditFormat.FormatString = "#0";
            this.textEdit13d4.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit13d4.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.textEdit13d4.Properties.Mask.EditMask = resources.GetString("textEdit13d4.Properties.Mask.EditMask");
            this.textEdit13d4.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEdit13d4.Properties.Mask.MaskType")));
            this.textEdit13d4.EditValueChanged += new System.EventHandler(this.textEdit13d4_EditValueChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textEdit1d1
            // 
            resources.ApplyResources(this.textEdit1d1, "textEdit1d1");
            this.textEdit1d1.Name = "textEdit1d1";
            this.textEdit1d1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.textEdit1d1.Properties.DisplayFormat.FormatString = "#0";
            this.textEdit1d1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit1d1.Properties.EditFormat.FormatString = "#0";
            this.textEdit1d1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit1d1.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.textEdit1d1.Properties.Mask.EditMask = resources.GetString("textEdit1d1.Properties.Mask.EditMask");
            this.textEdit1d1.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEdit1d1.Properties.Mask.MaskType")));
            this.textEdit1d1.EditValueChanged += new System.EventHandler(this.textEdit1d1_EditValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textEdit1d2
            // 
            resources.ApplyResources(this.textEdit1d2, "textEdit1d2");
            this.textEdit1d2.Name = "textEdit1d2";
            this.textEdit1d2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.textEdit1d2.Properties.DisplayFormat.FormatString = "#0";
            this.textEdit1d2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit1d2.Properties.EditFormat.FormatString = "#0";
            this.textEdit1d2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit1d2.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.textEdit1d2.Properties.Mask.EditMask = resources.GetString("textEdit1d2.Properties.Mask.EditMask");
            this.textEdit1d2.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEdit1d2.Properties.Mask.MaskType")));
            this.textEdit1d2.EditValueChanged += new System.EventHandler(this.textEdit1d2_EditValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textEdit1d4
            // 
            resources.ApplyResources(this.textEdit1d4, "textEdit1d4");
            this.textEdit1d4.Name = "textEdit1d4";
            this.textEdit1d4.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.textEdit1d4.Properties.DisplayFormat.FormatString = "#0";
            this.textEdit1d4.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit1d4.Properties.EditFormat.FormatString = "#0";
            this.textEdit1d4.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit1d4.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.textEdit1d4.Properties.Mask.EditMask = resources.GetString("textEdit1d4.Properties.Mask.EditMask");
            this.textEdit1d4.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEdit1d4.Properties.Mask.MaskType")));
            this.textEdit1d4.EditValueChanged += new System.EventHandler(this.textEdit1d4_EditValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textEdit1d8
            // 
            resources.ApplyResources(this.textEdit1d8, "textEdit1d8");
            this.textEdit1d8.Name = "textEdit1d8";
            this.textEdit1d8.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.textEdit1d8.Properties.DisplayFormat.FormatString = "#0";
            this.textEdit1d8.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit1d8.Properties.EditFormat.FormatString = "#0";
            this.textEdit1d8.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit1d8.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.textEdit1d8.Properties.Mask.EditMask = resources.GetString("textEdit1d8.Properties.Mask.EditMask");
            this.textEdit1d8.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEdit1d8.Properties.Mask.MaskType")));
            this.textEdit1d8.EditValueChanged += new System.EventHandler(this.textEdit1d8_EditValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBoxCom
            // 
            resources.ApplyResources(this.groupBoxCom, "groupBoxCom");
            this.groupBoxCom.Controls.Add(this.comboBoxEditComPort);
            this.groupBoxCom.Name = "groupBoxCom";
            // 
            // comboBoxEditComPort
            // 
            resources.ApplyResources(this.comboBoxEditComPort, "comboBoxEditComPort");
            this.comboBoxEditComPort.Name = "comboBoxEditComPort";
            this.comboBoxEditComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComPort.Properties.Buttons"))))});
            this.comboBoxEditComPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditComPort_SelectedIndexChanged);
            // 
            // groupBoxUVFilter
            // 
            resources.ApplyResources(this.groupBoxUVFilter, "groupBoxUVFilter");
            this.groupBoxUVFilter.Controls.Add(this.checkEditUVCalibrated);
            this.groupBoxUVFilter.Controls.Add(this.checkEditUVNominal);
            this.groupBoxUVFilter.Controls.Add(this.checkEditUVExcluded);
            this.groupBoxUVFilter.Name = "groupBoxUVFilter";
            // 
            // checkEditUVCalibrated
            // 
            resources.ApplyResources(this.checkEditUVCalibrated, "checkEditUVCalibrated");
            this.checkEditUVCalibrated.Name = "checkEditUVCalibrated";
            this.checkEditUVCalibrated.Properties.Caption = resources.GetString("checkEditUVCalibrated.Properties.Caption");
            this.checkEditUVCalibrated.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditUVCalibrated.Properties.RadioGroupIndex = 2;
            this.checkEditUVCalibrated.TabStop = false;
            this.checkEditUVCalibrated.CheckedChanged += new System.EventHandler(this.checkEditUV_CheckedChanged);
            // 
            // checkEditUVNominal
            // 
            resources.ApplyResources(this.checkEditUVNominal, "checkEditUVNominal");
            this.checkEditUVNominal.Name = "checkEditUVNominal";
            this.checkEditUVNominal.Properties.Caption = resources.GetString("checkEditUVNominal.Properties.Caption");
            this.checkEditUVNominal.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditUVNominal.Properties.RadioGroupIndex = 2;
            this.checkEditUVNominal.TabStop = false;
            this.checkEditUVNominal.CheckedChanged += new System.EventHandler(this.checkEditUV_CheckedChanged);
            // 
            // checkEditUVExcluded
            // 
            resources.ApplyResources(this.checkEditUVExcluded, "checkEditUVExcluded");
            this.checkEditUVExcluded.Name = "checkEditUVExcluded";
            this.checkEditUVExcluded.Properties.Caption = resources.GetString("checkEditUVExcluded.Properties.Caption");
            this.checkEditUVExcluded.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditUVExcluded.Properties.RadioGroupIndex = 2;
            this.checkEditUVExcluded.CheckedChanged += new System.EventHandler(this.checkEditUV_CheckedChanged);
            // 
            // groupBoxTriggerMode
            // 
            resources.ApplyResources(this.groupBoxTriggerMode, "groupBoxTriggerMode");
            this.groupBoxTriggerMode.Controls.Add(this.radioTriggerLocal);
            this.groupBoxTriggerMode.Controls.Add(this.radioTriggerRemote);
            this.groupBoxTriggerMode.Name = "groupBoxTriggerMode";
            // 
            // radioTriggerLocal
            // 
            resources.ApplyResources(this.radioTriggerLocal, "radioTriggerLocal");
            this.radioTriggerLocal.Name = "radioTriggerLocal";
            this.radioTriggerLocal.Properties.Caption = resources.GetString("radioTriggerLocal.Properties.Caption");
            this.radioTriggerLocal.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioTriggerLocal.Properties.RadioGroupIndex = 6;
            this.radioTriggerLocal.TabStop = false;
            this.radioTriggerLocal.CheckedChanged += new System.EventHandler(this.radioTriggerRemote_CheckedChanged);
            // 
            // radioTriggerRemote
            // 
            resources.ApplyResources(this.radioTriggerRemote, "radioTriggerRemote");
            this.radioTriggerRemote.Name = "radioTriggerRemote";
            this.radioTriggerRemote.Properties.Caption = resources.GetString("radioTriggerRemote.Properties.Caption");
            this.radioTriggerRemote.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.radioTriggerRemote.Properties.RadioGroupIndex = 6;
            this.radioTriggerRemote.CheckedChanged += new System.EventHandler(this.radioTriggerRemote_CheckedChanged);
            // 
            // ConfigurationControl
            // 
            this.Controls.Add(this.groupBoxTriggerMode);
            this.Controls.Add(this.groupBoxUVFilter);
            this.Controls.Add(this.groupBoxBPR);
            this.Controls.Add(this.groupBoxCom);
            this.Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxBPR)).EndInit();
            this.groupBoxBPR.ResumeLayout(false);
            this.groupBoxBPR.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit13d4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1d1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1d2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1d4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1d8.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxCom)).EndInit();
            this.groupBoxCom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxUVFilter)).EndInit();
            this.groupBoxUVFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUVCalibrated.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUVNominal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUVExcluded.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxTriggerMode)).EndInit();
            this.groupBoxTriggerMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioTriggerLocal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioTriggerRemote.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The components container owns the tooltip controller. The child controls are
            // disposed through base.Dispose.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
    }
}
