/*
 * Binds an editing panel to the first row of a CmM6Config data set and to the driver of the form
 * that hosts it. On Load it fills the spectrum-format and illumination-direction radio groups and
 * the COM port list, selecting each from the row or a default when the field is null. Each
 * selection change writes straight back into the row, so ConfigurationDS returns the edits with no
 * separate save step. The two delete buttons reach the driver through the containing form and
 * report the outcome in a message box.
 */
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using System;
using System.Data;
using System.Linq;
using Selratia.Spectrometer.Windows.OnTheWayOut;
using Constants = Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;

namespace KonicaMinoltaCmM6;

public partial class ConfigurationControl : ConfigurationControlBase
{
    private readonly CmM6Config configuration;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

    /// <summary>
    /// Leaves configuration and the message helper unset, so Load and the button handlers need the
    /// other constructor.
    /// </summary>
    public ConfigurationControl() => InitializeComponent();

    public ConfigurationControl(DataSet configuration,
        ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
    {
        spectroMessageBoxHelper = aSpectroMessageBoxHelper;
        InitializeComponent();
        // The data set must be a CmM6Config; otherwise the cast yields null and every
        // ConfigurationRow access fails.
        this.configuration = configuration as CmM6Config;
    }

    public override DataSet ConfigurationDS => configuration;

    /// <summary>
    /// Returns null when the control is not on an IHasSpectroDriverForm or the form's driver is
    /// another type; callers treat null as failure.
    /// </summary>
    private KonicaMinoltaCmM6SpectroDriver GetDriver()
    {
        if (FindForm() is IHasSpectroDriverForm form)
        {
            return form.Driver as KonicaMinoltaCmM6SpectroDriver;
        }
        return null;
    }

    private void ConfigurationControl_Load(object sender, EventArgs e)
    {
        //spectrum format radio group
        radioGroupSpectrumFormat.Properties.BeginUpdate();
        radioGroupSpectrumFormat.Properties.Items.AddRange(new[]
        {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(Constants.SpectrumFormat.R3801036, Constants.SpectrumFormat.R3801036.ToString()),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(Constants.SpectrumFormat.R4001031, Constants.SpectrumFormat.R4001031.ToString())
        });
        // A null ValuesCount selects R3801036; otherwise the stored count is mapped back to its
        // format.
        radioGroupSpectrumFormat.EditValue = ConfigurationRow.IsValuesCountNull() ? Constants.SpectrumFormat.R3801036 : Constants.SpectrumFormat.GetSpectrumFormatByValuesCount(ConfigurationRow.ValuesCount);
        radioGroupSpectrumFormat.Properties.EndUpdate();

        //illumination direction
        radioGroupIlluminationDirection.Properties.BeginUpdate();
        // The item values 0, 1 and 2 are the integers stored in IlluminationDirection, and a null
        // field selects 2.
        radioGroupIlluminationDirection.Properties.Items.AddRange(new[]
        {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, TextRes.LeftDirection),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, TextRes.RightDirection),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, TextRes.DoublePath), //double path
        });

        radioGroupIlluminationDirection.EditValue = ConfigurationRow.IsIlluminationDirectionNull() ? 2 : ConfigurationRow.IlluminationDirection;
        radioGroupIlluminationDirection.Properties.EndUpdate();

        //find all COM ports on computer
        var serialPortNames = ComPortService.GetComPortsAsStrings(false);
        comboBoxEditComPort.Properties.Items.Clear();
        comboBoxEditComPort.Properties.Items.AddRange(serialPortNames.ToArray<object>());
        // "Auto" is inserted after the port names so it sits first; a null ComPort selects it, and
        // choosing it saves the literal string "Auto".
        comboBoxEditComPort.Properties.Items.Insert(0, "Auto");
        comboBoxEditComPort.EditValue = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;
    }

    /// <summary>
    /// All reads and writes go to row 0, so the Configuration table must hold at least one row.
    /// </summary>
    private CmM6Config.ConfigurationRow ConfigurationRow => configuration.Configuration[0];

    private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
    {
        ConfigurationRow.ComPort = comboBoxEditComPort.EditValue.ToString();
    }

    private void radioGroupSpectrumFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The pattern check skips the write when EditValue is not a SpectrumFormat, such as null.
        if (radioGroupSpectrumFormat.EditValue is Constants.SpectrumFormat sf)
        {
            ConfigurationRow.ValuesCount = sf.ValuesCount;
        }
    }

    private void buttonDeleteStandards_Click(object sender, EventArgs e)
    {
        var driver = GetDriver();
        // With no driver the condition short-circuits, so DeleteStandards is not called and the
        // error message shows.
        if (driver != null && driver.DeleteStandards())
        {
            spectroMessageBoxHelper.InformationWithCaption(TextRes.DeleteStandardsComplete, SpectroLiteralsResx.Information);
        }
        else
        {
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.DeleteStandardsFailed, SpectroLiteralsResx.ERROR);
        }
    }

    private void simpleButtonDeleteSamples_Click(object sender, EventArgs e)
    {
        var driver = GetDriver();
        if (driver != null && driver.DeleteSamples())
        {
            spectroMessageBoxHelper.InformationWithCaption(TextRes.DeleteSamplesComplete, SpectroLiteralsResx.Information);
        }
        else
        {
            spectroMessageBoxHelper.ErrorWithCaption(TextRes.DeleteSamplesFailed, SpectroLiteralsResx.ERROR);
        }
    }

    private void radioGroupIlluminationDirection_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The direct cast needs EditValue to be a boxed int, which the items added in Load supply.
        int selectedDirection = (int)radioGroupIlluminationDirection.EditValue;

        ConfigurationRow.IlluminationDirection = selectedDirection;
    }
}
