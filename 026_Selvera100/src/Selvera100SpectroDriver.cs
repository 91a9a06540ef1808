/*
 * Supplies the Selvera100-specific answers that a shared Ethernet spectrometer driver base asks
 * for: which measurement modes, UV filters, capabilities and commands this model supports, how its
 * model character maps to an instrument type, and how its query string is terminated. Measurement
 * waits are handed to the base class's device-trigger wait, which matches the driver reporting a
 * local trigger. Separately, the instrument's IP address can be read over USB by sending a command
 * and taking the value after the first "IP:" token in the space-separated reply.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using RenviRix;
using GarleVia;

using TraceEventType = System.Diagnostics.TraceEventType;

namespace Selvera100
{
    /// <summary>
    /// Driver for the Selvera100 over Ethernet; the base class does the protocol work and this
    /// class supplies model-specific answers and commands.
    /// </summary>
    public class Selvera100SpectroDriver : SelveRaEthernetDriverBase, ISpectroDriverV2, IHasSpectroDriverConfiguration, ISupportsIpAddressViaUsb
    {

        /// <summary>
        /// This one value is passed to the base constructor and also backs
        /// DriverMasterInstrumentType and DisplayName, so all three always agree.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.Selvera100;

        public Selvera100SpectroDriver
               (IObjectFactory objectFactory
               ) : base(objectFactory, MasterInstrumentType)
        {
        }

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        public Image InstrumentImage
        {
            get

            {
                var assembly = Assembly.GetExecutingAssembly();
                // A missing resource gives a null stream and so a null image rather than an
                // exception.
                using (var stream = assembly.GetManifestResourceStream("Selvera100.dc100.png"))
                {
                    // The Bitmap copy is needed because an image from Image.FromStream depends on
                    // its stream, and the using block disposes that stream on return.
                    return stream == null ? null : new Bitmap(Image.FromStream(stream));
                }
            }
        }

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        protected override string GetQuestionMark()
        {
            // The query is terminated with carriage return and line feed.
            return "?\r\n";
        }

        protected override Task<InstrumentType> GetRealInstrumentTypeAsync(char modelType, bool f, CancellationToken ct = default)
        {
            // The lookup is synchronous, so it is wrapped in a completed task; the bool flag and
            // the token are not used.
            return Task.FromResult(GetRealInstrumentType(modelType));
        }

        private InstrumentType GetRealInstrumentType(char modelType)
        {
            // Only the model character 't' is recognised; any other character, such as 'T', yields
            // UNKNOWN.
            if (modelType == 't')
            {
                return InstrumentType.Selvera100;
            }
            else
            {
                return InstrumentType.UNKNOWN;
            }
        }

        public override bool SupportGlossMeasurement()
        {
            return false;
        }

        public override bool DoAutomaticCalibrationCorrection()
        {
            return true;
        }

        public override bool SupportSciMeasurement()
        {
            return true;
        }

        public override bool SupportSceMeasurement()
        {
            return false;
        }

        protected override bool SupportFilterAdjustment()
        {
            return false;
        }

        public override bool SupportsMultipleFlashes()
        {
            return true;
        }

        public override bool SupportSetupInformationCommand()
        {
            return true;
        }

        protected override bool SupportGetInstalledFactoryReferenceWhiteTileDataCommand()
        {
            return true;
        }

        protected override bool SupportsTemperatureMeasurement()
        {
            return false;
        }

        /// <summary>
        /// Returning true tells the base class to skip checking that the aperture setting matches
        /// the physical aperture.
        /// </summary>
        protected override bool SkipSettingAndPhysicalApertureMatch()
        {
            return true;
        }

        protected override bool LastCalibrationDateCanBeRead()
        {
            return false;
        }

        public override bool IsLocalTrigger()
        {
            return true;
        }


        /// <summary>
        /// Measurements start from the instrument itself, so this waits for the device trigger
        /// instead of issuing a command from the host.
        /// </summary>
        protected override Task WaitForMeasurementsAsync(CancellationToken ct = default)
        {
            return WaitForDeviceTriggerForMeasurementsAsync(ct);
        }

        public override IDictionary<DeviceCapability, object> GetDeviceCapabilities()
        {
            // Capabilities are used as keys with no attached values, and a new dictionary is built
            // on every call.
            return new Dictionary<DeviceCapability, object>
            {
                { DeviceCapability.ScIMeasurement, null },
                { DeviceCapability.TargetsFolderDownload, null },
                { DeviceCapability.SampleFolderDownload, null }
            };
        }

        public override List<UvFilter> GetSupportedUvFilter()
        {
            // Four filters are listed, and a fresh list is returned each time.
            return new List<UvFilter> { UvFilter.Included, UvFilter.Uv400, UvFilter.Uv420, UvFilter.Uv460 };
        }

        public override bool ApertureCanBeSetRemotely()
        {
            return true;
        }
        public async Task<string> GetIpAddressViaUsbAsync(CancellationToken ct = default)
        {
            string response = await TransactViaUsbAsync("XMF ****:", ct).ConfigureAwait(false);
            // A null or empty USB reply gives null rather than an error.
            if (string.IsNullOrEmpty(response)) return null;
            // The reply is split on single spaces, so a reply like "A IP:xyz B" yields the token
            // "IP:xyz", and the method returns "xyz".
            string[] parts = response.Split(' ');
            foreach (var part in parts)
            {
                if (part.StartsWith("IP:"))
                {
                    return part.Substring(3);
                }
            }
            // A reply with no token starting with "IP:" gives null.
            return null;
        }
    }
}
