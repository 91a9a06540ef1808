using System.Data;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using KonicaMinoltaCmSdk;

namespace KonicaMinoltaCm26xxBase;

/// <summary>
/// The settings panel of the CM-26d and CM-23d drivers: one line per setting of their untyped
/// Configuration row, with the choices and defaults of the CM-26dG panel for the given instrument.
/// Settings whose column the data set lacks (the CM-23d has only port, interval and specular
/// component) get no line.
/// </summary>
public class Cm26xxConfigurationControl : ConfigurationRowControl
{
    public Cm26xxConfigurationControl(DataSet configuration, InstrumentType instrumentType)
        : base(configuration)
    {
        var columns = ConfigurationRow.Table.Columns;

        // "Auto" comes first; a null port shows as "Auto" and picking it stores the text "Auto".
        var comPorts = new[] { "Auto" }.Concat(ComPortService.GetComPortsAsStrings(true));
        AddChoice("COM port", "ComPort", comPorts, ConfigurationRow.IsNull("ComPort") ? "Auto" : (string)ConfigurationRow["ComPort"], p => p);

        // A stored interval outside the compatible list is added so it can still be shown.
        var intervals = CalibrationInterval.CompatibleElements();
        if (!ConfigurationRow.IsNull("CalibrationInterval") && !intervals.Contains((int)ConfigurationRow["CalibrationInterval"]))
        {
            intervals.Add((int)ConfigurationRow["CalibrationInterval"]);
        }
        intervals.Sort();
        AddChoice("Calibration interval (h)", "CalibrationInterval", intervals, ConfigurationRow.IsNull("CalibrationInterval") ? CalibrationInterval.Default() : (int)ConfigurationRow["CalibrationInterval"], i => i);

        AddChoice("Specular component", "SpecularComponent", MeasurementConditionScie.CompatibleElements(instrumentType),
            ConfigurationRow.IsNull("SpecularComponent") ? MeasurementConditionScie.Default(instrumentType) : MeasurementConditionScie.FromIdOrDefault((int)ConfigurationRow["SpecularComponent"], instrumentType), s => s.Id);

        if (columns.Contains("ValuesCount"))
        {
            AddChoice("Spectrum format", "ValuesCount", MeasurementSpectrumFormat.CompatibleElements(instrumentType),
                ConfigurationRow.IsNull("ValuesCount") ? MeasurementSpectrumFormat.Default(instrumentType) : MeasurementSpectrumFormat.FromValueCountOrDefault((int)ConfigurationRow["ValuesCount"], instrumentType), f => f.ValuesCount);
        }

        if (columns.Contains("UVCutoff"))
        {
            AddChoice("UV filter", "UVCutoff", MeasurementConditionUv.CompatibleElements(instrumentType),
                ConfigurationRow.IsNull("UVCutoff") ? MeasurementConditionUv.Default(instrumentType) : MeasurementConditionUv.FromIdOrDefault((string)ConfigurationRow["UVCutoff"], instrumentType), u => u.Id);
        }

        if (columns.Contains("DownloadLimitsEnabled"))
        {
            AddCheck("Download limits", "DownloadLimitsEnabled");
        }

        if (columns.Contains("UploadLimitsEnabled"))
        {
            AddCheck("Upload limits", "UploadLimitsEnabled");
        }

        if (columns.Contains("ShowInactiveGroups"))
        {
            AddCheck("Show inactive groups", "ShowInactiveGroups");
        }
    }
}
