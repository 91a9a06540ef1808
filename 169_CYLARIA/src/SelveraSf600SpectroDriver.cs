/*
 * Adapts the GarleVia base driver to Selvera SF-series spectrometers. It fixes the master
 * instrument type and maps a model letter to a concrete instrument type. It supplies an embedded
 * product image, a query string and fixed answers to the base class's capability checks. It then
 * exposes base members through ISpectroDriver and IHasSpectroDriverConfiguration.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace CYLARIA;

public class  SelveraSf600SpectroDriver(IObjectFactory objectFactory) : GarleVia.GarleVia(objectFactory, MasterInstrumentType), ISpectroDriver, IHasSpectroDriverConfiguration
{
    public static readonly InstrumentType MasterInstrumentType;

    /// <summary>
    /// Each read builds a new Bitmap, which the caller owns, or returns null when the embedded
    /// resource is absent.
    /// </summary>
    public Image? InstrumentImage
    {
        get
        {
            using Stream? stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CYLARIA.sf600.png");
            // Image.FromStream needs its stream to stay open, so the image is copied into a new
            // Bitmap before the using block disposes the stream.
            return stream != null ? new Bitmap(Image.FromStream(stream)) : null;
        }
    }

    public override string DriverDisplayName => DisplayName;
    public static string DisplayName => "Selvera SF600 / SF500 / SF450 / SF400 / 110";
    /// <summary>
    /// The static constructor runs before the primary constructor passes MasterInstrumentType to
    /// the base, so the base always receives SELVERA_SF600 here.
    /// </summary>
    static SelveraSf600SpectroDriver()
    {
        MasterInstrumentType = InstrumentType.SELVERA_SF600;
    }

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    /// <summary>
    /// The returned text ends with a carriage return and line feed.
    /// </summary>
    protected override string GetQuestionMark() => "?\r\n";

    /// <summary>
    /// This completes synchronously by wrapping the switch result, so the token is never observed.
    /// </summary>
    protected override Task<InstrumentType> GetRealInstrumentTypeAsync(char modelType, bool hasTransmission, CancellationToken ct = default)
    {
        return Task.FromResult(GetRealInstrumentType(modelType, hasTransmission));
    }
    private InstrumentType GetRealInstrumentType(char modelType, bool hasTransmission)
    {
        // The match is case-sensitive, so 'S' yields UNKNOWN. Only 'f' consults hasTransmission:
        // ('f', true) gives SF450 and ('f', false) gives SF400, while other letters ignore the
        // flag.
        return modelType switch
        {
            'a' => InstrumentType.SELVERA_SF300,
            'x' => InstrumentType.SELVERA_SF500,
            's' => InstrumentType.SELVERA_SF600,
            'm' => InstrumentType.SELVERA_MICROFLASH,
            'r' => InstrumentType.SELVERA_100,
            'e' => InstrumentType.SELVERA_ELREPHO,
            'f' => hasTransmission ? InstrumentType.SELVERA_SF450 : InstrumentType.SELVERA_SF400,
            _ => InstrumentType.UNKNOWN,
        };
    }
    /// <summary>
    /// These overrides answer the base class's capability queries with constants rather than asking
    /// the device. Gloss, setup-information, factory white-tile and temperature queries report
    /// false. SCI, filter adjustment and multiple flashes report true.
    /// </summary>
    public override bool SupportGlossMeasurement()
    {
        return false;
    }

    public override bool DoAutomaticCalibrationCorrection()
    {
        return false;
    }

    public override bool SupportSciMeasurement()
    {
        return true;
    }

    protected override bool SupportFilterAdjustment()
    {
        return true;
    }

    public override bool SupportsMultipleFlashes()
    {
        return true;
    }

    public override bool SupportSetupInformationCommand()
    {
        return false;
    }

    protected override bool SupportGetInstalledFactoryReferenceWhiteTileDataCommand()
    {
        return false;
    }

    protected override bool SupportsTemperatureMeasurement()
    {
        return false;
    }

    /// <summary>
    /// This is constant, so callers never see this driver request calibration through this
    /// property.
    /// </summary>
    public bool NeedsCalibration => false;

    /// <summary>
    /// These explicit interface members forward to the base class so ISpectroDriver and
    /// IHasSpectroDriverConfiguration are served by the shared SelveRa implementation.
    /// </summary>
    string ISpectroDriver.InstrumentDriverId => base.InstrumentDriverId;

    string ISpectroDriver.SupplierName => base.SupplierName;

    SpectrumBO ISpectroDriver.Spectrum { get => base.Spectrum; set => base.Spectrum = value; }

    DataSet ISpectroDriver.ConfigurationDS { get => base.ConfigurationDS; set => base.ConfigurationDS = value; }

    void ISpectroDriver.SaveConfiguration() => base.SaveConfiguration();

    void ISpectroDriver.StopLocalTrigger() => base.StopLocalTrigger();

    bool ISpectroDriver.Measure() => base.Measure();

    void ISpectroDriver.Calibrate() => base.Calibrate();

    SpectrumConditionsDS ISpectroDriver.SpectrumConditions => base.SpectrumConditions;

    ConfigurationControlBase IHasSpectroDriverConfiguration.ConfigurationControl => base.ConfigurationControl;
}
