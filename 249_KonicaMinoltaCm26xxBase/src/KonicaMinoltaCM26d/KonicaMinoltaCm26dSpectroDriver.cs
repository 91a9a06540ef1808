using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using KonicaMinoltaCm26xxBase;
using KonicaMinoltaCmSdk;
using Microsoft.Extensions.Logging;

namespace KonicaMinoltaCM26d;

/// <summary>
/// Driver of the Konica Minolta CM-26d: the CM-26dG without the gloss unit. The family's
/// behaviour is in KonicaMinoltaCm26xxBase; this class holds the settings file (one Configuration
/// row: COM port, spectrum format, calibration interval and last date, transfer options, specular
/// component, UV cut-off) and the instrument setup it asks for.
/// </summary>
public sealed class KonicaMinoltaCm26dSpectroDriver : KonicaMinoltaCm26xxBase.KonicaMinoltaCm26xxBase, ISpectroDriverV2, IHasSpectroDriverConfiguration
{
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.KonicaMinoltaCm26d;
    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public KonicaMinoltaCm26dSpectroDriver(IObjectFactory objectFactory)
        : base(objectFactory, MasterInstrumentType)
    {
        // Configuration must load before the spectrum conditions are built, since those read the
        // selected specular, format and UV settings from row 0.
        LoadConfiguration();
        InitSpectrumConditions();
    }

    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    protected override void InitSpectrumConditions()
    {
        Logger.LogDebug("Init spectrum conditions.");
        SpectrumConditions.Clear();

        ToColibriEnumsConverter.GetGeometryTypeAndSpecularComponent(SelectedMeasurementConditionScie(), out GeometryType geometryType, out SpecularType specularType);

        MeasurementSpectrumFormat format = SelectedMeasurementSpectrumFormat();

        // Exactly one reflectance condition exists after Clear, built from the current
        // configuration; an unknown serial number is stored as an empty string.
        SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), "Reflectance", geometryType.Code, specularType.SpecularTypeCode, format.FirstValue, format.Step, format.ValuesCount, "nm", "absolute", SpectrumOriginType.Measured, SupplierName, InstrumentType.InstrumentId, InstrumentSerialNumber?.ToString() ?? string.Empty, string.Empty, MeasurementArea.Default(InstrumentType).Id, SelectedMeasurementConditionUv().CutOff, 2);
    }

    /// <summary>
    /// Merged into the existing dataset, so holders of it still see current data; the spectrum
    /// conditions are rebuilt on every assignment.
    /// </summary>
    public DataSet ConfigurationDS
    {
        get => configurationDs;
        set
        {
            if (!ReferenceEquals(configurationDs, value))
            {
                configurationDs.Clear();
                if (value != null)
                {
                    configurationDs.Merge(value);
                }
            }

            InitSpectrumConditions();
        }
    }

    private DataSet configurationDs;

    private void LoadConfiguration()
    {
        try
        {
            Logger.LogDebug("Loading configuration.");
            string filename = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            configurationDs = CreateConfigurationDs();
            if (File.Exists(filename))
            {
                Logger.LogDebug("Loading configuration from file.");
                configurationDs.ReadXml(filename);
            }

            // A file that exists but holds no Configuration row is treated like a missing file, so
            // later code can rely on row 0.
            if (configurationDs.Tables["Configuration"].Rows.Count < 1)
            {
                CreateDefaultConfiguration();
            }
        }
        catch (Exception ex)
        {
            Logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
            CreateDefaultConfiguration();
        }
    }

    private static DataSet CreateConfigurationDs()
    {
        var dataSet = new DataSet("Cm26dConfig") { Namespace = "http://tempuri.org/Cm26dConfig.xsd" };
        var configuration = dataSet.Tables.Add("Configuration");
        configuration.Columns.Add("ComPort", typeof(string));
        configuration.Columns.Add("ValuesCount", typeof(int));
        configuration.Columns.Add("CalibrationInterval", typeof(int));
        configuration.Columns.Add("LastCalTrans", typeof(DateTime));
        configuration.Columns.Add("DownloadLimitsEnabled", typeof(bool));
        configuration.Columns.Add("UploadLimitsEnabled", typeof(bool));
        configuration.Columns.Add("ShowInactiveGroups", typeof(bool));
        configuration.Columns.Add("SpecularComponent", typeof(int));
        configuration.Columns.Add("UVCutoff", typeof(string));
        return dataSet;
    }

    private void CreateDefaultConfiguration()
    {
        Logger.LogDebug("Creating default configuration.");
        configurationDs = CreateConfigurationDs();
        configurationDs.Tables["Configuration"].Rows.Add("Auto", MeasurementSpectrumFormat.Default(InstrumentType).ValuesCount, CalibrationInterval.Default(), CalibrationDate.DefaultLastCalibrationDate(), DownloadUpload.DefaultDownloadLimitsEnabled(), DownloadUpload.DefaultUploadLimitsEnabled(), DownloadUpload.DefaultShowInactiveGroups(), MeasurementConditionScie.Default(InstrumentType).Id, MeasurementConditionUv.Default(InstrumentType).Id);
    }

    /// <summary>
    /// Sets colour-only mode, SCI+SCE and the configured UV setting on the instrument. Every Set
    /// call runs even after an earlier one failed, so all device messages are shown in one box.
    /// </summary>
    protected override bool CheckInstrumentConfiguration()
    {
        bool ok = true;
        int comPort = ComPort();

        StringBuilder stringBuilder = new StringBuilder();

        MeasurementConditionMode measurementConditionMode = MeasurementConditionMode.Default(InstrumentType);

        ok &= CmSdk.SetMeasurementModeIfNotAlreadySet(out string message, measurementConditionMode.MeasCondMode, comPort);
        AppendLineIfNotEmpty(stringBuilder, message);

        // just compulsory setting for 26x measurement
        MeasurementConditionScie measurementConditionScie = MeasurementConditionScie.SciSce;

        ok &= CmSdk.SetSpecularComponentIfNotAlreadySet(out message, measurementConditionScie.MeasCondScie, comPort);
        AppendLineIfNotEmpty(stringBuilder, message);

        MeasurementConditionUv measurementConditionUv = SelectedMeasurementConditionUv();

        ok &= CmSdk.SetUvIfNotAlreadySet(out message, measurementConditionUv.MeasCondUv, comPort);
        AppendLineIfNotEmpty(stringBuilder, message);

        if (!ok)
        {
            SpectroMessageBoxHelper.InformationWithCaption(stringBuilder.ToString(), Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.Information);
        }

        return ok;
    }

    /// <summary>
    /// Each access builds a new control on the shared dataset.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl => new Cm26xxConfigurationControl(configurationDs, InstrumentType);

    /// <summary>
    /// No picture of this model ships with the part, so the settings form shows none.
    /// </summary>
    public System.Drawing.Image? InstrumentImage => null;

    public void Dispose()
    {
        DisposeBase();
    }

    /// <summary>
    /// LoadConfiguration and CreateDefaultConfiguration always leave at least one Configuration
    /// row.
    /// </summary>
    private DataRow ConfigurationRow => configurationDs.Tables["Configuration"].Rows[0];

    protected override MeasurementConditionScie SelectedMeasurementConditionScie()
    {
        if (!ConfigurationRow.IsNull("SpecularComponent"))
        {
            return MeasurementConditionScie.FromIdOrDefault((int)ConfigurationRow["SpecularComponent"], InstrumentType);
        }

        return MeasurementConditionScie.Default(InstrumentType);
    }

    protected override MeasurementSpectrumFormat SelectedMeasurementSpectrumFormat()
    {
        // A missing value count falls back to 36 before looking up the format.
        return MeasurementSpectrumFormat.FromValueCountOrDefault(ConfigurationRow.IsNull("ValuesCount") ? 36 : (int)ConfigurationRow["ValuesCount"], InstrumentType);
    }

    private MeasurementConditionUv SelectedMeasurementConditionUv()
    {
        if (!ConfigurationRow.IsNull("UVCutoff"))
        {
            return MeasurementConditionUv.FromIdOrDefault((string)ConfigurationRow["UVCutoff"], InstrumentType);
        }

        return MeasurementConditionUv.Default(InstrumentType);
    }

    protected override bool ShowInactiveGroups()
    {
        return (bool)ConfigurationRow["ShowInactiveGroups"];
    }

    protected override bool DownloadLimitsEnabled()
    {
        return (bool)ConfigurationRow["DownloadLimitsEnabled"];
    }

    protected override bool UploadLimitsEnabled()
    {
        return (bool)ConfigurationRow["UploadLimitsEnabled"];
    }

    /// <summary>
    /// The CM-26d has no gloss unit.
    /// </summary>
    protected override bool IsGlossMeasurementEnabled()
    {
        return false;
    }

    protected override bool IsGlossMeasurementSupported()
    {
        return false;
    }

    protected override int ComPort()
    {
        string comPortText = ConfigurationRow.IsNull("ComPort") ? "Auto" : (string)ConfigurationRow["ComPort"];
        // Zero stands for automatic port selection, so "Auto" and a missing value both return 0.
        if (comPortText == "Auto")
        {
            return 0;
        }

        // Expects text of the form "COM" plus a number, e.g. "COM7" gives 7.
        comPortText = comPortText[3..];
        int.TryParse(comPortText, out int comPortNumber);
        return comPortNumber;
    }

    /// <summary>
    /// The tolerances of the CM-26dG list without the gloss tolerance (-20), which this model
    /// cannot measure; only a firmware with major version 1 or higher takes tolerances.
    /// </summary>
    protected override List<CmSdk.CmToleranceId> GetSupportedToleranceIds(string version)
    {
        string[] versions = version.Split('.');
        List<CmSdk.CmToleranceId> supportedToleranceIds = null;
        if (versions.Length > 0 && 1 <= int.Parse(versions[0]))
        {
            supportedToleranceIds =
            [
                (CmSdk.CmToleranceId)(-1),
                (CmSdk.CmToleranceId)(-2),
                (CmSdk.CmToleranceId)(-3),
                (CmSdk.CmToleranceId)(-4),
                (CmSdk.CmToleranceId)(-5),
                (CmSdk.CmToleranceId)(-6),
                (CmSdk.CmToleranceId)(-7),
                (CmSdk.CmToleranceId)(-8),
                (CmSdk.CmToleranceId)(-9),
                (CmSdk.CmToleranceId)(-10),
                (CmSdk.CmToleranceId)(-11),
                (CmSdk.CmToleranceId)(-12),
                (CmSdk.CmToleranceId)(-13),
                (CmSdk.CmToleranceId)(-14),
                (CmSdk.CmToleranceId)(-15),
                (CmSdk.CmToleranceId)(-16),
                (CmSdk.CmToleranceId)(-17),
                (CmSdk.CmToleranceId)(-18),
                (CmSdk.CmToleranceId)(-19),
                (CmSdk.CmToleranceId)(-21),
                (CmSdk.CmToleranceId)(-22),
                (CmSdk.CmToleranceId)(-23),
                (CmSdk.CmToleranceId)(-24),
                (CmSdk.CmToleranceId)(-25),
                (CmSdk.CmToleranceId)(-26),
                (CmSdk.CmToleranceId)(-30),
                (CmSdk.CmToleranceId)(-37),
                (CmSdk.CmToleranceId)(-38),
                (CmSdk.CmToleranceId)(-39),
                (CmSdk.CmToleranceId)(-40),
                (CmSdk.CmToleranceId)(-41),
                (CmSdk.CmToleranceId)(-42),
            ];
        }

        return supportedToleranceIds;
    }

    protected override void UpdateConfigurationRow()
    {
        // Records the calibration time in UTC and commits the change.
        ConfigurationRow["LastCalTrans"] = CalibrationDate.UtcNow();
        ConfigurationRow.AcceptChanges();
    }

    /// <summary>
    /// The settings panel shows no calibration indicator, so there is nothing to refresh.
    /// </summary>
    protected override void UpdateGuiCalibrationRequired()
    {
    }

    /// <summary>
    /// A missing interval means calibration is always required.
    /// </summary>
    public override bool NeedsCalibration =>
        ConfigurationRow.IsNull("CalibrationInterval") ||
        CalibrationDate.NeedsCalibration((DateTime)ConfigurationRow["LastCalTrans"], (int)ConfigurationRow["CalibrationInterval"]);
}
