/*
 * Binds a settings panel to the first row of the Configuration table of a ColorEyeConfigurationDS.
 * On load it fills the COM port list from the serial port service, adds the radio choices and
 * group captions, and then shows the row's stored values. Each change handler writes the chosen
 * value straight back into that same row. The two spectrum format buttons also set the first
 * wavelength and the wavelength count.
 */
using System.Data;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace ZalleNia;

public partial class ConfigurationControl : ConfigurationControlBase
{
    /// <summary>
    /// Set only by the DataSet constructor. The parameterless constructor leaves it null.
    /// </summary>
    readonly ColorEyeConfigurationDS _configurationDs;

    public ConfigurationControl()
    {
        this.InitializeComponent();
    }
    public ConfigurationControl(DataSet configuration)
        : this()
    {
        // The `as` cast yields null when the passed DataSet is any other type.
        _configurationDs = configuration as ColorEyeConfigurationDS;
    }
    public override DataSet ConfigurationDS => _configurationDs;

    void ConfigurationControl_Load(object? sender, EventArgs e)
    {
        var comPorts = ComPortService.GetComPortsAsStrings(false);
        this.comboBoxEditComPort.Properties.Items.Clear();
        this.comboBoxEditComPort.Properties.Items.AddRange(comPorts.ToArray<object>());
        // Only row 0 is ever read or written, so the table must hold at least one row before the
        // control loads.
        var configuration = _configurationDs.Configuration[0];

        this.comboBoxEditComPort.EditValue = configuration.COMPort;

        // The item values are the strings stored in SpecularMode. A stored value selects an item
        // only if it equals "SCI", "SCE" or "SCISCE".
        this.radioGroupSpecularComponent.Properties.Items.AddRange([
            new("SCI", TextRes.RADIOBUTTON_SPECULAR_INCLUDED),
            new("SCE", TextRes.RADIOBUTTON_SPECULAR_EXCLUDED),
            new("SCISCE", TextRes.RADIOBUTTON_SPECULAR_INCLUDEDEXCLUDED),
        ]);
        this.radioGroupAperture.Properties.Items.AddRange([
            new("SAV", TextRes.RADIOBUTTON_APERTURE_SAV),
            new("RAV", TextRes.RADIOBUTTON_APERTURE_RAV)
        ]);
        // Boolean item values keep the handler's (bool) cast on EditValue valid.
        this.radioGroupLocalTrigger.Properties.Items.AddRange([
            new(false, TextRes.RADIOBUTTON_REMOTE),
            new(true, TextRes.RADIOBUTTON_LOCAL)
        ]);

        this.groupBoxComPort.Text = TextRes.GROUP_COMPORT;
        this.groupBoxSpecularComponent.Text = TextRes.GROUP_SPECULAR_COMPONENT;
        this.groupBoxAperture.Text = TextRes.GROUP_APERTURE;
        this.groupBoxLocalTrigger.Text = TextRes.GROUP_TRIGGER_MODE;

        this.comboBoxEditComPort.EditValue = configuration.COMPort;
        this.radioGroupSpecularComponent.EditValue = configuration.SpecularMode;
        this.radioGroupAperture.EditValue = configuration.Aperture;
        this.radioGroupLocalTrigger.EditValue = configuration.IsLocalTrigger;

        // A null format leaves both buttons unchecked. An unrecognised format falls back to
        // R4001031, which checks the 400 button. Changing Checked raises CheckedChanged, so the
        // handlers below rewrite the row with the same format values.
        this.radioButtonR380_10_36.Checked = (!configuration.IsSpectrumFormatNull()) && (SpectrumFormat.GetSpectrumFormatByEnumOrDefault(configuration.SpectrumFormat, SpectrumFormat.R4001031) == SpectrumFormat.R3801036);
        this.radioButtonR400_10_31.Checked = (!configuration.IsSpectrumFormatNull()) && (SpectrumFormat.GetSpectrumFormatByEnumOrDefault(configuration.SpectrumFormat, SpectrumFormat.R4001031) == SpectrumFormat.R4001031);
    }

    void comboBoxEditComPort_SelectedIndexChanged(object? sender, EventArgs e)
    {
        _configurationDs.Configuration[0].COMPort = (string?)this.comboBoxEditComPort.EditValue;
    }
    void radioGroupSpecularComponent_SelectedIndexChanged(object? sender, EventArgs e)
    {
        _configurationDs.Configuration[0].SpecularMode = (string?)this.radioGroupSpecularComponent.EditValue;
    }
    void radioGroupAperture_SelectedIndexChanged(object? sender, EventArgs e)
    {
        _configurationDs.Configuration[0].Aperture = (string?)this.radioGroupAperture.EditValue;
    }
    void radioGroupLocalTrigger_SelectedIndexChanged(object? sender, EventArgs e)
    {
        _configurationDs.Configuration[0].IsLocalTrigger = (bool)this.radioGroupLocalTrigger.EditValue;
    }

    /// <summary>
    /// This handler also runs when the button is unchecked. The Checked test makes only the newly
    /// selected button write, for example format R4001031 with FirstWaveLength 400 and 31
    /// wavelengths.
    /// </summary>
    void radioButtonR400_10_31_CheckedChanged(object? sender, EventArgs e)
    {
        if (this.radioButtonR400_10_31.Checked)
        {
            _configurationDs.Configuration[0].SpectrumFormat = (int)SpectrumFormat.R4001031.Enum;
            _configurationDs.Configuration[0].FirstWaveLength = 400;
            _configurationDs.Configuration[0].NumberOfWaveLengths = 31;
        }
    }
    void radioButtonR380_10_36_CheckedChanged(object? sender, EventArgs e)
    {
        if (this.radioButtonR380_10_36.Checked)
        {
            _configurationDs.Configuration[0].SpectrumFormat = (int)SpectrumFormat.R3801036.Enum;
            _configurationDs.Configuration[0].FirstWaveLength = 380;
            _configurationDs.Configuration[0].NumberOfWaveLengths = 36;
        }
    }
}
