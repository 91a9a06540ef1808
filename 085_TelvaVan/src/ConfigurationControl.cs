/*
 * Binds the first row of the typed configuration data set to the DevExpress editors of this
 * control, in both directions. On Load the five lookup combo boxes are filled from the keys of the
 * conversion dictionaries and the port combo box from the port service, and then UpdateUi copies
 * the row's stored values into the editors. Each editor's change handler converts the shown text
 * or number back into the stored value, writes it to Configuration[0] and calls UpdateData, which
 * refreshes the last-calibration label, the reflectance-only editors and the instrument labels.
 * The static GetCalibrationDataRow finds, or adds, the calibration row for the current settings,
 * and NeedsCalibration uses it to decide whether calibration has expired.
 */
using System.Data;
using System.IO.Ports;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;

namespace TelvaVan;

/// <summary>
/// The GUI when editing the configuration of the AlraLio Colori5 spectrometer
/// </summary>
public partial class ConfigurationControl : ConfigurationControlBase
{
    /// <summary>
    /// Consulted in UpdateUi to decide whether the critical settings may be edited; it is set only
    /// by the two-argument constructor.
    /// </summary>
    private readonly ISpectrometerColibriPermissionValidator permissionValidator;
    /// <summary>
    /// Every handler reads and writes row 0 of its Configuration table; it is null when the
    /// constructor receives a data set of a different type.
    /// </summary>
    private readonly AlraLioI5ConfigurationDS configurationDs;

    /// <see cref="ConfigurationControlBase.ConfigurationDS"/>
    public override DataSet ConfigurationDS => configurationDs;


    /// <summary>
    /// Keys are the localized texts shown as combo items, and values are what the row stores.
    /// UpdateUi looks a key up by value with FirstOrDefault, so each value needs to be unique for
    /// that reverse lookup to pick the intended text.
    /// </summary>
    private readonly Dictionary<string, bool> simpleLookupModeConversionDictionary = new()
    {
        [SpectroLiteralsResx.REFLECTANCE] = true,
        [SpectroLiteralsResx.TRANSMISSION] = false
    };


    /// <summary>
    /// Specular codes stored in the row: 0, 1 or 2, e.g. SpecularComponent 2 selects the
    /// SPECULAR_BOTH text.
    /// </summary>
    private readonly Dictionary<string, short> simpleLookupSpecularConversionDictionary = new()
    {
        [SpectroLiteralsResx.SPECULAR_SPIN] = 0,
        [SpectroLiteralsResx.SPECULAR_SPEX] = 1,
        [SpectroLiteralsResx.SPECULAR_BOTH] = 2
    };


    /// <summary>
    /// Filter strings stored in the row's Filter column for each displayed filter text.
    /// </summary>
    private readonly Dictionary<string, string> simpleLookupFilterConversionDictionary = new()
    {
        [SpectroLiteralsResx.D65] = "d65",
        [SpectroLiteralsResx.EXCLUDED] = "exclude",
        [SpectroLiteralsResx.AdjustedPosition1] = "adj1",
        [SpectroLiteralsResx.AdjustedPosition2] = "adj2",
    };

    /// <summary>
    /// Aperture strings stored in the row's Aperture column.
    /// </summary>
    private readonly Dictionary<string, string> simpleLookupApertureConversionDictionary = new()
    {
        [SpectroLiteralsResx.AUTO] = "auto",
        [SpectroLiteralsResx.Lav] = "LAV",
        [SpectroLiteralsResx.Mav] = "MAV",
        [SpectroLiteralsResx.Sav] = "SAV"
    };

    /// <summary>
    /// Number of wavelengths stored in the row, 31 or 36.
    /// </summary>
    private readonly Dictionary<string, int> simpleLookupWavelengthsConversionDictionary = new()
    {
        [SpectroLiteralsResx.WAVELENGTHS_31] = 31,
        [SpectroLiteralsResx.WAVELENGTHS_36] = 36
    };

