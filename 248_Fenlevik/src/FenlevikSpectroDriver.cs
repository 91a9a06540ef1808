/*
 * Adapts the shared GarleVia base driver to a single instrument model. It fixes the master
 * instrument type, answers the base class's capability queries with constant true or false values,
 * and supplies the question-mark text the base asks for. A device-reported model character is
 * mapped so that only 'r' counts as this instrument. An embedded picture serves as the instrument
 * image, and the legacy interface members pass each call straight to the base implementation.
 */
using System;
using System.Data.SqlTypes;

using System.Reflection;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using GarleVia;
using System.Data;
using System.IO;
using System.Drawing;
using Selratia.Framework.DependencyInjection;
using System.Threading.Tasks;
using System.Threading;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Fenlevik
{
    public class FenlevikSpectroDriver : GarleVia.GarleVia, IDisposable, ISpectroDriver, IHasSpectroDriverConfiguration
    {
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.Fenlevik;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>
        /// The static field is set before any instance exists, so the base constructor always
        /// receives InstrumentType.Fenlevik.
        /// </summary>
        public FenlevikSpectroDriver(IObjectFactory objectFactory) : base(objectFactory,  MasterInstrumentType) { }


        public System.Drawing.Image InstrumentImage
        {
            // Each read loads the embedded resource again and returns a new image; if the resource
            // is not found, the result is null.
            get
            {
                Image ret = null;

                using (Stream pic200 = Assembly.GetExecutingAssembly().GetManifestResourceStream("Fenlevik.dc200.png"))
                {
                    if (pic200 != null)
                        ret = new Bitmap(Image.FromStream(pic200));
                }

                return ret;
            }
        }

        public override string DriverDisplayName => DisplayName;

        public static string DisplayName => MasterInstrumentType.DisplayName;

        protected override string GetQuestionMark()
        {
            // The query ends with a carriage return and line feed.
            string qm = "?\r\n";
            return qm;
        }

        /// <summary>
        /// The mapping needs no device I/O, so it is returned as an already completed task.
        /// </summary>
        protected override Task<InstrumentType> GetRealInstrumentTypeAsync(char modelType, bool hasTransmission, CancellationToken ct = default)
        { 
          return Task.FromResult(GetRealInstrumentType(modelType, hasTransmission)); 
        }

        private InstrumentType GetRealInstrumentType(char modelType, bool hasTransmission)
        {
            // The comparison is case-sensitive: 'r' gives Fenlevik, while 'R' or any other
            // character gives UNKNOWN, and hasTransmission has no effect.
            if(modelType == 'r') //201 //205
                return InstrumentType.Fenlevik;
            else
                return InstrumentType.UNKNOWN;
        }  


        static FenlevikSpectroDriver() => MasterInstrumentType = InstrumentType.Fenlevik;
        public override bool SupportGlossMeasurement()
        {
            return false;
        }

        public override bool DoAutomaticCalibrationCorrection()
        {
            return false; //there is no white ref on the 200, the CC Tile is the White ref.
        }

        public override bool SupportSciMeasurement()
        {
            return true;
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

        protected override bool SkipSettingAndPhysicalApertureMatch()
        {
            return true;
        }

        protected override bool SkipUpdateCalibrationTimeInterval()
        {
            return true;
        }


        /// <summary>
        /// The value is fixed, so callers never see this driver ask for calibration.
        /// </summary>
        public bool NeedsCalibration => false;

        #region Legacy members to be removed in the future

        /// <summary>
        /// These explicit implementations are reachable only through an ISpectroDriver or
        /// IHasSpectroDriverConfiguration reference, and each returns or sets the base member
        /// unchanged.
        /// </summary>
        string ISpectroDriver.InstrumentDriverId => base.InstrumentDriverId;

        string ISpectroDriver.SupplierName => base.SupplierName;

        Selratia.BusinessObject.SpectrumBO ISpectroDriver.Spectrum { get => base.Spectrum; set => base.Spectrum = value; }
        DataSet ISpectroDriver.ConfigurationDS { get => base.ConfigurationDS; set => base.ConfigurationDS = value; }

        void ISpectroDriver.SaveConfiguration() => base.SaveConfiguration();

        void ISpectroDriver.StopLocalTrigger() => base.StopLocalTrigger();
        bool ISpectroDriver.Measure() => base.Measure();
        void ISpectroDriver.Calibrate() => base.Calibrate();
        Selratia.Biz.Datasets.SpectrumConditionsDS ISpectroDriver.SpectrumConditions => base.SpectrumConditions;
        ConfigurationControlBase IHasSpectroDriverConfiguration.ConfigurationControl => base.ConfigurationControl;
        #endregion

    }
}
