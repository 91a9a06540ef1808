/*
 * Drives the Selvera 45G spectrometer on top of the shared GarleVia base class, which it
 * configures through one static instrument type and a set of capability overrides. The explicit
 * ISpectroDriver and IHasSpectroDriverConfiguration members forward to the base class's own
 * members, events and configuration. Measurements are started by the device itself: local-trigger
 * setup initialises the instrument, then leaves a background loop waiting for device triggers.
 * Device sample storage offers three capabilities but no folder, download or upload support.
 */
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Biz.Datasets;
using GarleVia;

namespace Selvera45G;

public class Selvera45GSpectroDriver : GarleVia.GarleVia, ISpectroDriverV2, IHasSpectroDriverConfiguration
{
    /// <summary>
    /// The same value is passed to the base constructor and returned by DriverMasterInstrumentType
    /// and DisplayName, so changing it changes all three.
    /// </summary>
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.SELVERA_45G;

    public Selvera45GSpectroDriver(IObjectFactory objectFactory) :
        base(objectFactory, MasterInstrumentType)
    { }

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public System.Drawing.Image InstrumentImage
    {
        // Reads the JPEG embedded in this assembly and returns null when the resource name is not
        // found.
        get
        {
            using Stream stream =
                Assembly.GetExecutingAssembly().GetManifestResourceStream("Selvera45G.dc45g.jpg");
            // The stream is disposed when the getter returns, so the caller gets a copy of the
            // image that does not need it.
            return stream != null ? new Bitmap(Image.FromStream(stream)) : null;
        }
    }
    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    protected override string GetQuestionMark() => "?";


    /// <summary>
    /// Only modelType decides the result; hasTransmission and ct are not read, and the task is
    /// already completed when returned.
    /// </summary>
    protected override Task<InstrumentType> GetRealInstrumentTypeAsync(char modelType, bool hasTransmission, CancellationToken ct = default) => 
        Task.FromResult(GetRealInstrumentType(modelType));


    private InstrumentType GetRealInstrumentType(char modelType)
    {
        // The match is case-sensitive: 'q' gives SELVERA_45G, while 'Q' or any other character
        // gives UNKNOWN.
        return modelType switch
        {
            'q' => InstrumentType.SELVERA_45G,
            _ => InstrumentType.UNKNOWN
        };
    }
    public override bool SupportGlossMeasurement() => true;

    public override bool DoAutomaticCalibrationCorrection() => false;

    public override bool SupportSciMeasurement() => false;

    protected override bool SupportFilterAdjustment() => true;

    public override bool SupportsMultipleFlashes() => false;

    public override bool SupportSetupInformationCommand() => true;

    protected override string GetGeometry() => GeometryType.GEOMETRY_45_0.Code;

    public override bool IsLocalTrigger() => true;
    /// <summary>
    /// Runs the async setup on a thread-pool thread and blocks the caller until it returns.
    /// </summary>
    public override bool InitLocalTrigger() => Task.Run(() => InitLocalTriggerAsync()).Result;
    public override async Task<bool> InitLocalTriggerAsync(CancellationToken ct = default)
    {
        await base.InitInstrumentAsync(false, ct).ConfigureAwait(continueOnCapturedContext: false);
        // The token source is replaced before a token is taken, so the new wait loop is bound to
        // the fresh source rather than to one used by an earlier loop.
        base.DisposeOldAndCreateANewCancellationTokenSource();
        CancellationToken cancellationToken = base.GetANewCancellationToken();
        // The wait loop is not awaited, so the method returns as soon as the loop is scheduled,
        // and exceptions from the loop do not reach this caller.
        Task.Run(() => this.WaitForMeasurementsAsync(cancellationToken), cancellationToken);
        // True is returned whenever initialisation completes without throwing.
        return true;
    }
    /// <summary>
    /// Waiting is done by the base class's device-trigger loop, which matches IsLocalTrigger
    /// returning true.
    /// </summary>
    protected override Task WaitForMeasurementsAsync(CancellationToken ct = default) => this.WaitForDeviceTriggerForMeasurementsAsync(ct);



    /// <summary>
    /// A new dictionary is built on each call; only the keys carry meaning, since every value is
    /// null.
    /// </summary>
    public IDictionary<DeviceCapability, object> GetDeviceCapabilities()
    {
        return new Dictionary<DeviceCapability, object>
        {
            { DeviceCapability.DeviceInformation, null },
            { DeviceCapability.LastSample, null },
            { DeviceCapability.SpectrumData, null },
        };
    }

    public FolderBO GetSamplesFolder(DeviceCapability sampleType, CancellationToken cancellationToken = new())
    {
        throw new NotImplementedException();
    }

    public FolderBO GetTargetFolders(DeviceCapability sampleType, CancellationToken cancellationToken = new())
    {
        return null;
    }

    public SampleBO DownloadSamples(DeviceCapability sampleType, Guid folderId, bool clearAfterDownload, string name, CancellationToken cancellationToken = new())
    {
        throw new NotImplementedException();
    }
    /// <summary>
    /// Always reports failure with an empty device name, so callers see a rename as not done.
    /// </summary>
    public bool RenameGroupFolder(string oldName, string newName, out string newNameOnDevice, CancellationToken cancellationToken = new())
    {
        newNameOnDevice = string.Empty;
        return false;
    }
    public int UploadSamples(SampleBO sampleBo, DeviceCapability sampleType, bool clearBeforeDownload, CancellationToken cancellationToken = new())
    {
        throw new NotImplementedException();
    }
    protected override bool SupportGetInstalledFactoryReferenceWhiteTileDataCommand() => false;

    protected override bool SupportsTemperatureMeasurement() => false;
    public bool NeedsCalibration => false;
    /// <summary>
    /// These explicit members are reachable only through the interface and forward unchanged to the
    /// base class.
    /// </summary>
    string ISpectroDriver.InstrumentDriverId => base.InstrumentDriverId;

    string ISpectroDriver.SupplierName => base.SupplierName;

    SpectrumBO ISpectroDriver.Spectrum
    {
        get => base.Spectrum;
        set => base.Spectrum = value;
    }

    DataSet ISpectroDriver.ConfigurationDS
    {
        get => base.ConfigurationDS;
        set => base.ConfigurationDS = value;
    }

    void ISpectroDriver.SaveConfiguration() => base.SaveConfiguration();

    void ISpectroDriver.StopLocalTrigger() => base.StopLocalTrigger();

    bool ISpectroDriver.Measure() => base.Measure();

    void ISpectroDriver.Calibrate() => base.Calibrate();

    SpectrumConditionsDS ISpectroDriver.SpectrumConditions => base.SpectrumConditions;

    /// <summary>
    /// Handlers added through the interface are attached to the base event, so they receive the
    /// status the base class raises.
    /// </summary>
    event MeasureStatusEventHandler ISpectroDriver.MeasureStatus
    {
        add => base.MeasureStatus += value;
        remove => base.MeasureStatus -= value;
    }

    ConfigurationControlBase IHasSpectroDriverConfiguration.ConfigurationControl => base.ConfigurationControl;
}
