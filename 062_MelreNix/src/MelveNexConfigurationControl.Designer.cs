using System.ComponentModel;

namespace MelreNix {
    partial class MelveNexConfigurationControl {
        IContainer components;
        DevExpress.XtraEditors.CheckEdit checkEditBeeper;
        DevExpress.XtraEditors.TextEdit textEditPortNumber;
        DevExpress.XtraTab.XtraTabControl xtraTabControl;
        DevExpress.XtraTab.XtraTabPage xtraTabPageGeneral;
        DevExpress.XtraTab.XtraTabPage xtraTabPageMeasurement;
        DevExpress.XtraTab.XtraTabPage xtraTabPageCamera;
        DevExpress.XtraEditors.CheckEdit checkEditBacklight;
        DevExpress.XtraTab.XtraTabPage xtraTabPageInfo;
        DevExpress.XtraEditors.GroupControl groupBox1;
        DevExpress.XtraEditors.CheckEdit checkEditStoreDefaultImage;
        DevExpress.XtraEditors.GroupControl groupControlPortNumber;
        DevExpress.XtraEditors.TextEdit textEditCalibrationInterval;
        DevExpress.XtraEditors.CheckEdit checkEditStoreAllImages;
        DevExpress.XtraEditors.LabelControl labelControlCatalogNumber;
        DevExpress.XtraEditors.LabelControl labelControlBootVersion;
        DevExpress.XtraEditors.LabelControl labelControlFirmwareVersion;
        DevExpress.XtraEditors.LabelControl labelControlFPGAVersion;
        DevExpress.XtraEditors.LabelControl labelControlCameraVersion;
        DevExpress.XtraEditors.LabelControl labelControlMechanicOptic;
        DevExpress.XtraEditors.LabelControl labelControlMainboard;
        DevExpress.XtraEditors.LabelControl labelControlSerialNumber;
        DevExpress.XtraEditors.TextEdit textEditSwitchOffTime;
        DevExpress.XtraEditors.LabelControl labelLastSpectroCalibration;
        DevExpress.XtraEditors.LabelControl labelLastCameraCalibration;
        DevExpress.XtraEditors.LabelControl labelLastCyanCheck;
        DevExpress.XtraEditors.GroupControl groupBoxAngles;
        DevExpress.XtraEditors.RadioGroup radioGroupAngles;
        DevExpress.XtraEditors.CheckEdit checkEditAutofire;
        DevExpress.XtraEditors.RadioGroup radioGroupImageMode;
        DevExpress.XtraEditors.GroupControl colibriGroupControl1;
        DevExpress.XtraEditors.RadioGroup radioGroupCorrectionMode;
        DevExpress.XtraEditors.SimpleButton simpleButton1;
        System.Windows.Forms.DataGridView MelveNexList;
        System.Windows.Forms.BindingSource deviceInfoBindingSource;
        System.Windows.Forms.DataGridViewTextBoxColumn ColumnPort;
        System.Windows.Forms.DataGridViewTextBoxColumn ColumnModel;
        System.Windows.Forms.DataGridViewTextBoxColumn ColumnFirmware;
        System.Windows.Forms.DataGridViewTextBoxColumn ColumnSN;
        DevExpress.XtraEditors.ComboBoxEdit sampleCurvaturComboBox;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MelveNexConfigurationControl));
            DevExpress.XtraEditors.LabelControl labelControl1;
            DevExpress.XtraEditors.LabelControl labelControl3;
            DevExpress.XtraEditors.LabelControl labelControl4;
            DevExpress.XtraEditors.LabelControl labelControl5;
            DevExpress.XtraEditors.LabelControl labelControl6;
            DevExpress.XtraEditors.LabelControl labelControl7;
            DevExpress.XtraEditors.LabelControl labelControl8;
            DevExpress.XtraEditors.LabelControl labelControl9;
            DevExpress.XtraEditors.LabelControl labelControl10;
            DevExpress.XtraEditors.LabelControl labelControl2;
            DevExpress.XtraEditors.LabelControl labelControl13;
            DevExpress.XtraEditors.LabelControl labelControl14;
            DevExpress.XtraEditors.LabelControl labelControl11;
            DevExpress.XtraEditors.LabelControl labelControl12;
            DevExpress.XtraEditors.GroupControl groupBoxCalibration;
            DevExpress.XtraEditors.LabelControl labelControl17;
            DevExpress.XtraEditors.LabelControl labelControl16;
            labelLastCyanCheck = new DevExpress.XtraEditors.LabelControl();
            labelLastCameraCalibration = new DevExpress.XtraEditors.LabelControl();
            labelLastSpectroCalibration = new DevExpress.XtraEditors.LabelControl();
            textEditCalibrationInterval = new DevExpress.XtraEditors.TextEdit();
            checkEditBeeper = new DevExpress.XtraEditors.CheckEdit();
            textEditPortNumber = new DevExpress.XtraEditors.TextEdit();
            xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            xtraTabPageGeneral = new DevExpress.XtraTab.XtraTabPage();
            groupBoxAngles = new DevExpress.XtraEditors.GroupControl();
            radioGroupAngles = new DevExpress.XtraEditors.RadioGroup();
            textEditSwitchOffTime = new DevExpress.XtraEditors.TextEdit();
            groupControlPortNumber = new DevExpress.XtraEditors.GroupControl();
            MelveNexList = new System.Windows.Forms.DataGridView();
            ColumnPort = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColumnModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColumnFirmware = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColumnSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            checkEditBacklight = new DevExpress.XtraEditors.CheckEdit();
            xtraTabPageMeasurement = new DevExpress.XtraTab.XtraTabPage();
            colibriGroupControl1 = new DevExpress.XtraEditors.GroupControl();
            radioGroupCorrectionMode = new DevExpress.XtraEditors.RadioGroup();
            groupBox1 = new DevExpress.XtraEditors.GroupControl();
            sampleCurvaturComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            checkEditAutofire = new DevExpress.XtraEditors.CheckEdit();
            xtraTabPageCamera = new DevExpress.XtraTab.XtraTabPage();
            radioGroupImageMode = new DevExpress.XtraEditors.RadioGroup();
            checkEditStoreAllImages = new DevExpress.XtraEditors.CheckEdit();
            checkEditStoreDefaultImage = new DevExpress.XtraEditors.CheckEdit();
            xtraTabPageInfo = new DevExpress.XtraTab.XtraTabPage();
            labelControlCatalogNumber = new DevExpress.XtraEditors.LabelControl();
            labelControlBootVersion = new DevExpress.XtraEditors.LabelControl();
            labelControlFirmwareVersion = new DevExpress.XtraEditors.LabelControl();
            labelControlFPGAVersion = new DevExpress.XtraEditors.LabelControl();
            labelControlCameraVersion = new DevExpress.XtraEditors.LabelControl();
            labelControlMechanicOptic = new DevExpress.XtraEditors.LabelControl();
            labelControlMainboard = new DevExpress.XtraEditors.LabelControl();
            labelControlSerialNumber = new DevExpress.XtraEditors.LabelControl();
            deviceInfoBindingSource = new System.Windows.Forms.BindingSource(components);
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            labelControl7 = new DevExpress.XtraEditors.LabelControl();
            labelControl8 = new DevExpress.XtraEditors.LabelControl();
            labelControl9 = new DevExpress.XtraEditors.LabelControl();
            labelControl10 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            labelControl13 = new DevExpress.XtraEditors.LabelControl();
            labelControl14 = new DevExpress.XtraEditors.LabelControl();
            labelControl11 = new DevExpress.XtraEditors.LabelControl();
            labelControl12 = new DevExpress.XtraEditors.LabelControl();
            groupBoxCalibration = new DevExpress.XtraEditors.GroupControl();
            labelControl17 = new DevExpress.XtraEditors.LabelControl();
            labelControl16 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)groupBoxCalibration).BeginInit();
            groupBoxCalibration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)textEditCalibrationInterval.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditBeeper.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditPortNumber.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)xtraTabControl).BeginInit();
            xtraTabControl.SuspendLayout();
            xtraTabPageGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)groupBoxAngles).BeginInit();
            groupBoxAngles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)radioGroupAngles.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditSwitchOffTime.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupControlPortNumber).BeginInit();
            groupControlPortNumber.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)MelveNexList).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditBacklight.Properties).BeginInit();
            xtraTabPageMeasurement.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)colibriGroupControl1).BeginInit();
            colibriGroupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)radioGroupCorrectionMode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupBox1).BeginInit();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)sampleCurvaturComboBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditAutofire.Properties).BeginInit();
            xtraTabPageCamera.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)radioGroupImageMode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditStoreAllImages.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)checkEditStoreDefaultImage.Properties).BeginInit();
            xtraTabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)deviceInfoBindingSource).BeginInit();
            SuspendLayout();

            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";

            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";

            resources.ApplyResources(labelControl4, "labelControl4");
            labelControl4.Name = "labelControl4";

            resources.ApplyResources(labelControl5, "labelControl5");
            labelControl5.Name = "labelControl5";

            resources.ApplyResources(labelControl6, "labelControl6");
            labelControl6.Name = "labelControl6";

            resources.ApplyResources(labelControl7, "labelControl7");
            labelControl7.Name = "labelControl7";

            resources.ApplyResources(labelControl8, "labelControl8");
            labelControl8.Name = "labelControl8";

            resources.ApplyResources(labelControl9, "labelControl9");
            labelControl9.Name = "labelControl9";

            resources.ApplyResources(labelControl10, "labelControl10");
            labelControl10.Name = "labelControl10";

            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";

            resources.ApplyResources(labelControl13, "labelControl13");
            labelControl13.Name = "labelControl13";

            resources.ApplyResources(labelControl14, "labelControl14");
            labelControl14.Name = "labelControl14";

            resources.ApplyResources(labelControl11, "labelControl11");
            labelControl11.Name = "labelControl11";

            resources.ApplyResources(labelControl12, "labelControl12");
            labelControl12.Name = "labelControl12";

            resources.ApplyResources(groupBoxCalibration, "groupBoxCalibration");
            groupBoxCalibration.Controls.Add(labelLastCyanCheck);
            groupBoxCalibration.Controls.Add(labelControl17);
            groupBoxCalibration.Controls.Add(labelLastCameraCalibration);
            groupBoxCalibration.Controls.Add(labelControl16);
            groupBoxCalibration.Controls.Add(labelLastSpectroCalibration);
            groupBoxCalibration.Controls.Add(labelControl13);
            groupBoxCalibration.Controls.Add(labelControl14);
            groupBoxCalibration.Controls.Add(textEditCalibrationInterval);
            groupBoxCalibration.Controls.Add(labelControl2);
            groupBoxCalibration.Name = "groupBoxCalibration";

            resources.ApplyResources(labelLastCyanCheck, "labelLastCyanCheck");
            labelLastCyanCheck.Name = "labelLastCyanCheck";

            resources.ApplyResources(labelControl17, "labelControl17");
            labelControl17.Name = "labelControl17";

            resources.ApplyResources(labelLastCameraCalibration, "labelLastCameraCalibration");
            labelLastCameraCalibration.Name = "labelLastCameraCalibration";

            resources.ApplyResources(labelControl16, "labelControl16");
            labelControl16.Name = "labelControl16";

            resources.ApplyResources(labelLastSpectroCalibration, "labelLastSpectroCalibration");
            labelLastSpectroCalibration.Name = "labelLastSpectroCalibration";

            resources.ApplyResources(textEditCalibrationInterval, "textEditCalibrationInterval");
            textEditCalibrationInterval.Name = "textEditCalibrationInterval";
            textEditCalibrationInterval.Properties.Appearance.Options.UseTextOptions = true;
            textEditCalibrationInterval.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            textEditCalibrationInterval.Properties.DisplayFormat.FormatString = "n3";
            textEditCalibrationInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            textEditCalibrationInterval.Properties.EditFormat.FormatString = "n3";
            textEditCalibrationInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            textEditCalibrationInterval.EditValueChanged += TextEditCalibrationIntervalEditValueChanged;

            resources.ApplyResources(checkEditBeeper, "checkEditBeeper");
            checkEditBeeper.Name = "checkEditBeeper";
            checkEditBeeper.Properties.Caption = resources.GetString("checkEditBeeper.Properties.Caption");
            checkEditBeeper.Properties.ValueChecked = 1;
            checkEditBeeper.Properties.ValueGrayed = -1;
            checkEditBeeper.Properties.ValueUnchecked = 0;
            checkEditBeeper.CheckStateChanged += CheckEditBeeperCheckStateChanged;

            resources.ApplyResources(textEditPortNumber, "textEditPortNumber");
            textEditPortNumber.Name = "textEditPortNumber";
            textEditPortNumber.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            textEditPortNumber.EditValueChanged += TextEditPortNumberEditValueChanged;

            xtraTabControl.Appearance.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            xtraTabControl.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(xtraTabControl, "xtraTabControl");
            xtraTabControl.Name = "xtraTabControl";
            xtraTabControl.SelectedTabPage = xtraTabPageGeneral;
            xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
                xtraTabPageGeneral,
                xtraTabPageMeasurement,
                xtraTabPageCamera,
                xtraTabPageInfo
            });

            xtraTabPageGeneral.Appearance.PageClient.BackColor = System.Drawing.Color.LightGray;
            xtraTabPageGeneral.Appearance.PageClient.Options.UseBackColor = true;
            xtraTabPageGeneral.Controls.Add(groupBoxAngles);
            xtraTabPageGeneral.Controls.Add(labelControl12);
            xtraTabPageGeneral.Controls.Add(textEditSwitchOffTime);
            xtraTabPageGeneral.Controls.Add(labelControl11);
            xtraTabPageGeneral.Controls.Add(groupControlPortNumber);
            xtraTabPageGeneral.Controls.Add(checkEditBacklight);
            xtraTabPageGeneral.Controls.Add(checkEditBeeper);
            xtraTabPageGeneral.Name = "xtraTabPageGeneral";
            resources.ApplyResources(xtraTabPageGeneral, "xtraTabPageGeneral");

            resources.ApplyResources(groupBoxAngles, "groupBoxAngles");
            groupBoxAngles.Controls.Add(radioGroupAngles);
            groupBoxAngles.Name = "groupBoxAngles";

            resources.ApplyResources(radioGroupAngles, "radioGroupAngles");
            radioGroupAngles.Name = "radioGroupAngles";
            radioGroupAngles.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            radioGroupAngles.Properties.Appearance.Options.UseBackColor = true;
            radioGroupAngles.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            radioGroupAngles.SelectedIndexChanged += radioGroupAngles_SelectedIndexChanged;

            resources.ApplyResources(textEditSwitchOffTime, "textEditSwitchOffTime");
            textEditSwitchOffTime.Name = "textEditSwitchOffTime";
            textEditSwitchOffTime.Properties.Appearance.Options.UseTextOptions = true;
            textEditSwitchOffTime.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            textEditSwitchOffTime.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            textEditSwitchOffTime.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            textEditSwitchOffTime.EditValueChanged += TextEditSwitchOffTimeEditValueChanged;

            resources.ApplyResources(groupControlPortNumber, "groupControlPortNumber");
            groupControlPortNumber.Controls.Add(MelveNexList);
            groupControlPortNumber.Controls.Add(simpleButton1);
            groupControlPortNumber.Controls.Add(textEditPortNumber);
            groupControlPortNumber.Controls.Add(labelControl1);
            groupControlPortNumber.Name = "groupControlPortNumber";
            MelveNexList.AllowUserToAddRows = false;
            MelveNexList.AllowUserToDeleteRows = false;
            resources.ApplyResources(MelveNexList, "MelveNexList");
            MelveNexList.BackgroundColor = System.Drawing.Color.FromArgb(235, 236, 239);
            MelveNexList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            MelveNexList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                ColumnPort,
                ColumnModel,
                ColumnFirmware,
                ColumnSN
            });
            MelveNexList.Name = "MelveNexList";
            MelveNexList.ReadOnly = true;
            MelveNexList.RowHeadersVisible = false;
            MelveNexList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            MelveNexList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            MelveNexList.ShowCellErrors = false;
            MelveNexList.ShowCellToolTips = false;
            MelveNexList.ShowEditingIcon = false;
            MelveNexList.ShowRowErrors = false;

            ColumnPort.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            ColumnPort.DataPropertyName = "Port";
            System.Windows.Forms.DataGridViewCellStyle cellStylePort = new System.Windows.Forms.DataGridViewCellStyle {
                BackColor = System.Drawing.Color.FromArgb(235, 236, 239),
                ForeColor = System.Drawing.Color.Black,
                SelectionBackColor = System.Drawing.Color.FromArgb(235, 236, 239),
                SelectionForeColor = System.Drawing.Color.Black,
            };
            ColumnPort.DefaultCellStyle = cellStylePort;
            resources.ApplyResources(ColumnPort, "ColumnPort");
            ColumnPort.Name = "ColumnPort";
            ColumnPort.ReadOnly = true;

            ColumnModel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            ColumnModel.DataPropertyName = "Model";
            System.Windows.Forms.DataGridViewCellStyle cellStyleModel = new System.Windows.Forms.DataGridViewCellStyle {
                BackColor = System.Drawing.Color.FromArgb(235, 236, 239),
                ForeColor = System.Drawing.Color.Black,
                SelectionBackColor = System.Drawing.Color.FromArgb(235, 236, 239),
                SelectionForeColor = System.Drawing.Color.Black,
            };
            ColumnModel.DefaultCellStyle = cellStyleModel;
            resources.ApplyResources(ColumnModel, "ColumnModel");
            ColumnModel.Name = "ColumnModel";
            ColumnModel.ReadOnly = true;

            ColumnFirmware.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            ColumnFirmware.DataPropertyName = "Firmware";
            System.Windows.Forms.DataGridViewCellStyle cellStyleFirmware = new System.Windows.Forms.DataGridViewCellStyle {
                BackColor = System.Drawing.Color.FromArgb(235, 236, 239),
                ForeColor = System.Drawing.Color.Black,
                SelectionBackColor = System.Drawing.Color.FromArgb(235, 236, 239),
                SelectionForeColor = System.Drawing.Color.Black,
            };
            ColumnFirmware.DefaultCellStyle = cellStyleFirmware;
            resources.ApplyResources(ColumnFirmware, "ColumnFirmware");
            ColumnFirmware.Name = "ColumnFirmware";
            ColumnFirmware.ReadOnly = true;

            ColumnSN.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            ColumnSN.DataPropertyName = "SerialNo";
            System.Windows.Forms.DataGridViewCellStyle cellStyleSN = new System.Windows.Forms.DataGridViewCellStyle {
                Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft,
                BackColor = System.Drawing.Color.FromArgb(235, 236, 239),
                ForeColor = System.Drawing.Color.Black,
                SelectionBackColor = System.Drawing.Color.FromArgb(235, 236, 239),
                SelectionForeColor = System.Drawing.Color.Black,
            };
            ColumnSN.DefaultCellStyle = cellStyleSN;
            resources.ApplyResources(ColumnSN, "ColumnSN");
            ColumnSN.Name = "ColumnSN";
            ColumnSN.ReadOnly = true;

            resources.ApplyResources(simpleButton1, "simpleButton1");
            simpleButton1.Name = "simpleButton1";
            simpleButton1.Click += new System.EventHandler(this.buttonSearch_Click);

            resources.ApplyResources(checkEditBacklight, "checkEditBacklight");
            checkEditBacklight.Name = "checkEditBacklight";
            checkEditBacklight.Properties.Caption = resources.GetString("checkEditBacklight.Properties.Caption");
            checkEditBacklight.Properties.ValueChecked = 1;
            checkEditBacklight.Properties.ValueGrayed = -1;
            checkEditBacklight.Properties.ValueUnchecked = 0;
            checkEditBacklight.CheckStateChanged += CheckEditBacklightCheckStateChanged;

            xtraTabPageMeasurement.Controls.Add(colibriGroupControl1);
            xtraTabPageMeasurement.Controls.Add(groupBoxCalibration);
            xtraTabPageMeasurement.Controls.Add(groupBox1);
            xtraTabPageMeasurement.Name = "xtraTabPageMeasurement";
            resources.ApplyResources(xtraTabPageMeasurement, "xtraTabPageMeasurement");

            resources.ApplyResources(colibriGroupControl1, "colibriGroupControl1");
            colibriGroupControl1.Controls.Add(radioGroupCorrectionMode);
            colibriGroupControl1.Name = "colibriGroupControl1";

            resources.ApplyResources(radioGroupCorrectionMode, "radioGroupCorrectionMode");
            radioGroupCorrectionMode.Name = "radioGroupCorrectionMode";
            radioGroupCorrectionMode.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            radioGroupCorrectionMode.Properties.Appearance.Options.UseBackColor = true;
            radioGroupCorrectionMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            radioGroupCorrectionMode.SelectedIndexChanged += radioGroupCorrectionMode_SelectedIndexChanged;

            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(sampleCurvaturComboBox);
            groupBox1.Controls.Add(checkEditAutofire);
            groupBox1.Name = "groupBox1";

            resources.ApplyResources(sampleCurvaturComboBox, "sampleCurvaturComboBox");
            sampleCurvaturComboBox.Name = "sampleCurvaturComboBox";
            sampleCurvaturComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject("sampleCurvaturComboBox.Properties.Buttons"))
            });
            sampleCurvaturComboBox.Properties.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            sampleCurvaturComboBox.Properties.DropDownRows = 5;
            sampleCurvaturComboBox.SelectedIndexChanged += sampleCurvatureComboBox_SelectedIndexChanged;

            resources.ApplyResources(checkEditAutofire, "checkEditAutofire");
            checkEditAutofire.Name = "checkEditAutofire";
            checkEditAutofire.Properties.Caption = resources.GetString("checkEditAutofire.Properties.Caption");
            checkEditAutofire.Properties.ValueChecked = 1;
            checkEditAutofire.Properties.ValueGrayed = -1;
            checkEditAutofire.Properties.ValueUnchecked = 0;
            checkEditAutofire.CheckedChanged += checkEditAutoFire_CheckedChanged;

            xtraTabPageCamera.Appearance.PageClient.BackColor = System.Drawing.Color.LightGray;
            xtraTabPageCamera.Appearance.PageClient.Options.UseBackColor = true;
            xtraTabPageCamera.Controls.Add(radioGroupImageMode);
            xtraTabPageCamera.Controls.Add(checkEditStoreAllImages);
            xtraTabPageCamera.Controls.Add(checkEditStoreDefaultImage);
            xtraTabPageCamera.Name = "xtraTabPageCamera";
            resources.ApplyResources(xtraTabPageCamera, "xtraTabPageCamera");

            resources.ApplyResources(radioGroupImageMode, "radioGroupImageMode");
            radioGroupImageMode.Name = "radioGroupImageMode";
            radioGroupImageMode.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            radioGroupImageMode.Properties.Appearance.ForeColor = System.Drawing.Color.Black;
            radioGroupImageMode.Properties.Appearance.Options.UseBackColor = true;
            radioGroupImageMode.Properties.Appearance.Options.UseForeColor = true;
            radioGroupImageMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            radioGroupImageMode.SelectedIndexChanged += radioGroupImageMode_SelectedIndexChanged;

            resources.ApplyResources(checkEditStoreAllImages, "checkEditStoreAllImages");
            checkEditStoreAllImages.Name = "checkEditStoreAllImages";

            resources.ApplyResources(checkEditStoreDefaultImage, "checkEditStoreDefaultImage");
            checkEditStoreDefaultImage.Name = "checkEditStoreDefaultImage";

            xtraTabPageInfo.Appearance.PageClient.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            xtraTabPageInfo.Appearance.PageClient.Options.UseBackColor = true;
            xtraTabPageInfo.Controls.Add(labelControlCatalogNumber);
            xtraTabPageInfo.Controls.Add(labelControlBootVersion);
            xtraTabPageInfo.Controls.Add(labelControlFirmwareVersion);
            xtraTabPageInfo.Controls.Add(labelControlFPGAVersion);
            xtraTabPageInfo.Controls.Add(labelControlCameraVersion);
            xtraTabPageInfo.Controls.Add(labelControlMechanicOptic);
            xtraTabPageInfo.Controls.Add(labelControlMainboard);
            xtraTabPageInfo.Controls.Add(labelControlSerialNumber);
            xtraTabPageInfo.Controls.Add(labelControl10);
            xtraTabPageInfo.Controls.Add(labelControl9);
            xtraTabPageInfo.Controls.Add(labelControl8);
            xtraTabPageInfo.Controls.Add(labelControl7);
            xtraTabPageInfo.Controls.Add(labelControl6);
            xtraTabPageInfo.Controls.Add(labelControl5);
            xtraTabPageInfo.Controls.Add(labelControl4);
            xtraTabPageInfo.Controls.Add(labelControl3);
            xtraTabPageInfo.Name = "xtraTabPageInfo";
            resources.ApplyResources(xtraTabPageInfo, "xtraTabPageInfo");

            resources.ApplyResources(labelControlCatalogNumber, "labelControlCatalogNumber");
            labelControlCatalogNumber.Name = "labelControlCatalogNumber";

            resources.ApplyResources(labelControlBootVersion, "labelControlBootVersion");
            labelControlBootVersion.Name = "labelControlBootVersion";

            resources.ApplyResources(labelControlFirmwareVersion, "labelControlFirmwareVersion");
            labelControlFirmwareVersion.Name = "labelControlFirmwareVersion";

            resources.ApplyResources(labelControlFPGAVersion, "labelControlFPGAVersion");
            labelControlFPGAVersion.Name = "labelControlFPGAVersion";

            resources.ApplyResources(labelControlCameraVersion, "labelControlCameraVersion");
            labelControlCameraVersion.Name = "labelControlCameraVersion";

            resources.ApplyResources(labelControlMechanicOptic, "labelControlMechanicOptic");
            labelControlMechanicOptic.Name = "labelControlMechanicOptic";

            resources.ApplyResources(labelControlMainboard, "labelControlMainboard");
            labelControlMainboard.Name = "labelControlMainboard";

            resources.ApplyResources(labelControlSerialNumber, "labelControlSerialNumber");
            labelControlSerialNumber.Name = "labelControlSerialNumber";

            deviceInfoBindingSource.DataMember = "DeviceInfo";

            Controls.Add(xtraTabControl);
            this.Name = "MelveNexConfigurationControl";
            resources.ApplyResources(this, "$this");
            this.Load += ConfigurationControlLoad;

            ((System.ComponentModel.ISupportInitialize)groupBoxCalibration).EndInit();
            groupBoxCalibration.ResumeLayout(false);
            groupBoxCalibration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)textEditCalibrationInterval.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditBeeper.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditPortNumber.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)xtraTabControl).EndInit();
            xtraTabControl.ResumeLayout(false);
            xtraTabPageGeneral.ResumeLayout(false);
            xtraTabPageGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)groupBoxAngles).EndInit();
            groupBoxAngles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)radioGroupAngles.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditSwitchOffTime.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupControlPortNumber).EndInit();
            groupControlPortNumber.ResumeLayout(false);
            groupControlPortNumber.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)MelveNexList).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditBacklight.Properties).EndInit();
            xtraTabPageMeasurement.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)colibriGroupControl1).EndInit();
            colibriGroupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)radioGroupCorrectionMode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupBox1).EndInit();
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)sampleCurvaturComboBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditAutofire.Properties).EndInit();
            xtraTabPageCamera.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)radioGroupImageMode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditStoreAllImages.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)checkEditStoreDefaultImage.Properties).EndInit();
            xtraTabPageInfo.ResumeLayout(false);
            xtraTabPageInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)deviceInfoBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
