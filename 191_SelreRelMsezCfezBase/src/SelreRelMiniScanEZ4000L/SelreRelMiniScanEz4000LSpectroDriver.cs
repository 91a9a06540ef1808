/*
 * Gives the MiniScan EZ 4000L's fixed device description to the shared driver base and keeps the
 * driver's single configuration row. The base reads, writes, loads and resets that row through
 * these overrides, and each of them goes through Config, which adds a default row when the table
 * is empty, so index 0 exists for them. A replacement dataset is copied into the one long-lived
 * instance under a lock rather than swapping the reference, so a settings panel created earlier
 * keeps editing the same data.
 */
using System.Data;
using Selratia.Framework;
using Selratia.Framework.Usb;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using SelreRelMsezCfezBase;
using TelbeTro;

using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Framework.DependencyInjection;

namespace SelreRelMiniScanEZ4000L;

/// <summary>
/// Driver for the MiniScan EZ 4000L. It is the 4000S driver's
/// twin: the same MiniScan EZ USB device, spectrum format and configuration, with the large area
/// view (LAV) flavor in place of the small one.
/// </summary>
public class SelreRelMiniScanEz4000LSpectroDriver : MsezCfezDriverBase
{
    /// <summary>
    /// Guards clear-then-merge: without it, a reader between Clear and Merge would find an empty
    /// table and merge a default row into it.
    /// </summary>
    private readonly object configMergeClearLock = new();
    /// <summary>
    /// Created once and never reassigned; only its contents are replaced.
    /// </summary>
    private readonly SelreRelMiniScanEz4000LConfigDs config = new();

    private const string ImageFileName = "MiniScanEZ4000L.png";
    // The large area view's size in mm (Selratia.Domain.Constants.ApertureType.Lav).
    private const string Aperture = "25";
    private const int CutOff = 0;
    private const string OriginInfo = "";
    private const string XUnit = "nm";
    private const string YUnit = "absolute";
    private const int MaxNumberOfStandardsOnDevice = 100;
    private const int MaxNumberOfSamplesOnDevice = 750;
    /// <summary>
    /// In hours, compared against the last calibration date in UTC.
    /// </summary>
    private const int DefaultCalibrationInterval = 12;

    public static readonly InstrumentType MasterInstrumentType = InstrumentType.SelreRelMiniScanEz4000L;
    private static readonly UsbHidDeviceId MiniScanEzDeviceId = SelreRelMsezCfezConstants.MiniScanEzDeviceId;
    private static readonly SpectrumFormat SpectrumFormat = SpectrumFormat.R4001031;
    private static readonly GeometryType Geometry = GeometryType.GEOMETRY_D8;
    private static readonly SpectrumOriginType SpectrumOriginType = SpectrumOriginType.Measured;
    private static readonly SpecularType Specular = SpecularType.SPIN;
    private static readonly SpectrumType Reflectance = SpectrumType.Reflectance;
    private static readonly M3ApInstrumentType M3ApInstrumentType = M3ApInstrumentType.MiniScanEz;
    private static readonly M3ApInstrumentFlavor M3ApInstrumentFlavor = M3ApInstrumentFlavor.MsezLavDiffuse;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public SelreRelMiniScanEz4000LSpectroDriver(IObjectFactory objectFactory) : base(
        objectFactory,
        MasterInstrumentType,
        MiniScanEzDeviceId,
        Aperture,
        SpectrumFormat,
        Geometry,
        SpectrumOriginType,
        CutOff,
        OriginInfo,
        Specular,
        Reflectance,
        XUnit,
        YUnit,
        MaxNumberOfStandardsOnDevice,
        MaxNumberOfSamplesOnDevice,
        ImageFileName,
        M3ApInstrumentType,
        M3ApInstrumentFlavor)
    {
    }

    ~SelreRelMiniScanEz4000LSpectroDriver()
    {
        Dispose();
    }

    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    protected override DataSet GetOrCreateConfig()
    {
        return Config;
    }

