/*
 * Acts as the driver for one instrument type by subclassing the shared Cm36X driver base and also
 * exposing the legacy spectro driver interface. The static constructor fixes the master instrument
 * type, which the instance constructor hands to the base before calling InitDriver. The legacy
 * interface members are explicit implementations that forward to the inherited members, so both
 * interfaces share one state.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Framework.DependencyInjection;
using PelvaVan;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using LegacySpectroDriver =
    Selratia.Spectrometer.Legacy.Abstractions.ISpectroDriver;

namespace MinoltaCM3600
{
    public class MinoltaCm3600SpectroDriver : Cm36XDriverBase, LegacySpectroDriver, IDisposable
    {
        #region Driver variables region

        public static string DisplayName => MasterInstrumentType.DisplayName;

        public Image InstrumentImage
        {
            get
            {
                using Stream imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                    "MinoltaCM3600.CM-3600d.jpg");

                // Returns null if the resource is missing; otherwise copies it into a new Bitmap,
                // since the stream is disposed when the getter exits and each call yields a fresh
                // image.
                return imageStream == null ? null : new Bitmap(Image.FromStream(imageStream));
            }
        }

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>
        /// Runs before the first instance is constructed, so MasterInstrumentType is already set
        /// when the constructor passes it to the base.
        /// </summary>
        static MinoltaCm3600SpectroDriver()
        {
            MasterInstrumentType = InstrumentType.KONICA_MINOLTA_CM_3600D_3610D_3300D;
        }

        #endregion Driver variables region

        public MinoltaCm3600SpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory, MasterInstrumentType)
        {
            InitDriver();
        }

        #region ISpectroDriver implementation

        public override string DriverDisplayName => DisplayName;

        /// <summary>
        /// These are reachable only through a LegacySpectroDriver reference.
        /// </summary>
        string LegacySpectroDriver.InstrumentDriverId => InstrumentDriverId;

        string LegacySpectroDriver.SupplierName => SupplierName;

        SpectrumBO LegacySpectroDriver.Spectrum
        {
            get => Spectrum;
            set => Spectrum = value;
        }

        void LegacySpectroDriver.SaveConfiguration() => SaveConfiguration();

        SpectrumConditionsDS LegacySpectroDriver.SpectrumConditions => SpectrumConditions;
        #endregion ISpectroDriver implementation
    }
}
