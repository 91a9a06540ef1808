/*
 * Driver for a CM-26dG instrument on top of a shared CM-26xx base class. At construction it loads
 * a per-driver XML configuration dataset, falling back to a one-row default. It reads measurement
 * settings (specular component, UV cutoff, spectrum format, gloss mode, COM port) from the first
 * row of that dataset. Those settings build the single spectrum-conditions row and the instrument
 * check that pushes settings through the SDK. Calibration state is kept in that row as the last
 * calibration time and interval, checked by NeedsCalibration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using KonicaMinoltaCm26xxBase;
using KonicaMinoltaCmSdk;
using Microsoft.Extensions.Logging;
using static KonicaMinoltaCmSdk.CmSdk;

namespace KonicaMinoltaCM26dG;

/// <summary>
/// Supplies the base class with settings from its configuration dataset, which it exposes through
/// ConfigurationDS and through configuration controls built on that dataset.
/// </summary>
public sealed class KonicaMinoltaCm26dGSpectroDriver : KonicaMinoltaCm26xxBase.KonicaMinoltaCm26xxBase, ISpectroDriverV2, IHasSpectroDriverConfiguration
{
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.KonicaMinoltaCm26dG;
    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public KonicaMinoltaCm26dGSpectroDriver(IObjectFactory objectFactory)
        : base(objectFactory, MasterInstrumentType)
    {
        // Configuration must be loaded first, because InitSpectrumConditions reads the
        // configuration row through the Selected… methods.
        LoadConfiguration();
        InitSpectrumConditions();
    }

    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    protected override void InitSpectrumConditions()
    {
        Logger.LogDebug("Init spectrum conditions.");
        // Clearing first means each call replaces the previous conditions, so the table holds just
        // the row added below.
        SpectrumConditions.Clear();

        ToColibriEnumsConverter.GetGeometryTypeAndSpecularComponent(SelectedMeasurementConditionScie(), out GeometryType geometryType, out SpecularType specularType);

        MeasurementSpectrumFormat format = SelectedMeasurementSpectrumFormat();

        // Geometry and specular type come from the SCI setting, start wavelength, step and value
        // count from the spectrum format, and the cutoff from the UV setting, so the row tracks
        // the current configuration.
        SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), "Reflectance", geometryType.Code, specularType.SpecularTypeCode, format.FirstValue, format.Step, format.ValuesCount, "nm", "absolute", SpectrumOriginType.Measured, SupplierName, InstrumentType.InstrumentId, InstrumentSerialNumber?.ToString() ?? string.Empty, string.Empty, MeasurementArea.Default(InstrumentType).Id, SelectedMeasurementConditionUv().CutOff, 2);
    }

    public DataSet ConfigurationDS
    {
        get => configurationDs;
        set
        {
            // Rows are merged only when a different dataset with at least one configuration row is
            // supplied; a null dataset or one with no rows leaves the current configuration, yet
            // spectrum conditions are rebuilt either way.
            if (!ReferenceEquals(configurationDs, value) && value?.Tables[configurationDs.Configuration.TableName]?.Rows.Count > 0)
            {
                // Clearing before the merge makes the incoming rows replace the current ones
                // rather than sit next to them.
                configurationDs.Clear();
                if (value != null)
                {
                    configurationDs.Merge(value);
                }
            }

            InitSpectrumConditions();
        }
    }

    /// <summary>
    /// Its first row is the source of every setting read below and is the dataset handed to each
    /// configuration control.
    /// </summary>
    private Cm26dGConfig? configurationDs;

    private void LoadConfiguration()
    {
        try
        {
            Logger.LogDebug("Loading configuration.");
            // The file name comes from the driver id; when no file exists, the fresh empty dataset
            // is left and gets a default row below.
            string filename = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            configurationDs = new Cm26dGConfig();
            if (File.Exists(filename))
            {
                Logger.LogDebug("Loading configuration from file.");
                configurationDs.ReadXml(filename);
            }

            // Guarantees at least one row, which ConfigurationRow relies on when it indexes row 0.
            if (configurationDs is null || configurationDs.Configuration.Count < 1)
            {
                CreateDefaultConfiguration();
            }
        }
        catch (Exception ex)
        {
            // Any read failure, such as malformed XML, discards what was read and starts over from
            // defaults.
            Logger.LogInformation("Reading configuration file failed. Creating a new one.", ex);
            CreateDefaultConfiguration();
        }
    }

    /// <summary>
    /// Replaces the whole dataset with a new one holding exactly one row, with COM port set to Auto
    /// and every other column taken from its default provider.
    /// </summary>
    private void CreateDefaultConfiguration()
    {
        Logger.LogDebug("Creating default configuration.");
        configurationDs = new Cm26dGConfig();
        configurationDs.Configuration.AddConfigurationRow("Auto", MeasurementSpectrumFormat.Default(InstrumentType).Id, CalibrationInterval.Default(), CalibrationDate.DefaultLastCalibrationDate(), DownloadUpload.DefaultDownloadLimitsEnabled(), DownloadUpload.DefaultUploadLimitsEnabled(), DownloadUpload.DefaultShowInactiveGroups(), MeasurementConditionScie.Default(InstrumentType).Id, MeasurementConditionUv.Default(InstrumentType).Id, MeasurementConditionMode.Default(InstrumentType).IncludeAGlossMeasurement());
    }

    /// <summary>
    /// Pushes mode, specular and UV settings to the instrument on the configured port and returns
    /// false if any step failed.
    /// </summary>
    protected override bool CheckInstrumentConfiguration()
    {
        bool ok = true;
        int comPort = ComPort();

        StringBuilder stringBuilder = new StringBuilder();

        MeasurementConditionMode measurementConditionMode = SelectedMeasurementConditionMode();

        // The non-short-circuit &= runs every later step even after a failure, so all three
        // settings are attempted and all their messages collected.
        ok &= CmSdk.SetMeasurementModeIfNotAlreadySet(out string message, measurementConditionMode.MeasCondMode, comPort);
        AppendLineIfNotEmpty(stringBuilder, message);

        // just compulsory setting for 26x measurement
        MeasurementConditionScie measurementConditionScie = MeasurementConditionScie.SciSce;

        // This is sent whatever SpecularComponent the configuration holds; the configured value
        // only shapes the spectrum conditions.
        ok &= CmSdk.SetSpecularComponentIfNotAlreadySet(out message, measurementConditionScie.MeasCondScie, comPort);
        AppendLineIfNotEmpty(stringBuilder, message);

        MeasurementConditionUv measurementConditionUv = SelectedMeasurementConditionUv();

        ok &= CmSdk.SetUvIfNotAlreadySet(out message, measurementConditionUv.MeasCondUv, comPort);
        AppendLineIfNotEmpty(stringBuilder, message);

        // The combined messages are shown only when at least one setting failed.
        if (!ok)
        {
            SpectroMessageBoxHelper.InformationWithCaption(stringBuilder.ToString(), Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx.Information);
        }

        return ok;
    }

    /// <summary>
    /// Each access builds a new control on the shared dataset; the latest one is kept for GUI updates.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl => lastConfigurationControl = new ConfigurationControl(configurationDs, SpectroMessageBoxHelper);

    /// <summary>
    /// Only the most recently created control is kept, so calibration GUI updates reach just that
    /// one; it stays null until ConfigurationControl is first read.
    /// </summary>
    private ConfigurationControl? lastConfigurationControl;

    public Image? InstrumentImage
    {
        get
        {
            using Stream? stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("KonicaMinoltaCM26dG.CM26dG.jpg");
            // Null when no resource is embedded under that name.
            if (stream is null)
            {
                return null;
            }

            using Image image = Image.FromStream(stream);
            // The image is copied into a new Bitmap because an image from Image.FromStream needs
            // its stream kept open, and both the stream and the source image are disposed when the
            // getter returns.
            return new Bitmap(image);
        }
    }

    public void Dispose()
    {
        DisposeBase();
    }

    private Cm26dGConfig.ConfigurationRow ConfigurationRow => configurationDs.Configuration[0]; // at least one element must exist at all times, thus we access directly.

    private MeasurementConditionMode SelectedMeasurementConditionMode()
    {
        // The mode follows only the gloss flag of the configuration row.
        return MeasurementConditionMode.DefaultAccordingToGlossEnabledState(InstrumentType, IsGlossMeasurementEnabled());
    }

    protected override MeasurementConditionScie SelectedMeasurementConditionScie()
    {
        // A null column falls back to the instrument's default condition.
        if (!ConfigurationRow.IsSpecularComponentNull())
        {
            return MeasurementConditionScie.FromIdOrDefault(ConfigurationRow.SpecularComponent, InstrumentType);
        }

        return MeasurementConditionScie.Default(InstrumentType);
    }

    protected override MeasurementSpectrumFormat SelectedMeasurementSpectrumFormat()
    {
        // A null value count is treated as 36 values, and the format is then looked up by that
        // count.
        return MeasurementSpectrumFormat.FromValueCountOrDefault(ConfigurationRow.IsValuesCountNull() ? 36 : ConfigurationRow.ValuesCount, InstrumentType);
    }

    private MeasurementConditionUv SelectedMeasurementConditionUv()
    {
        if (!ConfigurationRow.IsUVCutoffNull())
        {
            return MeasurementConditionUv.FromIdOrDefault(ConfigurationRow.UVCutoff, InstrumentType);
        }

        return MeasurementConditionUv.Default(InstrumentType);
    }

    protected override bool ShowInactiveGroups()
    {
        return ConfigurationRow.ShowInactiveGroups;
    }

    protected override bool DownloadLimitsEnabled()
    {
        return ConfigurationRow.DownloadLimitsEnabled;
    }

    protected override bool UploadLimitsEnabled()
    {
        return ConfigurationRow.UploadLimitsEnabled;
    }

    protected override bool IsGlossMeasurementEnabled()
    {
        return ConfigurationRow.GlossMeasurementEnabled;
    }

    protected override bool IsGlossMeasurementSupported()
    {
        return true;
    }

    protected override int ComPort()
    {
        // A null column counts as Auto.
        string comPortText = ConfigurationRow.IsComPortNull() ? "Auto" : ConfigurationRow.ComPort;
        if (comPortText == "Auto")
        {
            // Auto is reported as port 0.
            return 0;
        }

        // The first three characters are dropped, for example "COM5" becomes "5" and the port is
        // 5.
        comPortText = comPortText[3..];
        // If the rest does not parse, TryParse leaves 0, the same value Auto gives.
        int.TryParse(comPortText, out int comPortNumber);
        return comPortNumber;
    }

    protected override List<CmToleranceId> GetSupportedToleranceIds(string version)
    {
        // Only the part before the first dot is checked, so "1.20" gives major version 1 and
        // yields the list, while "0.9" returns null.
        string[] versions = version.Split('.');
        List<CmToleranceId>? supportedToleranceIds = null;
        if (versions.Length > 0 && 1 <= int.Parse(versions[0]))
        {
            supportedToleranceIds =
            [
                (CmToleranceId)(-1),
                (CmToleranceId)(-2),
                (CmToleranceId)(-3),
                (CmToleranceId)(-4),
                (CmToleranceId)(-20),
                (CmToleranceId)(-5),
                (CmToleranceId)(-6),
                (CmToleranceId)(-7),
                (CmToleranceId)(-8),
                (CmToleranceId)(-9),
                (CmToleranceId)(-10),
                (CmToleranceId)(-11),
                (CmToleranceId)(-12),
                (CmToleranceId)(-13),
                (CmToleranceId)(-14),
                (CmToleranceId)(-15),
                (CmToleranceId)(-16),
                (CmToleranceId)(-17),
                (CmToleranceId)(-18),
                (CmToleranceId)(-19),
                (CmToleranceId)(-21),
                (CmToleranceId)(-22),
                (CmToleranceId)(-23),
                (CmToleranceId)(-24),
                (CmToleranceId)(-25),
                (CmToleranceId)(-26),
                (CmToleranceId)(-30),
                (CmToleranceId)(-37),
                (CmToleranceId)(-38),
                (CmToleranceId)(-39),
                (CmToleranceId)(-40),
                (CmToleranceId)(-41),
                (CmToleranceId)(-42),
            ];
        }

        return supportedToleranceIds;
    }

    protected override void UpdateConfigurationRow()
    {
        // Stamps the calibration time in UTC and commits the row, so NeedsCalibration then
        // measures from this moment.
        ConfigurationRow.LastCalTrans = CalibrationDate.UtcNow();
        ConfigurationRow.AcceptChanges();
    }

    protected override void UpdateGuiCalibrationRequired()
    {
        // Does nothing when no configuration control has been created yet.
        lastConfigurationControl?.UpdateGuiCalibrationRequired();
    }

    public override bool NeedsCalibration => IsCalibrationRequired(ConfigurationRow);

    public static bool IsCalibrationRequired(Cm26dGConfig.ConfigurationRow? configurationRow)
    {
        // A missing row or a missing interval counts as needing calibration.
        if (configurationRow == null || configurationRow.IsCalibrationIntervalNull())
        {
            return true;
        }

        // Otherwise the answer depends on the last calibration time and the configured interval.
        return CalibrationDate.NeedsCalibration(configurationRow.LastCalTrans, configurationRow.CalibrationInterval);
    }
}
