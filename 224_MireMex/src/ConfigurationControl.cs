namespace MireMex
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
#if NET
#endif
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using DevExpress.Mvvm.Native;
    using DevExpress.Utils.Extensions;
    using DevExpress.XtraEditors.Controls;

    using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
    using Selratia.Spectrometer.Localization.Abstractions;
    using Selratia.Spectrometer.Private.Services;
    using Selratia.Spectrometer.Private.Windows.UI;
    using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

    public partial class ConfigurationControl : ConfigurationControlBase
    {
        #region Fields
        private readonly ExactConfigDS configuration;
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationControl"/> class.
        /// </summary>
        /// <param name="configurationDs">The <see cref="configuration" /> data set.</param>
        /// <param name="aSpectroMessageBoxHelper">The spectro message box helper.</param>
        public ConfigurationControl(ExactConfigDS configurationDs, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
        {
            this.spectroMessageBoxHelper = aSpectroMessageBoxHelper;
            InitializeComponent();
            this.configuration = configurationDs;
        }
        #endregion

        #region Properties
        private ExactConfigDS.ConfigurationRow ConfigurationRow
        {
            get { return this.configuration.Configuration[0]; }
        }
        #endregion

        #region Methods

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            //set permission
            if (!this.CurrentDriver().IsUsageAllowed())
            {
                this.Enabled = false;
                this.labelControlPermission.Visible = true;
                return;
            }
            this.Enabled = true;
            this.labelControlPermission.Visible = false;

            this.radioGroupMeasCondition.EditValue = this.ConfigurationRow.Filter;

            this.SetConnectionMethod();
            this.SetUploadLibrary();
            this.SetScanningMode();
        }
        
        private void SetUploadLibrary()
        {
            MireMexSpectroDriver mireMexDriver = this.CurrentDriver();
            if (mireMexDriver == null)
            {
                return;
            }

            string selectedLibrary = this.ConfigurationRow.UploadLibrary;
            bool found = true;
            foreach (string library in mireMexDriver.Libraries)
            {
                this.comboBoxEditLibrary.Properties.Items.Add(library);
                if (selectedLibrary.ToLower() == library.ToLower())
                {
                    selectedLibrary = library;
                    found = false;
                }
            }

            if (found)
            {
                // add not existing library to selection
                this.comboBoxEditLibrary.Properties.Items.Add(selectedLibrary);
            }

            this.comboBoxEditLibrary.SelectedItem = selectedLibrary;
        }

        private void SetConnectionMethod()
        {
            MireMexSpectroDriver mireMexDriver = this.CurrentDriver();
            if (mireMexDriver == null)
            {
                return;
            }

            string[] connectionMethods = mireMexDriver.ConnectionMethods;
            if (connectionMethods != null)
            {
                foreach (string connectionMethod in connectionMethods)
                {
                    this.comboBoxEditConnectionMethod.Properties.Items.Add(connectionMethod);
                }
            }

            this.comboBoxEditConnectionMethod.SelectedItem = this.ConfigurationRow.ConnectionMethod;
            this.richTextBoxIPAddress.Text = this.ConfigurationRow.GetIpAddress();
        }

        private void SetScanningMode()
        {
            this.radioGroupScanMode.SelectedIndex = this.ConfigurationRow.ScanningMode == true ? 1 : 0;
            labelPatchCount.Visible = ConfigurationRow.ScanningMode;
            labelPatchWidth.Visible = ConfigurationRow.ScanningMode;
            spinEditPatchCount.Visible  = ConfigurationRow.ScanningMode;
            spinEditPatchWidth.Visible = ConfigurationRow.ScanningMode;
            spinEditPatchCount.IntValue = ConfigurationRow.PatchCount;
            spinEditPatchWidth.DoubleValue = ConfigurationRow.PatchWidth;
        }

        /// <inheritdoc/>
        public override global::System.Data.DataSet ConfigurationDS
        {
            get
            {
                return this.configuration;
            }
        }

        private MireMexSpectroDriver CurrentDriver()
        {
            Form parent = this.FindForm();
            if (parent is global::Selratia.Spectrometer.Legacy.Abstractions.IHasSpectroDriverForm driverForm)
            {
                return driverForm.Driver as MireMexSpectroDriver;
            }

            return null;
        }
        #region setting comboboxes

        #region common
        private void comboBoxEditLibrary_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selectedLibrary = (string)this.comboBoxEditLibrary.SelectedItem;
            if (!string.IsNullOrEmpty(selectedLibrary))
            {
                this.ConfigurationRow.UploadLibrary = selectedLibrary;
            }
        }
        #endregion

        #region filter
        private void radioGroupMeasCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ConfigurationRow.Filter = (int)this.radioGroupMeasCondition.EditValue;
        }
        #endregion

        private void simpleButtonCreateNew_Click(object sender, EventArgs e)
        {
            SpectroNameEditForm spectroNameEditForm = new()
            {
                Text = SpectroLiteralsResx.LIBRARY_NAME,
            };
            spectroNameEditForm.ShowDialog(this.FindForm());
            if (spectroNameEditForm.NewName != null)
            {
                string newName = spectroNameEditForm.NewName;
                if (string.IsNullOrEmpty(newName.Trim()))
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.PLEASE_ENTER_NAME, SpectroLiteralsResx.ERROR);
                    return;
                }

                //Check NewName for forbidden characters
                // convert unvalid charactes
                newName = newName.Replace("/", "");
                newName = newName.Replace(":", "");
                newName = newName.Replace(" ", "\\u0020");

                if (string.IsNullOrEmpty(newName.Trim()))
                {
                    this.spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.LIBRARY_NAME_NOT_VALID, SpectroLiteralsResx.ERROR);
                    return;
                }

                //Check if library already exists
                foreach (string item in this.comboBoxEditLibrary.Properties.Items)
                {
                    if (item.ToLower() == newName.ToLower())
                    {
                        this.comboBoxEditLibrary.SelectedItem = item;
                        return;
                    }
                }

                this.comboBoxEditLibrary.Properties.Items.Add(newName);
                this.comboBoxEditLibrary.SelectedItem = newName;
            }

            spectroNameEditForm.Dispose();
        }

        #region connection methods
        private void comboBoxEditConnectionMethod_SelectedIndexChanged(object sender, EventArgs e)
        {           
            string selectedConnectionMethod = (string)this.comboBoxEditConnectionMethod.SelectedItem;
            this.ConfigurationRow.ConnectionMethod = selectedConnectionMethod;
            if (selectedConnectionMethod == "USB")
            {
                groupControlWifiConnection.Enabled = false;
            }
            else
            {
                groupControlWifiConnection.Enabled = true;
            }
        }
        #endregion

        #endregion

        #region scan mode
        private void radioGroupScanMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigurationRow.ScanningMode = radioGroupScanMode.SelectedIndex == 1;
            this.SetScanningMode();
        }

        private void spinEditPatchCount_EditValueChanged(object sender, EventArgs e)
        {
            ConfigurationRow.PatchCount = spinEditPatchCount.IntValue;
        }

        private void spinEditPatchWidth_EditValueChanged(object sender, EventArgs e)
        {
            ConfigurationRow.PatchWidth = spinEditPatchWidth.DoubleValue;
        }
        #endregion

        #region wifi connection
        private void richTextBoxIPAddress_Validating(object sender, CancelEventArgs e)
        {
            if (!IpAddressValidator.IpAddressIsValid(richTextBoxIPAddress.Text))
            {
                e.Cancel = true;
                richTextBoxIPAddress.Select(0, richTextBoxIPAddress.Text.Length);
            }
        }

        private void richTextBoxIPAddress_TextChanged(object sender, EventArgs e)
        {
            ConfigurationRow.IPAddress = richTextBoxIPAddress.Text;
        }

        private void UpdateWifiConnectionData()
        {
            if (richTextBoxIPAddress.Text.IsEmptyOrSingle())
            {
                return;
            }

            if (!IpAddressValidator.IpAddressIsValid(richTextBoxIPAddress.Text))
            {
                return;
            }

            EXact2SdkWrapper.Execute("Removewificonfiguration Wifi");
            EXact2SdkWrapper.Execute("Addwificonfiguration Wifi " + richTextBoxIPAddress.Text);

            // select the last connection method in the list
            this.comboBoxEditConnectionMethod.SelectedIndex = this.comboBoxEditConnectionMethod.Properties.Items.Count - 1;
        }

        private void buttonCreateWifiConnection_Click(object sender, EventArgs e)
        {
            this.UpdateWifiConnectionData();
        }
        #endregion

        #region UpdateDeviceDataAsync
        /// <inheritdoc/>
        public override Task UpdateDeviceDataAsync(CancellationToken ct = default)
        {
            if ((string)this.comboBoxEditConnectionMethod.SelectedItem != "USB")
            {
                this.UpdateWifiConnectionData();
            }

            return Task.CompletedTask;
        }
        #endregion
        #endregion

        #region Designer
        private IContainer components = null;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlStandardLibrary;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLibrary;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlMeasurementCondition;
        private DevExpress.XtraEditors.RadioGroup radioGroupMeasCondition;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCreateNew;
        private DevExpress.XtraEditors.LabelControl labelControlPermission;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlConnectionMethod;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditConnectionMethod;
        private DevExpress.XtraEditors.GroupControl groupControlScanningMode;
        private DevExpress.XtraEditors.RadioGroup radioGroupScanMode;
        private Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit spinEditPatchWidth;
        private Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit spinEditPatchCount;
        private System.Windows.Forms.Label labelPatchCount;
        private System.Windows.Forms.Label labelPatchWidth;
        private DevExpress.XtraEditors.GroupControl groupControlWifiConnection;
        private System.Windows.Forms.RichTextBox richTextBoxIPAddress;
        private System.Windows.Forms.Label labelDeviceIpAddress;
        private DevExpress.XtraEditors.SimpleButton buttonSaveWifiConnection;

        /// <summary> 
        /// Bereinigung aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationControl));
            this.colibriGroupControlStandardLibrary = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonCreateNew = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEditLibrary = new DevExpress.XtraEditors.ComboBoxEdit();
            this.colibriGroupControlMeasurementCondition = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupMeasCondition = new DevExpress.XtraEditors.RadioGroup();
            this.labelControlPermission = new DevExpress.XtraEditors.LabelControl();
            this.colibriGroupControlConnectionMethod = new DevExpress.XtraEditors.GroupControl();
            this.groupControlWifiConnection = new DevExpress.XtraEditors.GroupControl();
            this.buttonSaveWifiConnection = new DevExpress.XtraEditors.SimpleButton();
            this.labelDeviceIpAddress = new System.Windows.Forms.Label();
            this.richTextBoxIPAddress = new System.Windows.Forms.RichTextBox();
            this.comboBoxEditConnectionMethod = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelPatchCount = new System.Windows.Forms.Label();
            this.groupControlScanningMode = new DevExpress.XtraEditors.GroupControl();
            this.labelPatchWidth = new System.Windows.Forms.Label();
            this.spinEditPatchWidth = new Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit();
            this.spinEditPatchCount = new Selratia.Spectrometer.Private.Windows.UI.SpectroSnapSpinEdit();
            this.radioGroupScanMode = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlStandardLibrary)).BeginInit();
            this.colibriGroupControlStandardLibrary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLibrary.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlMeasurementCondition)).BeginInit();
            this.colibriGroupControlMeasurementCondition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMeasCondition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlConnectionMethod)).BeginInit();
            this.colibriGroupControlConnectionMethod.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlWifiConnection)).BeginInit();
            this.groupControlWifiConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditConnectionMethod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlScanningMode)).BeginInit();
            this.groupControlScanningMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPatchWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPatchCount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupScanMode.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // colibriGroupControlStandardLibrary
            // 
            resources.ApplyResources(this.colibriGroupControlStandardLibrary, "colibriGroupControlStandardLibrary");
            this.colibriGroupControlStandardLibrary.Controls.Add(this.simpleButtonCreateNew);
            this.colibriGroupControlStandardLibrary.Controls.Add(this.comboBoxEditLibrary);
            this.colibriGroupControlStandardLibrary.Name = "colibriGroupControlStandardLibrary";
            // 
            // simpleButtonCreateNew
            // 
            resources.ApplyResources(this.simpleButtonCreateNew, "simpleButtonCreateNew");
            this.simpleButtonCreateNew.Name = "simpleButtonCreateNew";
            this.simpleButtonCreateNew.Click += new System.EventHandler(this.simpleButtonCreateNew_Click);
            // 
            // comboBoxEditLibrary
            // 
            resources.ApplyResources(this.comboBoxEditLibrary, "comboBoxEditLibrary");
            this.comboBoxEditLibrary.Name = "comboBoxEditLibrary";
            this.comboBoxEditLibrary.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditLibrary.Properties.Buttons"))))});
            this.comboBoxEditLibrary.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditLibrary.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditLibrary_SelectedIndexChanged);
            // 
            // colibriGroupControlMeasurementCondition
            // 
            resources.ApplyResources(this.colibriGroupControlMeasurementCondition, "colibriGroupControlMeasurementCondition");
            this.colibriGroupControlMeasurementCondition.Controls.Add(this.radioGroupMeasCondition);
            this.colibriGroupControlMeasurementCondition.Name = "colibriGroupControlMeasurementCondition";
            // 
            // radioGroupMeasCondition
            // 
            resources.ApplyResources(this.radioGroupMeasCondition, "radioGroupMeasCondition");
            this.radioGroupMeasCondition.Name = "radioGroupMeasCondition";
            this.radioGroupMeasCondition.Properties.Appearance.BackColor = global::System.Drawing.Color.Transparent;
            this.radioGroupMeasCondition.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupMeasCondition.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupMeasCondition.Properties.Columns = 2;
            this.radioGroupMeasCondition.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMeasCondition.Properties.Items"), resources.GetString("radioGroupMeasCondition.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMeasCondition.Properties.Items2"), resources.GetString("radioGroupMeasCondition.Properties.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMeasCondition.Properties.Items4"), resources.GetString("radioGroupMeasCondition.Properties.Items5")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupMeasCondition.Properties.Items6"), resources.GetString("radioGroupMeasCondition.Properties.Items7"))});
            this.radioGroupMeasCondition.SelectedIndexChanged += new System.EventHandler(this.radioGroupMeasCondition_SelectedIndexChanged);
            // 
            // labelControlPermission
            // 
            this.labelControlPermission.Appearance.ForeColor = global::System.Drawing.Color.Red;
            this.labelControlPermission.Appearance.Options.UseForeColor = true;
            this.labelControlPermission.Appearance.Options.UseTextOptions = true;
            this.labelControlPermission.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelControlPermission.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.labelControlPermission, "labelControlPermission");
            this.labelControlPermission.Name = "labelControlPermission";
            // 
            // colibriGroupControlConnectionMethod
            // 
            resources.ApplyResources(this.colibriGroupControlConnectionMethod, "colibriGroupControlConnectionMethod");
            this.colibriGroupControlConnectionMethod.Controls.Add(this.groupControlWifiConnection);
            this.colibriGroupControlConnectionMethod.Controls.Add(this.comboBoxEditConnectionMethod);
            this.colibriGroupControlConnectionMethod.Name = "colibriGroupControlConnectionMethod";
            // 
            // groupControlWifiConnection
            // 
            resources.ApplyResources(this.groupControlWifiConnection, "groupControlWifiConnection");
            this.groupControlWifiConnection.Controls.Add(this.buttonSaveWifiConnection);
            this.groupControlWifiConnection.Controls.Add(this.labelDeviceIpAddress);
            this.groupControlWifiConnection.Controls.Add(this.richTextBoxIPAddress);
            this.groupControlWifiConnection.Name = "groupControlWifiConnection";
            // 
            // buttonSaveWifiConnection
            // 
            resources.ApplyResources(this.buttonSaveWifiConnection, "buttonSaveWifiConnection");
            this.buttonSaveWifiConnection.Name = "buttonSaveWifiConnection";
            this.buttonSaveWifiConnection.Click += new System.EventHandler(this.buttonCreateWifiConnection_Click);
            // 
            // labelDeviceIpAddress
            // 
            resources.ApplyResources(this.labelDeviceIpAddress, "labelDeviceIpAddress");
            this.labelDeviceIpAddress.Name = "labelDeviceIpAddress";
            // 
            // richTextBoxIPAddress
            // 
            resources.ApplyResources(this.richTextBoxIPAddress, "richTextBoxIPAddress");
            this.richTextBoxIPAddress.DetectUrls = false;
            this.richTextBoxIPAddress.Name = "richTextBoxIPAddress";
            this.richTextBoxIPAddress.TextChanged += new System.EventHandler(this.richTextBoxIPAddress_TextChanged);
            this.richTextBoxIPAddress.Validating += new System.ComponentModel.CancelEventHandler(this.richTextBoxIPAddress_Validating);
            // 
            // comboBoxEditConnectionMethod
            // 
            resources.ApplyResources(this.comboBoxEditConnectionMethod, "comboBoxEditConnectionMethod");
            this.comboBoxEditConnectionMethod.Name = "comboBoxEditConnectionMethod";
            this.comboBoxEditConnectionMethod.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditConnectionMethod.Properties.Buttons"))))});
            this.comboBoxEditConnectionMethod.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditConnectionMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditConnectionMethod_SelectedIndexChanged);
            // 
            // labelPatchCount
            // 
            resources.ApplyResources(this.labelPatchCount, "labelPatchCount");
            this.labelPatchCount.Name = "labelPatchCount";
            // 
            // groupControlScanningMode
            // 
            resources.ApplyResources(this.groupControlScanningMode, "groupControlScanningMode");
            this.groupControlScanningMode.Controls.Add(this.labelPatchWidth);
            this.groupControlScanningMode.Controls.Add(this.spinEditPatchWidth);
            this.groupControlScanningMode.Controls.Add(this.spinEditPatchCount);
            this.groupControlScanningMode.Controls.Add(this.labelPatchCount);
            this.groupControlScanningMode.Controls.Add(this.radioGroupScanMode);
            this.groupControlScanningMode.Name = "groupControlScanningMode";
            // 
            // labelPatchWidth
            // 
            resources.ApplyResources(this.labelPatchWidth, "labelPatchWidth");
            this.labelPatchWidth.Name = "labelPatchWidth";
            // 
            // spinEditPatchWidth
            // 
            resources.ApplyResources(this.spinEditPatchWidth, "spinEditPatchWidth");
            this.spinEditPatchWidth.DoubleValue = 5D;
            this.spinEditPatchWidth.IntValue = 5;
            this.spinEditPatchWidth.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditPatchWidth.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditPatchWidth.Name = "spinEditPatchWidth";
            this.spinEditPatchWidth.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinEditPatchWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditPatchWidth.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditPatchWidth.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditPatchWidth.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditPatchWidth.EditValueChanged += new System.EventHandler(this.spinEditPatchWidth_EditValueChanged);
            // 
            // spinEditPatchCount
            // 
            resources.ApplyResources(this.spinEditPatchCount, "spinEditPatchCount");
            this.spinEditPatchCount.DoubleValue = 1D;
            this.spinEditPatchCount.IntValue = 1;
            this.spinEditPatchCount.MaxValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditPatchCount.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditPatchCount.Name = "spinEditPatchCount";
            this.spinEditPatchCount.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinEditPatchCount.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditPatchCount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditPatchCount.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditPatchCount.Properties.IsFloatValue = false;
            this.spinEditPatchCount.Properties.Mask.EditMask = resources.GetString("spinEditPatchCount.Properties.Mask.EditMask");
            this.spinEditPatchCount.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditPatchCount.EditValueChanged += new System.EventHandler(this.spinEditPatchCount_EditValueChanged);
            // 
            // radioGroupScanMode
            // 
            resources.ApplyResources(this.radioGroupScanMode, "radioGroupScanMode");
            this.radioGroupScanMode.Name = "radioGroupScanMode";
            this.radioGroupScanMode.Properties.Appearance.BackColor = global::System.Drawing.Color.Transparent;
            this.radioGroupScanMode.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupScanMode.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupScanMode.Properties.Columns = 1;
            this.radioGroupScanMode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupScanMode.Properties.Items"), resources.GetString("radioGroupScanMode.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupScanMode.Properties.Items2"), resources.GetString("radioGroupScanMode.Properties.Items3"))});
            this.radioGroupScanMode.SelectedIndexChanged += new System.EventHandler(this.radioGroupScanMode_SelectedIndexChanged);
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControlPermission);
            this.Controls.Add(this.groupControlScanningMode);
            this.Controls.Add(this.colibriGroupControlConnectionMethod);
            this.Controls.Add(this.colibriGroupControlMeasurementCondition);
            this.Controls.Add(this.colibriGroupControlStandardLibrary);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlStandardLibrary)).EndInit();
            this.colibriGroupControlStandardLibrary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLibrary.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlMeasurementCondition)).EndInit();
            this.colibriGroupControlMeasurementCondition.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMeasCondition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlConnectionMethod)).EndInit();
            this.colibriGroupControlConnectionMethod.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlWifiConnection)).EndInit();
            this.groupControlWifiConnection.ResumeLayout(false);
            this.groupControlWifiConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditConnectionMethod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlScanningMode)).EndInit();
            this.groupControlScanningMode.ResumeLayout(false);
            this.groupControlScanningMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPatchWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPatchCount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupScanMode.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