    protected override void CreateAndSetDefaultConfiguration()
    {
        var ds = CreateDefaultConfiguration();
        Config = ds;
    }

    private SelreRelMiniScanEz4000LConfigDs Config
    {
        get
        {
            lock (configMergeClearLock)
            {
                // Guarantees the row that every Configuration[0] access in this class relies on.
                if (config.Configuration.Count == 0)
                {
                    config.Merge(CreateDefaultConfiguration());
                }
                return config;
            }
        }
        set
        {
            lock (configMergeClearLock)
            {
                // Skips a null value and also the same instance, since Clear would empty the
                // source too and Merge would then copy nothing.
                if (value == null || value == config)
                {
                    return;
                }
                config.Clear();
                config.Merge(value);
                InitSpectrumConditions();
            }
        }
    }

    /// <summary>
    /// Same rules as the Config setter, reached by the base with an untyped dataset.
    /// </summary>
    protected override void SetConfig(DataSet ds)
    {
        lock (configMergeClearLock)
        {
            if (ds == null || ds == config)
            {
                return;
            }
            config.Clear();
            config.Merge(ds);
            InitSpectrumConditions();
        }
    }

    /// <summary>
    /// With the defaults, a new row is already due: the last calibration is now minus 48 hours, and
    /// adding the 12-hour interval still lands 36 hours in the past.
    /// </summary>
    private SelreRelMiniScanEz4000LConfigDs CreateDefaultConfiguration()
    {
        var ds = new SelreRelMiniScanEz4000LConfigDs();
        ds.Configuration.AddConfigurationRow(
            SerialNumber ?? string.Empty,
            DefaultLastCalibrationDate,
            DefaultCalibrationInterval);
        return ds;
    }

    protected override bool IsConfigurationRowNotCorrectlyInitialized()
    {
        // Reading Config first creates the row if needed; true as soon as any of the three columns
        // is null.
        var row = Config.Configuration[0];
        return row.IsInstrumentSerialNumberNull() || row.IsCalibrationIntervalNull() || row.IsLastCalibrationDateInUtcNull();
    }

    protected override void ReadAndSetConfigFromFile(string configFileName)
    {
        var ds = new SelreRelMiniScanEz4000LConfigDs();
        // Reads into a fresh dataset first, so the setter can copy it into the shared instance.
        ds.ReadXml(configFileName);
        Config = ds;
    }

    protected override string GetInstrumentSerialNumberFromConfig()
    {
        var row = Config.Configuration[0];
        return row.IsInstrumentSerialNumberNull() ? string.Empty : row.InstrumentSerialNumber;
    }

    protected override DateTime GetLastCalibrationDateTimeInUtc()
    {
        var row = Config.Configuration[0];
        // A null date is recomputed on each call, so it stays two days behind the current clock.
        return row.IsLastCalibrationDateInUtcNull() ? DefaultLastCalibrationDate : row.LastCalibrationDateInUtc;
    }

    private static DateTime DefaultLastCalibrationDate => DateTime.UtcNow.AddDays(-2.0);

    protected override int GetCalibrationIntervalFromConfig()
    {
        var row = Config.Configuration[0];
        return row.IsCalibrationIntervalNull() ? DefaultCalibrationInterval : row.CalibrationInterval;
    }

    protected override ConfigurationControlBase GetNewConfigurationControl()
    {
        // Passes the shared instance, so the panel's edits land directly in the configuration this
        // driver reads.
        return new ConfigurationControl(Config);
    }

    protected override void WriteSerialNumberToConfig(string serialNumber)
    {
        Config.Configuration[0].InstrumentSerialNumber = serialNumber;
    }

    protected override void WriteLastCalibrationDateInUtcToConfig(DateTime lastCalibrationDateInUtc)
    {
        Config.Configuration[0].LastCalibrationDateInUtc = lastCalibrationDateInUtc;
    }
}