    /// <summary>
    /// Creates a new instance of the configuration control
    /// </summary>
    public ConfigurationControl()
    {
        // Only builds the controls; the validator and data set stay unset.
        InitializeComponent();
    }

    /// <summary>
    /// Creates a new instance of the configuration control
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="aPermissionValidator"></param>
    public ConfigurationControl(DataSet configuration, ISpectrometerColibriPermissionValidator aPermissionValidator)
    {
        permissionValidator = aPermissionValidator;
        InitializeComponent();
        // When the data set is not an AlraLioI5ConfigurationDS, this stays null and the handlers
        // that read configurationDs will throw.
        configurationDs = configuration as AlraLioI5ConfigurationDS;
    }

    /// <summary>
    /// Item lists are filled before UpdateUi so that the selections it makes refer to entries
    /// present in the lists.
    /// </summary>
    private void ConfigurationControl_Load(object sender, EventArgs e)
    {
        simpleLookupMode.Properties.Items.Clear();
        simpleLookupMode.Properties.Items.AddRange(simpleLookupModeConversionDictionary.Keys);

        simpleLookupSpecularComponent.Properties.Items.Clear();
        simpleLookupSpecularComponent.Properties.Items.AddRange(simpleLookupSpecularConversionDictionary.Keys);

        simpleLookupFilter.Properties.Items.Clear();
        simpleLookupFilter.Properties.Items.AddRange(simpleLookupFilterConversionDictionary.Keys);

        simpleLookupAperture.Properties.Items.Clear();
        simpleLookupAperture.Properties.Items.AddRange(simpleLookupApertureConversionDictionary.Keys);

        simpleLookupWavelengths.Properties.Items.Clear();
        simpleLookupWavelengths.Properties.Items.AddRange(simpleLookupWavelengthsConversionDictionary.Keys);

        // The port list replaces any earlier items, so reloading the control shows the ports
        // currently reported by the service.
        var comPorts = ComPortService.GetComPortsAsStrings(false);

        comboBoxEditComPort.Properties.Items.Clear();
        comboBoxEditComPort.Properties.Items.AddRange(comPorts.ToArray());

        UpdateUi();
    }

    /// <summary>
    /// Requires at least one row in the Configuration table, since it always reads index 0.
    /// </summary>
    private void UpdateUi()
    {
        var config = configurationDs.Configuration[0];

        comboBoxEditComPort.Text = config.COMPort;

        // When no value matches, FirstOrDefault yields a default pair whose Key is null, so the
        // check below leaves the current selection untouched.
        var lookupValue =
            simpleLookupModeConversionDictionary.FirstOrDefault(x => x.Value.Equals(config.Reflectance)).Key;

        if (!string.IsNullOrEmpty(lookupValue))
            simpleLookupMode.SelectedItem = lookupValue;

        lookupValue =
            simpleLookupSpecularConversionDictionary.FirstOrDefault(x => x.Value == config.SpecularComponent).Key;

        if (!string.IsNullOrEmpty(lookupValue))
            simpleLookupSpecularComponent.SelectedItem = lookupValue;

        lookupValue = simpleLookupFilterConversionDictionary.FirstOrDefault(x => x.Value == config.Filter).Key;

        if (!string.IsNullOrEmpty(lookupValue))
            simpleLookupFilter.SelectedItem = lookupValue;

        lookupValue = simpleLookupApertureConversionDictionary.FirstOrDefault(x => x.Value == config.Aperture).Key;

        if (!string.IsNullOrEmpty(lookupValue))
            simpleLookupAperture.SelectedItem = lookupValue;

        lookupValue = simpleLookupWavelengthsConversionDictionary.FirstOrDefault(x => x.Value == config.Wavelengths).Key;

        if (!string.IsNullOrEmpty(lookupValue))
            simpleLookupWavelengths.SelectedItem = lookupValue;

        // Assigning a changed value raises the editor's change event, so the matching handler
        // writes the same value back to the row and calls UpdateData.
        spinEditCalibInterval.Value = (decimal) config.CalibrationIntervallHours;
        spinEditNumberOfFlashes.Value = (decimal) config.NumberOfFlashes;
        checkEditLocalTrigger.Checked = config.LocalTrigger;
        spinEditAdj1.Value = config.Adj1Position;
        spinEditAdj2.Value = config.Adj2Position;

        // True when the validator grants EditCriticalInstrumentSettings; only then are the
        // calibration interval and wavelength editors enabled.
        var isEditingProtected = permissionValidator.HasColibriPermission(Permission.EditCriticalInstrumentSettings);
        spinEditCalibInterval.Enabled = isEditingProtected;
        simpleLookupWavelengths.Enabled = isEditingProtected;

        UpdateData();
    }

