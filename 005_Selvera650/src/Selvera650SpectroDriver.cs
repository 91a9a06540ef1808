/*
 * Drives one spectrometer model by building on a shared base class, and exposes that class's
 * members through two interfaces whose explicit implementations just forward to them. It loads a
 * picture of the instrument from an embedded resource and maps the model character the instrument
 * reports to an instrument type. It answers most feature queries with fixed values; only aperture
 * detection depends on the capabilities in the loaded configuration row.
 */
using System.Reflection;
using Selratia.Biz.Datasets;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.BusinessObject;
using GarleVia;
using GarleVia.StringInterpreter;
using System.Data;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;

namespace Selvera650;

/// <summary>
/// Driver for the Selvera 650; the base class receives MasterInstrumentType so it knows which
/// instrument type this driver serves.
/// </summary>
public class Selvera650SpectroDriver(IObjectFactory objectFactory) :
    GarleVia.GarleVia(objectFactory, MasterInstrumentType), ISpectroDriver, IHasSpectroDriverConfiguration
{
    /// <summary>
    /// Static, so it is set before any instance exists, which lets the primary constructor pass it
    /// to the base class.
    /// </summary>
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.SELVERA_650;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public Image? InstrumentImage
    {
        get
        {
            var assembly = Assembly.GetExecutingAssembly();
            // The lookup matches on the exact manifest name, so renaming the file or the default
            // namespace makes the getter return null.
            const string resourceName = $"Selvera650.dc650.png";

            using Stream? stream = assembly.GetManifestResourceStream(resourceName);
            // A missing embedded resource yields null rather than throwing, so callers must handle
            // a driver without a picture. The resource stream is disposed when the getter returns;
            // the image reads from its own in-memory copy, which stays open for the image's lifetime.
            if (stream is null)
            {
                return null;
            }
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            // CopyTo leaves the position at the end, so without this reset the image would be
            // decoded from an empty remainder.
            memory.Position = 0;
            // Every read of the property decodes a new Image, so repeated reads yield separate
            // objects.
            return Image.FromStream(memory);
        }
    }
    public override string DriverDisplayName => DisplayName;
    /// <summary>
    /// Static, so the name is available without creating a driver.
    /// </summary>
    public static string DisplayName => MasterInstrumentType.DisplayName;

    #region ISpectroDriver    
    /// <summary>
    /// The explicit members below forward to the base class, so callers using the interface and the
    /// base class share the same state.
    /// </summary>
    string ISpectroDriver.InstrumentDriverId => InstrumentDriverId;

    string ISpectroDriver.SupplierName => SupplierName;

    SpectrumBO? ISpectroDriver.Spectrum
    {
        get { return Spectrum; }
        set { Spectrum = value; }
    }

    DataSet? ISpectroDriver.ConfigurationDS
    {
        get { return ConfigurationDS; }
        set { ConfigurationDS = value; }
    }

    void ISpectroDriver.SaveConfiguration() => SaveConfiguration();
    void ISpectroDriver.StopLocalTrigger() => StopLocalTrigger();
    bool ISpectroDriver.Measure() => Measure();
    void ISpectroDriver.Calibrate() => Calibrate();

    SpectrumConditionsDS? ISpectroDriver.SpectrumConditions => SpectrumConditions;

    #endregion
    #region IHasSpectroDriverConfiguration
    ConfigurationControlBase? IHasSpectroDriverConfiguration.ConfigurationControl => ConfigurationControl;
    #endregion
    #region Driver
    /// <summary>
    /// The override ends the question mark with a carriage return and line feed.
    /// </summary>
    protected override string GetQuestionMark() => "?\r\n";

    /// <summary>
    /// The transmission flag and token are ignored, and the task completes synchronously.
    /// </summary>
    protected override Task<InstrumentType> GetRealInstrumentTypeAsync(char modelType, bool hasTransmission, CancellationToken ct = default)
    {
        return Task.FromResult(GetRealInstrumentType(modelType));
    }

    private InstrumentType GetRealInstrumentType(char modelType)
    {
        InstrumentType result;
        // The match is case-sensitive: 's' gives SELVERA_650, while 'S' or any other character
        // gives UNKNOWN.
        if (modelType == 's')
        {
            result = InstrumentType.SELVERA_650;
        }
        else
        {
            result = InstrumentType.UNKNOWN;
        }
        return result;
    }

    public override bool SupportGlossMeasurement() => false;
    public override bool DoAutomaticCalibrationCorrection() => false;
    public override bool SupportSciMeasurement() => true;

    protected override bool SupportFilterAdjustment() => true;

    public override bool SupportsMultipleFlashes() => true;

    public override bool SupportSetupInformationCommand() => true;

    protected override bool SupportGetInstalledFactoryReferenceWhiteTileDataCommand() => false;

    protected override bool SupportsTemperatureMeasurement() => false;

    protected override bool CanMeasureSmallAreaWithLargePhysicalAperture() => true;

    protected override bool SkipUpdateCalibrationTimeInterval() => true;

    /// <summary>
    /// Reads ConfigurationRow, so the answer varies with each instrument's stored capabilities.
    /// </summary>
    protected override bool IsApertureDetectionPossible() => CapabilitiesStringInterpreter.HasApertureDetection(ConfigurationRow.Capabilities);

    /// <summary>
    /// Fixed at false, whatever the instrument's state.
    /// </summary>
    public bool NeedsCalibration => false;
    #endregion
}
