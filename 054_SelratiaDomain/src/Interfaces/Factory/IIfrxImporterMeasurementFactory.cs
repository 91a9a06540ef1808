/*
 * Declares how measurements are built for the Ifrx importer: a Measurement or a CQMeasurement from
 * a SpectrumCondition, over-white and over-black spectra lists and an optional creation date, or
 * CopyAndConvertMeasurement from an existing Measurement and a SpectrumCondition.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.Cq.Entities.Spectrum;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IIfrxImporterMeasurementFactory : IEntityFactoryBase<Measurement>
    {
        Measurement Create(SpectrumCondition spectrumCondition, 
            IList<double[]> overWhiteSpectra, 
            IList<double[]> overBlackSpectra,
            DateTime? creationDate);

        CQMeasurement CreateCQMeasurement(SpectrumCondition spectrumCondition,
            IList<double[]> overWhiteSpectra,
            IList<double[]> overBlackSpectra,
            DateTime? creationDate);

        Measurement CopyAndConvertMeasurement(Measurement thisMeasurement,
            SpectrumCondition spectrumCondition);
    }
}
