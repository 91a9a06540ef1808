/*
 * Edits a device's WLAN settings in a dialog whose OK button becomes enabled only when the entered
 * data passes checks. The public properties let a caller preload values into the controls and read
 * them back. The private fields keep the last typed password, IP address and netmask while their
 * boxes are read-only. Each change handler adjusts which controls can be edited and then calls
 * CheckDataValidity. The search button either scans for networks through the device service
 * connection or sends ad-hoc settings to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;
using Zalterix.ZalterixDeviceService;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;

namespace VeldeVan;

public class WiFiSetup : WindowsFormView
{
    /// <summary>
    /// Last password typed into an editable box. It is put back into the box when the security mode
    /// leaves index 0.
    /// </summary>
    private string password = "";
	private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

	/// <summary>
	/// Last static IP address and netmask. They survive while the boxes show the auto-detect text,
	/// so switching back to static restores them.
	/// </summary>
	private string wiFiAddress = "";
    private string netMask = "";

    private IContainer components;
    private CheckEdit m_chkMaskPassword;
    private LabelControl labelWLANSettings;
    private LabelControl labelIPAddress;
    private LabelControl labelNetworkType;
    private LabelControl labelSSID;
    private LabelControl labelDHCPMode;
    private TextEdit m_tbIPAddress;
    private ComboBoxEdit m_cboDHCPMode;
    private TextEdit m_tbNetmask;
    private LabelControl labelNetmask;
    private TextEdit m_tbPassword;
    private LabelControl labelPassword;
    private ComboBoxEdit m_cboSecurityMode;
    private LabelControl labelSecurityMode;
    private SimpleButton buttonOK;
    private SimpleButton buttonCancel;
    private SimpleButton buttonSearchWLans;
    private ComboBoxEdit m_cboSSID;
    private RadioGroup radioGroupNetworkType;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Password
    {
        get => password;
        set
        {
            // The field is set before the box, so the box's TextChanged handler copies the same
            // value again or, if read-only, leaves the field alone.
            password = value;
            m_tbPassword.Text = password;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string WiFiIpAddress
    {
        get => wiFiAddress;
        set
        {
            wiFiAddress = value;
            m_tbIPAddress.Text = wiFiAddress;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string NetMask
    {
        get => netMask;
        set
        {
            netMask = value;
            m_tbNetmask.Text = netMask;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string NetworkType
    {
        // Returns the value string of the selected radio item. The setter maps "Infrastructure" to
        // index 0 and any other string to index 1.
        get =>  Convert.ToString(radioGroupNetworkType.EditValue);
        set
        {
	        if (value == null)
		        throw new ArgumentNullException(nameof(value));

	        radioGroupNetworkType.SelectedIndex = (value == "Infrastructure") ? 0 : 1;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DhcpMode
    {
        // Index 1 means automatic addressing and index 0 means static, matching CheckDataValidity
        // and the DHCP handler.
        get => m_cboDHCPMode.SelectedIndex == 1;
        set => m_cboDHCPMode.SelectedIndex = value ? 1 : 0;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Ssid
    {
        get => m_cboSSID.Text;
        set => m_cboSSID.Text = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string SecurityMode
    {
        get => m_cboSecurityMode.Text;
        set => m_cboSecurityMode.Text = value;
    }

    private TDServiceConnection TdConn { get; set; }
    
    public WiFiSetup(ISpectroMessageBoxHelper aSpectroMessageBoxHelper, TDServiceConnection tdServiceConnection)
    {
	    spectroMessageBoxHelper = aSpectroMessageBoxHelper;

	    TdConn = tdServiceConnection;

	    InitializeComponent();
        // Runs after InitializeComponent so every control exists, which makes OK's first state
        // match the initial texts.
        CheckDataValidity();
    }

    private void radioGroupNetworkType_SelectedIndexChanged(object sender, EventArgs e)
    {
        NetworkType = Convert.ToString(radioGroupNetworkType.EditValue);
        // Forcing both combos to index 0 fires their own handlers. Static makes IP and netmask
        // editable, and security index 0 empties the password and makes it read-only.
        if (NetworkType != "Infrastructure")    // if ad-hoc networking is selected:
        {
            m_cboDHCPMode.SelectedIndex = 0;    // static IP address
            m_cboDHCPMode.Enabled = false;

            m_cboSecurityMode.SelectedIndex = 0;    // none
            m_cboSecurityMode.Enabled = false;

            buttonSearchWLans.Text = TextRes.SET_NOW;
        }
        else
        {
	        m_cboDHCPMode.Enabled = true;
	        m_cboSecurityMode.Enabled = true;

            buttonSearchWLans.Text = TextRes.SEARCH;
        }

        CheckDataValidity();
    }

    private void m_cboDHCPMode_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 is static addressing. The saved values are written back while the boxes are
        // still read-only, so the TextChanged handlers don't reassign the fields.
        if (m_cboDHCPMode.SelectedIndex == 0)
        {
            m_tbIPAddress.Text = wiFiAddress;
            m_tbIPAddress.Properties.ReadOnly = false;

            m_tbNetmask.Text = netMask;
            m_tbNetmask.Properties.ReadOnly = false;
        }
        else
        {
	        // ReadOnly is set before the placeholder text, so the TextChanged handlers keep the
	        // saved static values instead of storing the auto-detect text.
	        m_tbIPAddress.Properties.ReadOnly = true;
	        m_tbIPAddress.Text = TextRes.AUTO_DETECT;

	        m_tbNetmask.Properties.ReadOnly = true;
	        m_tbNetmask.Text = TextRes.AUTO_DETECT;
        }

        CheckDataValidity();
    }

    private void m_txtIPAddress_TextChanged(object sender, EventArgs e)
    {
        // The read-only check keeps auto-detect text out of wiFiAddress.
        if (!m_tbIPAddress.Properties.ReadOnly)
        {
            wiFiAddress = m_tbIPAddress.Text;
        }

        CheckDataValidity();
    }

    private void m_txtNetmask_TextChanged(object sender, EventArgs e)
    {
        if (!m_tbNetmask.Properties.ReadOnly)
        {
            netMask = m_tbNetmask.Text;
        }

        CheckDataValidity();
    }

    private void m_chkMaskPassword_CheckedChanged(object sender, EventArgs e)
    {
	    // Checked means the characters are masked.
	    m_tbPassword.Properties.UseSystemPasswordChar = m_chkMaskPassword.Checked;        
    }

    private void m_cboSecurityMode_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (m_cboSecurityMode.SelectedIndex == 0)
        {
            // ReadOnly comes first so that emptying the box does not wipe the saved password,
            // which stays available if another mode is picked.
            m_tbPassword.Properties.ReadOnly = true;
            m_tbPassword.Text = "";
        }
        else
        {
            // Text is restored before editing is enabled, so the handler does not copy it again.
            m_tbPassword.Text = password;
            m_tbPassword.Properties.ReadOnly = false;
        }
        CheckDataValidity();
    }

    private void m_txtPassword_TextChanged(object sender, EventArgs e)
    {
        if (!m_tbPassword.Properties.ReadOnly)
        {
            password = m_tbPassword.Text;
        }
        CheckDataValidity();
    }

    private void CheckDataValidity()
    {
        bool isValid = true;
        if (m_cboDHCPMode.SelectedIndex == 0) // if static IP address:
        {
	        isValid = IPAddress.TryParse(m_tbIPAddress.Text, out _);
            isValid = isValid && IPAddress.TryParse(m_tbNetmask.Text, out _);
        }
        isValid = isValid && (m_cboSSID.Text != "");
        buttonOK.Enabled = isValid;
    }

    private void m_comboSSID_TextChanged(object sender, EventArgs e)
    {
        CheckDataValidity();
    }

    private void buttonSearchWLans_Click(object sender, EventArgs e)
    {
        if (Convert.ToString(radioGroupNetworkType.EditValue) == "Infrastructure")
        {
            // The scan runs synchronously on the UI thread, so the button is disabled and a wait
            // cursor is shown until the end of the branch.
            buttonSearchWLans.Enabled = false;
            Cursor currentCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            // The list is cleared before querying, so a failed scan leaves it empty.
            m_cboSSID.Properties.Items.Clear();
            string result = TdConn.GetProperty("WiFiScan");
            // Any reply containing "error" in any letter case counts as a failed scan.
            if (!result.ToUpperInvariant().Contains("ERROR"))
            {
                string[] wifiEntries = result.Split(new[] {'\t'});  // split tab-separated list of found SSIDs
                m_cboSSID.Properties.Items.BeginUpdate();
                foreach (string entry in wifiEntries)
                {
                    // Example: "NetA;ModeX" gives ["NetA","ModeX"], and NetA is listed only if the
                    // security combo text equals "ModeX". Entries with fewer than two tokens are
                    // skipped.
                    string[] tokens = entry.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    // we're just filtering according the selected security mode, since we don't know if it needs Ad-Hoc mode
                    if (tokens.Length > 1 && tokens[1] == m_cboSecurityMode.Text)
                        m_cboSSID.Properties.Items.Add(tokens[0]);
                }
                m_cboSSID.Properties.Items.EndUpdate();
            }
            // Selecting the first entry sets the SSID text, which fires the validity check.
            if (m_cboSSID.Properties.Items.Count > 0)
                m_cboSSID.SelectedIndex = 0;

            Cursor = currentCursor;
            buttonSearchWLans.Enabled = true;
        }
        else    // this is Ad-hoc networking:
        {
            // The type, SSID and password are sent first, then the adapter is turned off and on so
            // the new settings are applied.
            TdConn.SetProperty("DeviceWiFiNetworkType", Convert.ToString(radioGroupNetworkType.EditValue));
            TdConn.SetProperty("WiFiSSID", m_cboSSID.Text);
            TdConn.SetProperty("DeviceWiFiPassword", m_tbPassword.Text);    // always ""
            TdConn.SetProperty("DeviceWiFiEnable", "False");    // this is required to disconnect from a conventional WiFi network if one is connected
            Thread.Sleep(500);  // give WGIPC time to finish the previous command
            TdConn.SetProperty("DeviceWiFiEnable", "True");

			// The message names the SSID the user must connect to manually.
			string infoMsg = "Connect WLan-Adapter with SSID '" + m_cboSSID.Text + "'" + Environment.NewLine +
							 "and make sure Ad-Hoc connection is established before continuing." + Environment.NewLine +
							 "Make sure to assign the correct IP address and Subnet mask values.";
			spectroMessageBoxHelper.InformationWithCaption(infoMsg, SpectroLiteralsResx.Information);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls from the form's resources. The IP, netmask and password boxes start
    /// read-only, and the handlers are wired here, so later changes cascade through them.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(WiFiSetup));
        m_chkMaskPassword = new CheckEdit();
        labelWLANSettings = new LabelControl();
        labelIPAddress = new LabelControl();
        labelNetworkType = new LabelControl();
        labelSSID = new LabelControl();
        labelDHCPMode = new LabelControl();
        m_tbIPAddress = new TextEdit();
        m_cboDHCPMode = new ComboBoxEdit();
        m_tbNetmask = new TextEdit();
        labelNetmask = new LabelControl();
        m_tbPassword = new TextEdit();
        labelPassword = new LabelControl();
        m_cboSecurityMode = new ComboBoxEdit();
        labelSecurityMode = new LabelControl();
        buttonOK = new SimpleButton();
        buttonCancel = new SimpleButton();
        buttonSearchWLans = new SimpleButton();
        m_cboSSID = new ComboBoxEdit();
        radioGroupNetworkType = new RadioGroup();
        ((ISupportInitialize)radioGroupNetworkType.Properties).BeginInit();
        SuspendLayout();
        //
        // m_chkMaskPassword
        //
        resources.ApplyResources(m_chkMaskPassword, "m_chkMaskPassword");
        m_chkMaskPassword.BackColor = Color.Transparent;
        m_chkMaskPassword.Checked = true;
        m_chkMaskPassword.CheckState = CheckState.Checked;
        m_chkMaskPassword.Name = "m_chkMaskPassword";
        m_chkMaskPassword.CheckedChanged += m_chkMaskPassword_CheckedChanged;
        //
        // labelWLANSettings
        //
        labelWLANSettings.Appearance.BackColor = (Color)resources.GetObject("labelWLANSettings.Appearance.BackColor");
        labelWLANSettings.Appearance.Font = (Font)resources.GetObject("labelWLANSettings.Appearance.Font");
        resources.ApplyResources(labelWLANSettings, "labelWLANSettings");
        labelWLANSettings.Name = "labelWLANSettings";
        //
        // labelIPAddress
        //
        labelIPAddress.Appearance.BackColor = (Color)resources.GetObject("labelIPAddress.Appearance.BackColor");
        resources.ApplyResources(labelIPAddress, "labelIPAddress");
        labelIPAddress.Name = "labelIPAddress";
        //
        // labelNetworkType
        //
        labelNetworkType.Appearance.BackColor = (Color)resources.GetObject("labelNetworkType.Appearance.BackColor");
        resources.ApplyResources(labelNetworkType, "labelNetworkType");
        labelNetworkType.Name = "labelNetworkType";
        //
        // labelSSID
        //
        labelSSID.Appearance.BackColor = (Color)resources.GetObject("labelSSID.Appearance.BackColor");
        resources.ApplyResources(labelSSID, "labelSSID");
        labelSSID.Name = "labelSSID";
        //
        // labelDHCPMode
        //
        labelDHCPMode.Appearance.BackColor = (Color)resources.GetObject("labelDHCPMode.Appearance.BackColor");
        resources.ApplyResources(labelDHCPMode, "labelDHCPMode");
        labelDHCPMode.Name = "labelDHCPMode";
        //
        // m_tbIPAddress
        //
        resources.ApplyResources(m_tbIPAddress, "m_tbIPAddress");
        m_tbIPAddress.Name = "m_tbIPAddress";
        m_tbIPAddress.Properties.ReadOnly = true;
        m_tbIPAddress.TextChanged += m_txtIPAddress_TextChanged;
        //
        // m_cboDHCPMode
        //
        m_cboDHCPMode.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        resources.ApplyResources(m_cboDHCPMode, "m_cboDHCPMode");
        m_cboDHCPMode.Properties.Items.AddRange(new object[]
        {
            resources.GetString("m_cboDHCPMode.Items"),
            resources.GetString("m_cboDHCPMode.Items1")
        });
        m_cboDHCPMode.Name = "m_cboDHCPMode";
        m_cboDHCPMode.SelectedIndexChanged += m_cboDHCPMode_SelectedIndexChanged;
        //
        // m_tbNetmask
        //
        resources.ApplyResources(m_tbNetmask, "m_tbNetmask");
        m_tbNetmask.Name = "m_tbNetmask";
        m_tbNetmask.Properties.ReadOnly = true;
        m_tbNetmask.TextChanged += m_txtNetmask_TextChanged;
        //
        // labelNetmask
        //
        labelNetmask.Appearance.BackColor = (Color)resources.GetObject("labelNetmask.Appearance.BackColor");
        resources.ApplyResources(labelNetmask, "labelNetmask");
        labelNetmask.Name = "labelNetmask";
        //
        // m_tbPassword
        //
        resources.ApplyResources(m_tbPassword, "m_tbPassword");
        m_tbPassword.Name = "m_tbPassword";
        m_tbPassword.Properties.ReadOnly = true;
        m_tbPassword.Properties.UseSystemPasswordChar = true;
        m_tbPassword.TextChanged += m_txtPassword_TextChanged;
        //
        // labelPassword
        //
        labelPassword.Appearance.BackColor = (Color)resources.GetObject("labelPassword.Appearance.BackColor");
        resources.ApplyResources(labelPassword, "labelPassword");
        labelPassword.Name = "labelPassword";
        //
        // m_cboSecurityMode
        //
        m_cboSecurityMode.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        resources.ApplyResources(m_cboSecurityMode, "m_cboSecurityMode");
        m_cboSecurityMode.Properties.Items.AddRange(new object[]
        {
            resources.GetString("m_cboSecurityMode.Items"),
            resources.GetString("m_cboSecurityMode.Items1"),
            resources.GetString("m_cboSecurityMode.Items2"),
            resources.GetString("m_cboSecurityMode.Items3")
        });
        m_cboSecurityMode.Name = "m_cboSecurityMode";
        m_cboSecurityMode.SelectedIndexChanged += m_cboSecurityMode_SelectedIndexChanged;
        //
        // labelSecurityMode
        //
        labelSecurityMode.Appearance.BackColor = (Color)resources.GetObject("labelSecurityMode.Appearance.BackColor");
        resources.ApplyResources(labelSecurityMode, "labelSecurityMode");
        labelSecurityMode.Name = "labelSecurityMode";
        //
        // buttonOK
        //
        buttonOK.DialogResult = DialogResult.OK;
        resources.ApplyResources(buttonOK, "buttonOK");
        buttonOK.Name = "buttonOK";
        //
        // buttonCancel
        //
        buttonCancel.DialogResult = DialogResult.Cancel;
        resources.ApplyResources(buttonCancel, "buttonCancel");
        buttonCancel.Name = "buttonCancel";
        //
        // buttonSearchWLans
        //
        resources.ApplyResources(buttonSearchWLans, "buttonSearchWLans");
        buttonSearchWLans.Name = "buttonSearchWLans";
        buttonSearchWLans.Click += buttonSearchWLans_Click;
        //
        // m_cboSSID
        //
        resources.ApplyResources(m_cboSSID, "m_cboSSID");
        m_cboSSID.Name = "m_cboSSID";
        m_cboSSID.TextChanged += m_comboSSID_TextChanged;
        //
        // radioGroupNetworkType
        //
        resources.ApplyResources(radioGroupNetworkType, "radioGroupNetworkType");
        radioGroupNetworkType.Name = "radioGroupNetworkType";
        radioGroupNetworkType.Properties.Appearance.BackColor = (Color)resources.GetObject("radioGroupNetworkType.Properties.Appearance.BackColor");
        radioGroupNetworkType.Properties.Appearance.Options.UseBackColor = true;
        radioGroupNetworkType.Properties.BorderStyle = BorderStyles.NoBorder;
        radioGroupNetworkType.Properties.Items.AddRange(new RadioGroupItem[]
        {
            new RadioGroupItem(resources.GetString("radioGroupNetworkType.Properties.Items"), resources.GetString("radioGroupNetworkType.Properties.Items1")),
            new RadioGroupItem(resources.GetString("radioGroupNetworkType.Properties.Items2"), resources.GetString("radioGroupNetworkType.Properties.Items3"))
        });
        radioGroupNetworkType.SelectedIndexChanged += radioGroupNetworkType_SelectedIndexChanged;
        //
        // WiFiSetup
        //
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(radioGroupNetworkType);
        Controls.Add(m_cboSSID);
        Controls.Add(buttonSearchWLans);
        Controls.Add(buttonCancel);
        Controls.Add(buttonOK);
        Controls.Add(m_chkMaskPassword);
        Controls.Add(labelWLANSettings);
        Controls.Add(labelIPAddress);
        Controls.Add(labelNetworkType);
        Controls.Add(labelSSID);
        Controls.Add(labelDHCPMode);
        Controls.Add(m_tbIPAddress);
        Controls.Add(m_cboDHCPMode);
        Controls.Add(m_tbNetmask);
        Controls.Add(labelNetmask);
        Controls.Add(m_tbPassword);
        Controls.Add(labelPassword);
        Controls.Add(m_cboSecurityMode);
        Controls.Add(labelSecurityMode);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        Name = "WiFiSetup";
        ((ISupportInitialize)radioGroupNetworkType.Properties).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
