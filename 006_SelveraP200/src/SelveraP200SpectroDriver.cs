using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using GarleVia;
using ElneVia;

namespace SelveraP200
{
    /// <summary>
    /// P200 driver (Colibri 2.0 / OnTheWayOut + GarleVia).
    ///
    /// Device sample transfer, spectrum configuration and UI control are inherited from
    /// SelveRaWifiBtDriverBase. Only the P200-specific model/display identity is overridden.
    /// </summary>
    public class SelveraP200SpectroDriver : SelveRaWifiBtDriverBase, ISpectroDriverV2, ISpectroDriver, IHasSpectroDriverConfiguration
    {
        /// <summary>
        /// Identifies the Selvera P200 spectrophotometer to Colibri's instrument registry.
        /// </summary>
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.SelveraP200;

        /// <summary>Device name Colibri's wizard shows for this instrument.</summary>
        private const string DetectedDeviceName = "P200";

        /// <summary>Icon resource embedded in this assembly.</summary>
        private const string ImageFileName = "SelveraP200.P200.png";

        /// <param name="objectFactory">Colibri OnTheWayOut object factory, passed through to the base driver.</param>
        public SelveraP200SpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory, MasterInstrumentType, DetectedDeviceName)
        {
        }

        #region Instrument identity

        /// <summary>Colibri instrument type used by the base driver.</summary>
        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>Human-readable model name shown by Colibri.</summary>
        public override string DriverDisplayName => DisplayName;

        /// <summary>Friendly model name.</summary>
        public static string DisplayName => MasterInstrumentType.DisplayName;

        /// <summary>SCE with internal green is not supported.</summary>
        public override bool SupportSceInternalGreen() => false;

        /// <summary>Icon image bundled with this assembly.</summary>
        public Image InstrumentImage
        {
            // Every read loads the embedded resource again and builds a new Image, so each caller
            // gets its own instance to dispose, and repeated reads cost a stream open and a decode
            // each time.
            get
            {
                // The lookup uses the manifest resource name, which is case-sensitive and must
                // match ImageFileName exactly; renaming the file, its folder or the namespace
                // changes that name and makes this call return null.
                using (var Stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ImageFileName))
                {
                    // A missing resource yields null rather than an exception, so callers must
                    // treat a null picture as possible.
                    if (Stream == null) return null;
                    // The image keeps reading from its stream, so it gets its own in-memory copy.
                    var Buffer = new MemoryStream();
                    Stream.CopyTo(Buffer);
                    Buffer.Position = 0;
                    return Image.FromStream(Buffer);
                }
            }
        }

        /// <summary>The P200 always measures with the UV filter included.</summary>
        public override List<UvFilter> GetSupportedUvFilter() => new List<UvFilter> { UvFilter.Included };

        /// <summary>USB and Bluetooth connections.</summary>
        public override string[] GetConnectionMethods() => new[] { "USB", "Bluetooth" };

        #endregion
    }
}
