using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using GarleVia.StringInterpreter;

namespace Selvera300;

/// <summary>
/// Driver for the Selvera Spectro 300, used by 242_SelratiaStartupMain. Like the other Ethernet/USB drivers of
/// this family (Selvera700, Selvera850) the base class does the protocol work; this class names
/// the instrument type and accepts only this model from the device's setup information.
/// </summary>
public class Selvera300SpectroDriver(IObjectFactory objectFactory)
    : RenviRix.SelveRaEthernetDriverBase(objectFactory, MasterInstrumentType), ISpectroDriverV2,
        IHasSpectroDriverConfiguration
{
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.Selvera300;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    /// <summary>
    /// No picture of this model ships with the part, so the settings form shows none.
    /// </summary>
    public System.Drawing.Image? InstrumentImage => null;

    public override string DriverDisplayName => DisplayName;

    public static string DisplayName => MasterInstrumentType.DisplayName;

    protected override async Task<InstrumentType> GetRealInstrumentTypeAsync(char modelType, bool hasTransmission,
        CancellationToken ct = default)
    {
        // The setup query needs the connection, so it is opened here when it is not open yet.
        if (!IsSerialPortOpen())
            await OpenSerialPortAsync(ct).ConfigureAwait(false);

        var rawSetupInformation = await GetSetupInformationAsync(ct).ConfigureAwait(false);

        // Invalid setup data gives UNKNOWN before any model lookup is tried on it.
        if (SetupInformationInterpreter.IsInvalid(rawSetupInformation))
            return InstrumentType.UNKNOWN;

        var currentInstrument = GetInstrumentTypeFromSetupInformation(rawSetupInformation);

        // Any other model is reported as UNKNOWN, so only a Selvera300 is accepted by this driver.
        return currentInstrument == InstrumentType.Selvera300 ? currentInstrument : InstrumentType.UNKNOWN;
    }

    public override bool ApertureCanBeSetRemotely()
    {
        return true;
    }
}
