using System.Threading;
using System.Threading.Tasks;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using GarleVia.StringInterpreter;

namespace RenviRix
{
    /// <summary>
    /// A driver of one model of the Ethernet/USB family (Selvera300, 750, 1000, 1050; as Selvera700 and
    /// Selvera850): the base class does the protocol work; this class accepts only the driver's own model
    /// from the device's setup information.
    /// </summary>
    public abstract class SelveRaEthernetModelDriver(IObjectFactory objectFactory, InstrumentType masterInstrumentType)
        : SelveRaEthernetDriverBase(objectFactory, masterInstrumentType), ISpectroDriverV2, IHasSpectroDriverConfiguration
    {
        /// <summary>
        /// No picture of these models ships with the part, so the settings form shows none.
        /// </summary>
        public System.Drawing.Image? InstrumentImage => null;

        public override string DriverDisplayName => DriverMasterInstrumentType.DisplayName;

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

            // Any other model is reported as UNKNOWN, so only the driver's own model is accepted.
            return currentInstrument == DriverMasterInstrumentType ? currentInstrument : InstrumentType.UNKNOWN;
        }

        public override bool ApertureCanBeSetRemotely()
        {
            return true;
        }
    }
}
