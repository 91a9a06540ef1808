/*
 * Converts between an L, a, b color and a sample business object in both directions, then hands
 * that sample's spectrum to the inherited display properties. CalcSpectrumFromLab builds an
 * artificial reflectance spectrum from the current L, a, b values and wraps it in a freshly built
 * one-sample dataset held by SampleBO. CalcLabFromSpectrum reads L, a, b back out of that sample's
 * over-white spectrum. The property setters only store values, so each conversion runs only when
 * called explicitly. The shared inCalculation flag stops a conversion from starting while another
 * runs, and RedrawSpectrum needs SampleBO to hold a sample first.
 */
using System;
using System.ComponentModel;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Computation;
using Selratia.Computation.SpectrumCalc;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Computation;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Controls
{
    public class LABCombiShadeView : CombiShadeView
    {
        /// <summary>
        /// Rebuilt on every CalcSpectrumFromLab call, it holds one sample row, one
        /// spectrum-conditions row, one sample-spectrum row and one spectrum row.
        /// </summary>
        private SampleDS sampleDs;
        private SampleBO sampleBo;
        /// <summary>
        /// Re-entrancy guard shared by both conversion methods: set when a conversion starts and
        /// cleared when it finishes.
        /// </summary>
        private bool inCalculation;
        /// <summary>
        /// Current color coordinates; CalcLabFromSpectrum writes these fields directly rather than
        /// going through the property setters.
        /// </summary>
        protected double l, a, b;

        public LABCombiShadeView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Setting L only stores the value; the spectrum is not rebuilt until CalcSpectrumFromLab
        /// is called.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double L
        {
            get { return l; }
            set {
                if (value != l)
                {
                    l = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double A
        {
            get { return a; }
            set
            {
                if (value != a)
                {
                    a = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double B
        {
            get { return b; }
            set
            {
                if (value != b)
                {
                    b = value;
                }
            }
        }

        /// <summary>
        /// CalcSpectrumFromLab fills an existing instance through Set rather than replacing it, so
        /// the reference returned here stays the same object after a recalculation.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SampleBO SampleBO
        {
            get { return sampleBo; }
            set
            {
                if (sampleBo != value)
                {
                    sampleBo = value;
                }
            }
        }

        /// <summary>
        /// Builds a complete artificial sample from L, a, b. The spectrum row links to a conditions
        /// row and to a sample-spectrum row, which in turn links to the new sample row.
        /// </summary>
        public void CalcSpectrumFromLab()
        {
            // A call made while a conversion is running returns at once without doing anything.
            if (inCalculation) return;
            inCalculation = true;

            // A new dataset on each call keeps rows from an earlier call from mixing with this
            // one.
            sampleDs = new SampleDS();
            // The spectrum uses the global observer and illuminant, and its 31 bands match
            // NumberOfBands on the conditions row below: at 10 nm steps from 400, band 31 lands at
            // 400 + 30 × 10 = 700 nm.
            var spectrumDS = ((IArtificialSpectrum)ServiceLocator.ObjectFactory
                .Create<ArtificialSpectrumBo>())
                .GetSmoothArtificialSpectrumFromLab(L, a, b, (int)ColorimetryGlobals.OBSERVER, ColorimetryGlobals.ILLUMINANT,
                    true, 31, BandpassCorrectedState.NotCorrected);

            // Guid.Empty, empty strings and zeros fill the columns that an artificial sample has
            // no value for, while the three color columns take the current l, a, b.
            var sampleRow =
                sampleDs.Sample.AddSampleRow(
                    SequentialGuidCreator.NewGuid(),
                    3,//refType
                    Guid.Empty,//refOID
                    Guid.Empty,//parentOID
                    "",//calibrationTag
                    "",//countryOfOrigin    
                    0d,//specularTransmittanceIncluded
                    0d,//lightTrapReflectAirMeasurement
                    0d,//lightTrapReflectAerosolMeasurement
                    0d,//whitebaseAerosolDataMeasurement
                    0d,//whitebaseAirDataMeasurement
                    1,//sampleNo
                    0,//magnification
                    l,//la
                    a,//laa
                    b,//lb
                    0d,//pk
                    0d,//sampleSurface
                    DateTime.UtcNow,//creationTime
                    DateTime.UtcNow,//lastUpdateTime
                    0,//approval
                    0.0m,//glossL
                    false,//whitebaseDestroyed
                    100.0,//whitebaseThreshold
                    false,//spotColorDestroyed
                    100.0,//spotColorThreshold
                    "",//condition
                    0,//guidedUvc
                    DateTime.UtcNow,//measTime
                    0d,//rCvsol
                    0d,//ix
                    0d,//iy
                    "",//sampleTag
                    0,//standardSample
                    0,//sampleClass
                    false,//origSampleDestroyed
                    "");//resourceTag
            // The dataset is new and holds only the row just added, so index 0 is sampleRow; its
            // optional sample links and expiration date are marked null.
            SampleDS.SampleRow sample = sampleDs.Sample[0];
            sample.SetWhitebase_SampleOIDNull();
            sample.SetBacking_Sample_OIDNull();
            sample.SetFulltone_Sample_OIDNull();
            sample.SetGrouping_Sample_OIDNull();
            sample.SetMaster_Sample_OIDNull();
            sample.SetExpirationDateNull();

            // Describes the spectrum as reflectance in %R over 31 bands from 400 nm at 10 nm
            // steps, with an artificial origin.
            var spectrumConditionRow =
                sampleDs.SpectrumConditions.AddSpectrumConditionsRow(
                    SequentialGuidCreator.NewGuid(),
                    "Reflectance", //PhotometricType
                    GeometryType.Wildcard.Code, //Geometry
                    "SPIN", //SourceType
                    400, //WavelengthStart
                    10, //WavelengthInterval
                    31, //NumberOfBands
                    "nm",//units
                    "%R", //yAxisUnits
                    (string)SpectrumOriginType.Artificial,//origin
                    "", //typeOfUVOpt
                    "", //autoFilterUse
                    "", //rmVectorUse
                    "", //captureLuminous
                    "", //filterUse
                    0, //numberOfSpecular
                    2);

            // The current user's id is recorded as the last updater of the sample-spectrum row.
            IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();

            var sampleSpecRow =
                sampleDs.Sample_Spectrum.AddSample_SpectrumRow(
                    SequentialGuidCreator.NewGuid(),
                    sampleRow,//Sample_OID  
                    Guid.Empty,//User_ID
                    1,//MeasureCount
                    "WHITE",//lightConditionType                    
                    0,//deviceType
                    DateTime.UtcNow,//MeasurementTime
                    userState.GetUserId(),//LastUpdatedUserOID
                    0.0,//SurfaceTemperature
                    0.0,//UnitTemperature
                    0.0);//Humidity
            // Temperatures and humidity passed as 0.0 above are marked null here, so they read as
            // null rather than zero, and the spectrum link is cleared the same way.
            sampleSpecRow.SetSurfaceTemperatureNull();
            sampleSpecRow.SetUnitTemperatureNull();
            sampleSpecRow.SetHumidityNull();
            sampleSpecRow.SetSpectrum_OIDNull();


            // The reflectance array becomes the string stored in the spectrum row's Data column.
            var spectrumString = SpectrumHelper.SpectrumArrayToString(spectrumDS);
            sampleDs.Spectrum.AddSpectrumRow(
                SequentialGuidCreator.NewGuid(),
                spectrumConditionRow,//SpectrumConditions
                1,//Sequence  
                "",//XAxisUnits 
                "",//YAxisUnits
                "",//DataCharacteristic 
                spectrumString,//Data
                "",//TmplDataCharacteristic 
                "",//MathOperation
                1.0,//GainOffset
                sampleSpecRow,//Sample_Spectrum 
                null);//PreviousSpectrum_Sequence                                   

            //Construct the sampleBo object
            if (sampleBo == null)
                sampleBo = new SampleBO(sampleDs);
            else
                sampleBo.Set(sampleDs);
            inCalculation = false;
        }

        /// <summary>
        /// Converts the first sample's over-white spectrum back to L, a, b using the default
        /// coordinate conditions and that spectrum's own bandpass-correction state, then overwrites
        /// l, a and b.
        /// </summary>
        public void CalcLabFromSpectrum()
        {
            if (inCalculation) return;
            // With no spectrum rows there is nothing to convert, so l, a, b keep their values;
            // this check comes before the flag is set, so returning here leaves the flag clear.
            if (sampleBo.Spectrum.Count <= 0) return;
            inCalculation = true;

            // The angle passed to the coordinate calculation is the default angle spectrum
            // sequence of the first sample row.
            int angleInMillions = SampleBO.GetDefaultAngleSpectrumSequence(sampleBo.Sample[0]);

            var coordData = ColorCoordinateEx.GetColorCoordinateDs(
                sampleBo.OverWhiteSpectrum,
                new SpectrumDescriptorImpl(sampleBo),
                CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND,//coordCalcCond
                angleInMillions, //angle
                sampleBo.OverWhiteSpectrum.Spectrum[0].SpectrumConditionsRow.GetBandpassCorrectedState()
                );

            // Only the first coordinate row is read.
            l = coordData.ColorCoordinate[0].L;
            a = coordData.ColorCoordinate[0].a;
            b = coordData.ColorCoordinate[0].b;

            inCalculation = false;
        }

        /// <summary>
        /// Builds one over-white spectrum object from SampleBO and assigns that same instance to
        /// all four inherited spectrum properties, so standard and predicted, over white and over
        /// black, all receive the same object.
        /// </summary>
        public void RedrawSpectrum()
        {
            SpectrumBO spectrumBo = new SpectrumBO();
            spectrumBo.SetOverWhiteSpectrum(sampleBo, -1);
            OverWhiteSpectraStandard = spectrumBo;
            OverBlackSpectraStandard = spectrumBo;
            OverWhiteSpectraPredicted = spectrumBo;
            OverBlackSpectraPredicted = spectrumBo;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LABCombiShadeView));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            Name = "LABCombiShadeView";
            ResumeLayout(false);
        }
    }
}
