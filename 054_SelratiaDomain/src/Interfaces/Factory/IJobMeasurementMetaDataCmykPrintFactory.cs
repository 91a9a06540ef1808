/*
 * Declares how CMYK print meta data is built: empty, from either sample type, or from explicit
 * tone values and grid position with optional nominal and density values. It also inherits the
 * members of IEntityFactoryBase.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.Cq.Entities.Sample;

namespace Selratia.Domain.Interfaces.Factory;

public interface IJobMeasurementMetaDataCmykPrintFactory: IEntityFactoryBase<JobMeasurementMetaDataCmykPrint>
{
    JobMeasurementMetaDataCmykPrint CreateEmpty();

    JobMeasurementMetaDataCmykPrint Create(AbstractSample sample);

    /// <summary>
    /// The four tone values are required; breakdown and the nominal and density figures are
    /// nullable.
    /// </summary>
    JobMeasurementMetaDataCmykPrint Create(double cyan, double magenta, double yellow, double black, double? breakdown,
        PrintMeasurementClassification classification, int fulltoneId, int xCoord, int yCoord, double? nominalTvi,
        double? nominalSctv, double? manualDensity, double? manualDensityLambdaMax);

    JobMeasurementMetaDataCmykPrint Create(CQAbstractSample sample);
}
