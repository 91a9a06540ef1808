/*
 * Drives a Selvera 700 instrument on top of a shared base driver, overriding the base's hooks with
 * this model's settings. GetRealInstrumentTypeAsync opens the port if needed, reads setup
 * information and accepts only a Selvera700 result. Measurements wait for a trigger on the device,
 * small-aperture support is added to the base capabilities, and the instrument picture comes from
 * an embedded resource.
 */
#region Using Directives

using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using GarleVia;
using GarleVia.StringInterpreter;

#endregion

namespace Selvera700;

public class Selvera700SpectroDriver(IObjectFactory objectFactory)
    : RenviRix.SelveRaEthernetDriverBase(objectFactory, MasterInstrumentType), ISpectroDriverV2,
        IHasSpectroDriverConfiguration
{
    #region Constants

    /// <summary>
    /// This one static value feeds both the base constructor and DriverMasterInstrumentType, so the
    /// two always report the same type.
    /// </summary>
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.Selvera700;

    #endregion

    #region Public Properties

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public System.Drawing.Image? InstrumentImage
    {
        get
        {
            // Embedded resource names carry the namespace prefix, so this resolves to
            // "Selvera700.DC700.png".
            var manifestResourceName =
                $"{nameof(Selvera700)}.DC700.png";

            // Image.FromStream needs its stream to stay open, so the image is copied into a new
            // Bitmap before the stream is disposed.
            using var stream = System.Reflection.Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(manifestResourceName);

            // A missing resource yields null instead of throwing; the stream is disposed after the
            // image is copied from it.
            return stream is not null
                ? new System.Drawing.Bitmap(System.Drawing.Image.FromStream(stream))
                : default;
        }
    }

    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => "Selvera 700 / 700V";

    #endregion

    #region Public and Private Methods and Operators

    protected override async Task<InstrumentType> GetRealInstrumentTypeAsync(char modelType, bool hasTransmission,
        CancellationToken ct = default)
    {
        // The port is opened only when closed, so repeated calls reuse the open connection.
        if (!IsSerialPortOpen())
            await OpenSerialPortAsync(ct).ConfigureAwait(false);

        var rawSetupInformation = await GetSetupInformationAsync(ct).ConfigureAwait(false);

        // Unusable setup data returns UNKNOWN before any model lookup is tried.
        if (SetupInformationInterpreter.IsInvalid(rawSetupInformation))
            return InstrumentType.UNKNOWN;

        var currentInstrument = GetInstrumentTypeFromSetupInformation(rawSetupInformation);

        // Setup information from any other model is reported as UNKNOWN, so only a Selvera700 is
        // accepted by this driver.
        return currentInstrument == InstrumentType.Selvera700 ? currentInstrument : InstrumentType.UNKNOWN;
    }

    protected override bool SupportGetInstalledFactoryReferenceWhiteTileDataCommand()
    {
        return false;
    }

    protected override Task WaitForMeasurementsAsync(CancellationToken ct = default)
    {
        // Measurements wait for a trigger on the device, which matches IsLocalTrigger returning
        // true.
        return WaitForDeviceTriggerForMeasurementsAsync(ct);
    }

    public override bool IsLocalTrigger()
    {
        return true;
    }

    protected override bool CanMeasureSmallAreaWithLargePhysicalAperture()
    {
        return true;
    }

    public override IDictionary<DeviceCapability, object?> GetDeviceCapabilities()
    {
        var result = base.GetDeviceCapabilities();
        // TryAdd keeps any ApertureSmall entry the base already added; the value is null, so only
        // the key marks support.
        result.TryAdd(DeviceCapability.ApertureSmall, null);
        return result;
    }

    public override bool ApertureCanBeSetRemotely()
    {
        return true;
    }

    #endregion
}
