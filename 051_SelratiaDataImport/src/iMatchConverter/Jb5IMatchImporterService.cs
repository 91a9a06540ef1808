/*
 * Builds the dataset rows for one imported sample inside a SampleBO: a sample row, a
 * sample-spectrum row that belongs to it, and a spectrum row that holds the curve and links to
 * both the spectrum conditions and that sample-spectrum row. The calls have to run in order,
 * because CreatSampleSpectrumRow takes the row from CreateSampleRow and AddSpectrumRow takes the
 * row from CreatSampleSpectrumRow. Each row gets a new key from SequentialGuidCreator.
 */
using System;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Computation.SpectrumCalc;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;

namespace Selratia.DataImport.iMatchConverter
{
    public static class Jb5IMatchImporterService
    {
        public static SampleDS.SampleRow CreateSampleRow(SampleBO aSampleBo, string sampleName, DateTime sampleCreationTime)
        {
            var sampleRow = aSampleBo.Sample.AddSampleRow(SequentialGuidCreator.NewGuid(), 3, Guid.Empty, Guid.Empty, sampleName,
                "",
                0.0d, 0.0d, 0.0d, 0.0d, 0.0d, 1, 0,
                0.0d, 0.0d, 0.0d, 0.0d,
                0.0d, sampleCreationTime, sampleCreationTime, 0, 0.0m, false,
                100d, false, 100d, "",
                0, sampleCreationTime, 0, 0, 0, "", 0, 0, false, "");
            // The add call has no arguments for these optional sample links or the expiration
            // date, so they are set to null afterwards and the new sample points to no other
            // sample.
            sampleRow.SetBacking_Sample_OIDNull();
            sampleRow.SetWhitebase_SampleOIDNull();
            sampleRow.SetFulltone_Sample_OIDNull();
            sampleRow.SetGrouping_Sample_OIDNull();
            sampleRow.SetMaster_Sample_OIDNull();
            sampleRow.SetExpirationDateNull();
            return sampleRow;
        }


        public static void AddSpectrumRow(SampleBO aSampleBo, 
            SampleDS.SpectrumConditionsRow spectrumConditionsRow, double[] spectrum,
            SampleDS.Sample_SpectrumRow sampleSpectrumRow)
        {
            // The row is created detached and filled completely, including both parent links,
            // before AddSpectrumRow puts it into the table.
            var spectrumRow = aSampleBo.Spectrum.NewSpectrumRow();
            spectrumRow.Spectrum_OID = SequentialGuidCreator.NewGuid();
            spectrumRow.SpectrumConditionsRow = spectrumConditionsRow;
            spectrumRow.Sequence = 1;
            spectrumRow.IlluminationAngle = "";
            spectrumRow.DetectionAngle = "";
            // The X axis comes from SpectrumHelper.GetXData, while Y is the given array as it is;
            // both are stored as strings.
            spectrumRow.XData = SpectrumHelper.SpectrumArrayToString(SpectrumHelper.GetXData(spectrum));
            spectrumRow.YData = SpectrumHelper.SpectrumArrayToString(spectrum);
            spectrumRow.Label = "";
            spectrumRow.Info = "";
            spectrumRow.InstrumentCorrection = 1;
            spectrumRow.Sample_SpectrumRow = sampleSpectrumRow;
            aSampleBo.Spectrum.AddSpectrumRow(spectrumRow);

        }

        public static SampleDS.Sample_SpectrumRow CreatSampleSpectrumRow(SampleBO aSampleBo, DateTime sampleCreationTime, SampleDS.SampleRow sampleRow)
        {
            // The creation time and the current user's id are recorded on the row, which is added
            // to the table right away.
            var sampleSpectrumRow = aSampleBo.Sample_Spectrum.AddSample_SpectrumRow(SequentialGuidCreator.NewGuid(), sampleRow, Guid.Empty, 1,
                "", 0, sampleCreationTime,
                ObjectFactory.Create<IUserState>().GetUserId(), 0.0d,
                0.0d, 0.0d);
            sampleSpectrumRow.SetSurfaceTemperatureNull();
            sampleSpectrumRow.SetUnitTemperatureNull();
            sampleSpectrumRow.SetHumidityNull();
            sampleSpectrumRow.SetSpectrum_OIDNull();
            return sampleSpectrumRow;
        }
    }
}
