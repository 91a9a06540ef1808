/*
 * Wraps a measured spectrum in a newly created dependent standard sample and caches colorimetry
 * results for display. The constructor registers the spectrum as the sample's measurement,
 * computes color coordinates, and links any attached images to the new sample spectrum row.
 * UpdateSample and the IlluminantBo setter recompute the cached coordinates. Gloss, temperature
 * and humidity averages are filled only when their Update methods are called, and the string
 * properties format whatever is cached.
 */
using System;
using System.Linq;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Computation;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Colorimetry;
using Selratia.Computation.SpectrumCalc;
using C15.Biz.Extensions;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Spectrometer.Legacy.UI
{
    public class SpectrumWrapper
    {
        private readonly SpectrumBO spectrum;                           // SA spectrum
        private SpectrumBO colorSpectrum;                               // spectrum used for colorimetry
        private readonly ISample sample;                                // C15 standard to store spectrum
        private readonly ISpectrumMeas measurement;                     // high level class to access and store SA spectrum
        private IlluminantBO illuminantBo;                              // illumint to use for colorimetry
        private ColorCoordinateDS colorCoordinateDs;                    // buffer for latest color calculation result
        private double mfxIndex;                                       // buffer for latest MFX measurement
        private double? averageGloss;
        private Temperature averageSurfaceTemperature;                      // Average temperature of surface
        private Temperature averageUnitTemperature;                         // Average unit or system temperature
        private double? averageHumidity;

        // Constructor
        public SpectrumWrapper(SpectrumBO spectrum, string name, IlluminantBO illu)
        {
            this.spectrum = spectrum;
            // colorSpectrum starts as the original spectrum; UpdateSample later swaps in the
            // averaged over-white spectrum, while spectrum keeps the original.
            colorSpectrum = spectrum;
            sample = ColibriBusinessObjectFactory.CreateDependentStandard();
            measurement = sample.SpectrumMeasCollection.AddMeasurement(spectrum);
            sample.Name = name;
            illuminantBo = illu;
            // illuminantBo must already be assigned here, because CalculateColorCoordinates reads
            // it.
            CalculateColorCoordinates();
            if (spectrum.ImageBO != null && spectrum.ImageBO.Image.Count > 0)
            {
                // A single MoveNext takes the first default measurement, which is the one just
                // added, so its OID becomes the foreign key for every image.
                var enumerator = sample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
                enumerator.MoveNext();
                var id = enumerator.Current.SampleSpectrumRow.Sample_Spectrum_OID;
                spectrum.ImageBO.AddForeignKeyToAllImages(id, "Sample_Spectrum");
            }
        }

        // member functions
        public void AddOverBlackMeasurement(SpectrumDS spectrumOverBlack)
        {
            measurement?.AddOverBlackMeasurement(spectrumOverBlack);
        }

        // properties
        public ISample Sample => sample;

        public SpectrumBO Spectrum => spectrum;

        public double? GlossValue => averageGloss;
        
        public Temperature SurfaceTemperature => averageSurfaceTemperature;
        
        public Temperature UnitTemperature => averageUnitTemperature;
        
        public double? Humidity => averageHumidity;

        // Updates the values of the underlying sample to the new Average values
        public void UpdateSample(SpectrumBO spOverWhiteAverage, SpectrumBO spOverBlackAverage)
        {
            // An empty over-white average leaves the sample and the cached coordinates unchanged.
            if (spOverWhiteAverage.Spectrum.Count == 0) return;

            sample.SpectrumMeasCollection
                .AddOrOverrideMeasurement(spOverWhiteAverage)
                .AddOverBlackMeasurement(spOverBlackAverage);

            // The sample's Lab and preview are recalculated so that ColorPreview follows the new
            // average; the coordinates are then recomputed from the averaged spectrum.
            sample.CalculateLabAndColorPreview(true);
            colorSpectrum = spOverWhiteAverage;
            CalculateColorCoordinates();
        }
        
        // Updates the values of the gloss to the new Average values
        public void UpdateGloss()
        {
            // Resetting to null means that rows without gloss yield an empty Gloss string rather
            // than a stale value.
            averageGloss = null;
            if (Spectrum.SampleBO?.Sample_Spectrum_Ext != null && Spectrum.SampleBO.Sample_Spectrum_Ext.Count > 0)
            {
                double sum = 0;
                int count = 0;
                for (int n = 0; n < Spectrum.SampleBO.Sample_Spectrum_Ext.Count; n++)
                {
                    if (!Spectrum.SampleBO.Sample_Spectrum_Ext[n].IsGlossNull())
                    {
                        count++;
                        sum += Spectrum.SampleBO.Sample_Spectrum_Ext[n].Gloss;
                    }
                }
                
                // Only rows with gloss count: for example, 40, null and 60 give count 2 and an
                // average of 50.
                if (count > 0)
                    averageGloss = sum / count;
            }
        }
        
        // Updates the values of the temperatures to the new Average values
        public void UpdateTemperatures()
        {
            // Average over nullable doubles skips nulls and returns null when no row has a value.
            // It dereferences SampleBO, so it is only called after the null check below.
            double? ComputeAverage(Func<SampleDS.Sample_SpectrumRow, double?> getTemperature) =>
                Spectrum.SampleBO.Sample_Spectrum.Select(getTemperature).Average();

            // Without a SampleBO the earlier averages stay as they were, unlike gloss, which is
            // reset first.
            if (Spectrum.SampleBO == null)
                return;
            
            // The unit is supplied as a delegate that returns the user's UI temperature unit, or
            // Temperature.DefaultEnum() when the user state or its settings are absent.
            averageSurfaceTemperature = new Temperature(ComputeAverage(
                row => row.GetSurfaceTemperature().GetValueInDbFormat()), 
                () => ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>()?.UiSettings?.TemperatureUnit ?? 
                          Temperature.DefaultEnum());
            
            averageUnitTemperature = new Temperature(ComputeAverage(
                row => row.GetUnitTemperature().GetValueInDbFormat()), 
                () => ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>()?.UiSettings?.TemperatureUnit ?? 
                          Temperature.DefaultEnum());
            
            averageHumidity = ComputeAverage(
                row => row.GetHumidity());
        }

        public IlluminantBO IlluminantBo
        {
            get => illuminantBo;
            set
            {
                illuminantBo = value;
                // Assigning an illuminant recomputes the coordinates at once, so the Cie
                // properties always match the current illuminant.
                CalculateColorCoordinates();
            }
        }

        private void CalculateColorCoordinates()
        {
            // The global illuminant and observer are the defaults; the first row of illuminantBo
            // overrides both when present.
            string light = ColorimetryGlobals.ILLUMINANT;
            int observer = (int)ColorimetryGlobals.OBSERVER;
            if (illuminantBo != null && illuminantBo.Illuminant.Count > 0)
            {
                var illu = illuminantBo.Illuminant[0];
                light = illu.Light;
                observer = illu.Observer;
            }

            ICoordCalcCondition cond = new CoordCalcConditionImpl(observer, light);
            SpectrumDS.SpectrumRow row = colorSpectrum.GetDefaultSpectrumRow();
            double[] spec = SpectrumHelper.SpectrumStringToArray(row.YData);
            // The default row's YData string is parsed to an array, and the coordinates use that
            // row's descriptor and its bandpass-corrected state.
            colorCoordinateDs = ColorCoordinateEx.GetColorCoordinateDs(spec, new SpectrumDescriptorImpl(row), cond, 
                row.SpectrumConditionsRow.GetBandpassCorrectedState());
            // Exactly two spectrum rows are treated as MFX, with the second row paired against the
            // default row's data; otherwise mfxIndex keeps its previous value, which starts at 0.
            if (colorSpectrum.Spectrum.Count == 2)       // MFX
            {
                var spec_2 = SpectrumHelper.SpectrumStringToArray(colorSpectrum.Spectrum[1].YData);
                mfxIndex = ColorimetryEngine.MFXIndex(spec, spec_2);
            }
        }

        public string ColorPreview => sample.ColorPreview;

        /// <summary>
        /// The Cie properties read the first color coordinate row, with L, a, b and C given to two
        /// decimals and h to one.
        /// </summary>
        public string CieL => colorCoordinateDs.ColorCoordinate[0].L.ToString("f2");

        public string CieA => colorCoordinateDs.ColorCoordinate[0].a.ToString("f2");

        public string CieB => colorCoordinateDs.ColorCoordinate[0].b.ToString("f2");

        public string CieC => colorCoordinateDs.ColorCoordinate[0].C.ToString("f2");
        
        public string MfxIndex => mfxIndex.ToString("f2");

        public string CieH => colorCoordinateDs.ColorCoordinate[0].h.ToString("f1");

        /// <summary>
        /// Returns an empty string when UpdateGloss found no gloss values or has not run.
        /// </summary>
        public string Gloss => averageGloss != null? averageGloss.Value.ToString("f2") : string.Empty;

        public string Name
        {
           get => sample.Name;
           set => sample.Name = value;
        }
    }
}
