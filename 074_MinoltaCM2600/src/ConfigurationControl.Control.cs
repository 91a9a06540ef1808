/*
 * Presents the spectrometer's settings for editing and writes each change straight into the first
 * row of the MinoltaCM2600ConfigDS passed to the constructor. On load it fills the COM port list
 * and the radio groups, then copies the row's stored values into the controls. After that, each
 * selection-change handler casts the control's EditValue back to the column's type and stores it,
 * so the DataSet always holds the current choices with no separate save step.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Linq;

using Selratia.Spectrometer;
using Selratia.Spectrometer.Private;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace MinoltaCM2600
{
    public partial class ConfigurationControl : ConfigurationControlBase
    {
        // ******************************************************************
        /// <summary>
        /// 設定データ
        /// </summary>
        private readonly MinoltaCM2600ConfigDS configuration;

        // ******************************************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="configuration"></param>
        public ConfigurationControl(DataSet configuration)
        {
            // Must run first: it creates the controls and attaches the Load and
            // SelectedIndexChanged handlers that use the configuration field.
            this.InitializeComponent();
            // The `as` cast leaves the field null when another DataSet type is passed, and Load
            // would then fail on the row access, so callers must pass a MinoltaCM2600ConfigDS.
            this.configuration = configuration as MinoltaCM2600ConfigDS;
        }

        // ******************************************************************
        /// <summary>
        /// 設定データの取得
        /// </summary>
        public override DataSet ConfigurationDS
        {
            // Returns the same instance the handlers edit in place, so a caller holding it sees
            // every selection as soon as it is made.
            get { return this.configuration; }
        }

        // ******************************************************************
        /// <summary>
        /// ロード
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            // 使用可能なシリアルポートを取得して表示する
            string[] comPort = ComPortService.GetComPortsAsStrings(false);
            // Clearing first keeps the list from growing duplicates if Load runs more than once.
            this.comboBoxEditComPort.Properties.Items.Clear();
            this.comboBoxEditComPort.Properties.Items.AddRange(comPort.ToArray<object>());

            // コントロールで値を初期化
            this.radioGroupTrigger.Properties.Items.AddRange(
               new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                   new DevExpress.XtraEditors.Controls.RadioGroupItem(false, TextRes.RADIOBUTTON_REMOTE),
                   new DevExpress.XtraEditors.Controls.RadioGroupItem(true, TextRes.RADIOBUTTON_LOCAL)} );

            // Each item's value has the same type as its column (int here), because the handler
            // casts EditValue straight back; choosing SCE stores 1 in SPIN.
            this.radioGroupSpecularComponent.Properties.Items.AddRange(
               new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                   new DevExpress.XtraEditors.Controls.RadioGroupItem(0, TextRes.RADIOBUTTON_SCI),
                   new DevExpress.XtraEditors.Controls.RadioGroupItem(1, TextRes.RADIOBUTTON_SCE),
                   new DevExpress.XtraEditors.Controls.RadioGroupItem(2, TextRes.RADIOBUTTON_SCISCE)} );

            // Aperture is stored as the string "MAV" or "SAV", matching the string cast in
            // radioGroupAperture_SelectedIndexChanged.
            this.radioGroupAperture.Properties.Items.AddRange(
               new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                   new DevExpress.XtraEditors.Controls.RadioGroupItem("MAV", TextRes.RADIOBUTTON_MAV),
                   new DevExpress.XtraEditors.Controls.RadioGroupItem("SAV", TextRes.RADIOBUTTON_SAV)} );

            // The item values are the ints 31 and 36, and they go into Wavelengths unchanged.
            this.radioGroupWavelengths.Properties.Items.AddRange(
               new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                   new DevExpress.XtraEditors.Controls.RadioGroupItem(31, TextRes.RADIOBUTTON_WAVELENGTH_31),
                   new DevExpress.XtraEditors.Controls.RadioGroupItem(36, TextRes.RADIOBUTTON_WAVELENGTH_36)} );

            // A bool value matching the CutoffFilter column: false for no cutoff, true for the 400
            // option.
            this.radioGroupCutoff.Properties.Items.AddRange(
               new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                   new DevExpress.XtraEditors.Controls.RadioGroupItem(false, TextRes.RADIOBUTTON_NO_CUTOFF),
                   new DevExpress.XtraEditors.Controls.RadioGroupItem(true, TextRes.RADIOBUTTON_CUTOFF_400)} );

            // Assumes the Configuration table already holds at least one row; an empty table
            // throws here.
            MinoltaCM2600ConfigDS.ConfigurationRow configRow = this.configuration.Configuration[0];

            // Sets Text rather than choosing an item, so a saved port that is missing from the
            // current list is still shown.
            this.comboBoxEditComPort.Text = configRow.ComPort;
            this.radioGroupSpecularComponent.EditValue = configRow.SPIN;
            this.radioGroupTrigger.EditValue = configRow.LocalTrigger;
            this.radioGroupAperture.EditValue = configRow.Aperture;
            this.radioGroupCutoff.EditValue = configRow.CutoffFilter;
            this.radioGroupWavelengths.EditValue = configRow.Wavelengths;
        }

        // ******************************************************************
        /// <summary>
        /// ComPort ComboBox - 選択変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The items are the port strings added in Load, so the cast to string matches the
            // ComPort column.
            this.configuration.Configuration[0].ComPort = (string)this.comboBoxEditComPort.EditValue;
        }

        // ******************************************************************
        /// <summary>
        /// SpecularComponent - 選択変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast only works because the items were created with int values; changing an item
            // value's type would throw here.
            this.configuration.Configuration[0].SPIN = (int)this.radioGroupSpecularComponent.EditValue;
        }

        // ******************************************************************
        /// <summary>
        /// Trigger - 選択変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioGroupTrigger_SelectedIndexChanged(object sender, EventArgs e)
        {
            // false is remote and true is local, as set up in Load.
            this.configuration.Configuration[0].LocalTrigger = (bool)this.radioGroupTrigger.EditValue;
        }

        // ******************************************************************
        /// <summary>
        /// ApertureSize - 選択変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioGroupAperture_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the item's string value ("MAV" or "SAV"), not its display text.
            this.configuration.Configuration[0].Aperture = (string)this.radioGroupAperture.EditValue;
        }

        // ******************************************************************
        /// <summary>
        /// Wavelengths - 選択変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioGroupWavelengths_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores 31 or 36 as set up in Load.
            this.configuration.Configuration[0].Wavelengths = (int)this.radioGroupWavelengths.EditValue;
        }

        // ******************************************************************
        /// <summary>
        /// Cutoff - 選択変更時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioGroupCutoff_SelectedIndexChanged(object sender, EventArgs e)
        {
            // true selects the 400 cutoff option and false selects no cutoff.
            this.configuration.Configuration[0].CutoffFilter = (bool)this.radioGroupCutoff.EditValue;
        }
    }
}
