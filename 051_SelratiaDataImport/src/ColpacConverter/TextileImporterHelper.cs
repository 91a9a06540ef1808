using System;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;

namespace Selratia.DataImport.ColpacConverter
{
    /// <summary>
    /// Adds the samples read by the textile file readers (HELIOS) to a SampleBO.
    /// </summary>
    public static class TextileImporterHelper
    {
        /// <summary>
        /// Adds one standard named <paramref name="sampleName"/>, created at <paramref name="creationDate"/>,
        /// with one measurement holding <paramref name="yData"/> under <paramref name="spectrumConditions"/>.
        /// </summary>
        public static SampleDS.SampleRow CreateTextileSample(string sampleName, SampleBO sampleBO,
            SampleDS.SpectrumConditionsRow spectrumConditions, DateTime creationDate, double[] yData)
        {
            var utcNow = DateTime.UtcNow;
            var userId = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();

            var sampleRow = sampleBO.AddEmptySampleRow(SAMPLE_TYPE.Standard);
            sampleRow.Name = sampleName;
            sampleRow.CreationDate = creationDate;
            sampleRow.SetBacking_Sample_OIDNull();
            sampleRow.SetWhitebase_SampleOIDNull();
            sampleRow.SetFulltone_Sample_OIDNull();
            sampleRow.SetGrouping_Sample_OIDNull();
            sampleRow.SetMaster_Sample_OIDNull();

            var sampleSpectrum = sampleBO.Sample_Spectrum.AddSample_SpectrumRow(
                SequentialGuidCreator.NewGuid(), sampleRow, Guid.Empty, 1, "", 0, utcNow, userId, 0, 0, 0);
            sampleSpectrum.SetSurfaceTemperatureNull();
            sampleSpectrum.SetUnitTemperatureNull();
            sampleSpectrum.SetHumidityNull();
            sampleSpectrum.SetSpectrum_OIDNull();

            // An over-white spectrum: no link to another spectrum (the generated AddSpectrumRow
            // overload takes no null parent).
            var spectrum = sampleBO.Spectrum.NewSpectrumRow();
            spectrum.Spectrum_OID = SequentialGuidCreator.NewGuid();
            spectrum.SpectrumConditionsRow = spectrumConditions;
            spectrum.Sequence = 1;
            spectrum.IlluminationAngle = "";
            spectrum.DetectionAngle = "";
            spectrum.XData = "";
            spectrum.YData = SpectrumHelper.SpectrumArrayToString(yData);
            spectrum.Label = "";
            spectrum.Info = "";
            spectrum.InstrumentCorrection = 1;
            spectrum.Sample_SpectrumRow = sampleSpectrum;
            sampleBO.Spectrum.AddSpectrumRow(spectrum);
            return sampleRow;
        }
    }
}