    /// <summary>
    /// If the text is not a key, for example empty, the handler returns without touching the row.
    /// </summary>
    private void simpleLookupSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!simpleLookupSpecularConversionDictionary.TryGetValue(simpleLookupSpecularComponent.Text,
                out var specular))
            return;

        configurationDs.Configuration[0].SpecularComponent = specular;

        UpdateData();
    }

    /// <summary>
    /// The port text is copied as is, with no UpdateData call, because the port plays no part in
    /// the calibration lookup or labels.
    /// </summary>
    private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e) => configurationDs.Configuration[0]
        .COMPort = comboBoxEditComPort.Text;

    private void simpleLookupFilter_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!simpleLookupFilterConversionDictionary.TryGetValue(simpleLookupFilter.Text, out var filter))
            return;

        configurationDs.Configuration[0].Filter = filter;

        UpdateData();
    }

    private void simpleLookupMode_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!simpleLookupModeConversionDictionary.TryGetValue(simpleLookupMode.Text, out var reflectance))
            return;

        configurationDs.Configuration[0].Reflectance = reflectance;

        UpdateData();
    }

    private void simpleLookupWavelengths_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!simpleLookupWavelengthsConversionDictionary.TryGetValue(simpleLookupWavelengths.Text,
                out var wavelengths))
            return;

        configurationDs.Configuration[0].Wavelengths = wavelengths;
        UpdateData();
    }

    /// <summary>
    /// Looks up the calibration row by specular component 0, filter, AperturePlate and reflectance;
    /// the specular value in the key is always 0, whatever the row's SpecularComponent is. If no
    /// row matches, one is added to the data set, so on this path the result is never null.
    /// </summary>
    internal static AlraLioI5ConfigurationDS.CalibrationDataRow GetCalibrationDataRow(AlraLioI5ConfigurationDS configDs)
    {
        var config = configDs.Configuration[0];

        var reflectance = config.Reflectance;
        var aperturePlate = config.AperturePlate;
        var filter = config.Filter;

        var calibrationData = configDs.CalibrationData.FindBySpecularComponentFilterAperturePlateReflectance(
            (short)0,
            filter,
            aperturePlate,
            reflectance);

        if (calibrationData != null)
            return calibrationData;

        calibrationData = configDs.CalibrationData.AddCalibrationDataRow(
            reflectance,
            aperturePlate,
            filter,
            (short)0,
            default);

        // A new row is marked as never calibrated, so NeedsCalibration returns true for it and
        // UpdateData shows the unknown text in red.
        calibrationData.SetLastCalibrationDateNull();
        return calibrationData;
    }

    /// <summary>
    /// True when there is no calibration date, or when the interval is above zero and the elapsed
    /// hours exceed it. With an interval of 24 and a calibration 30 hours ago, 30 &gt; 24 gives
    /// true; an interval of 0 never expires. The elapsed time is taken from UtcNow.
    /// </summary>
    public static bool NeedsCalibration(AlraLioI5ConfigurationDS configDs)
    {
        var config = configDs.Configuration[0];
        var calibrationData = GetCalibrationDataRow(configDs);

        if (calibrationData is null || calibrationData.IsLastCalibrationDateNull())
            return true;

        return config.CalibrationIntervallHours > 0
               && DateTime.UtcNow.Subtract(calibrationData.LastCalibrationDate).TotalHours >
               config.CalibrationIntervallHours;
    }


    /// <summary>
    /// The editor limits the interval to whole hours up to 999.
    /// </summary>
    private void spinEditCalibInterval_EditValueChanged(object sender, EventArgs e)
    {
        configurationDs.Configuration[0].CalibrationIntervallHours = (double) spinEditCalibInterval.Value;
        UpdateData();
    }

    private void spinEditAdj1_EditValueChanged(object sender, EventArgs e)
    {
        configurationDs.Configuration[0].Adj1Position = (int) spinEditAdj1.Value;
        UpdateData();
    }

    private void spinEditAdj2_EditValueChanged(object sender, EventArgs e)
    {
        configurationDs.Configuration[0].Adj2Position = (int) spinEditAdj2.Value;
        UpdateData();
    }

    /// <summary>
    /// The editor keeps the flash count between 1 and 9.
    /// </summary>
    private void spinEditNumberOfFlashes_EditValueChanged(object sender, EventArgs e)
    {
        configurationDs.Configuration[0].NumberOfFlashes = (int) spinEditNumberOfFlashes.Value;
        UpdateData();
    }

    private void checkEditLocalTrigger_CheckedChanged(object sender, EventArgs e)
    {
        configurationDs.Configuration[0].LocalTrigger = checkEditLocalTrigger.Checked;
        UpdateData();
    }

    /// <summary>
    /// Because it calls GetCalibrationDataRow, a settings change with no matching calibration row
    /// adds one to the data set. The label is red when the date is unknown or expired, otherwise it
    /// takes labelControl2's color, using the same expiry rule as NeedsCalibration.
    /// </summary>
    private void UpdateData()
    {
        var config = configurationDs.Configuration[0];
        var calibrationData = GetCalibrationDataRow(configurationDs);

        if (calibrationData is null || calibrationData.IsLastCalibrationDateNull())
        {
            labelLastCalibration.Text = SpectroLiteralsResx.UNKNOWN;
            labelLastCalibration.Appearance.ForeColor = Color.Red;
        }
        else
        {
            // Date and time are formatted in the current culture and joined by a single space.
            labelLastCalibration.Text = calibrationData.LastCalibrationDate.ToShortDateString()
                                        + ' ' +
                                        calibrationData.LastCalibrationDate.ToShortTimeString();

            if (config.CalibrationIntervallHours > 0
                && DateTime.UtcNow.Subtract(calibrationData.LastCalibrationDate).TotalHours >
                config.CalibrationIntervallHours)
                labelLastCalibration.Appearance.ForeColor = Color.Red;
            else
                labelLastCalibration.Appearance.ForeColor = labelControl2.Appearance.ForeColor;
        }

        // adjust components depending on measurement type (Reflectance / Transmission)
        var isReflectance = config.Reflectance;

        // Aperture and specular component can only be edited in reflectance mode; in transmission
        // mode they are disabled but keep their stored values.
        simpleLookupAperture.Enabled = isReflectance;
        simpleLookupSpecularComponent.Enabled = isReflectance;

        labelInstrumentType.Text = config.InstrumentType;
        labelSerialNumber.Text = config.SerialNumber;
    }

    /// <summary>
    /// On failure the editors are left as they are; on success every editor is reloaded from the
    /// row and the labels are refreshed.
    /// </summary>
    internal void PostCheckConnection(bool success)
    {
        if (!success)
            return;

        // only update ui, if we succeed on getting more accurate spectrometer information
        UpdateUi();
        UpdateData();
    }

    /// <summary>
    /// Ignores texts that are not keys; otherwise stores the aperture string and refreshes the
    /// labels.
    /// </summary>
    private void simpleLookupAperture_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!simpleLookupApertureConversionDictionary.TryGetValue(simpleLookupAperture.Text, out var aperture))
            return;

        configurationDs.Configuration[0].Aperture = aperture;
        UpdateData();
    }
}
