/*
 * Builds assessment measurement sources from either an averaged instrument measurement or a stored
 * library sample. The factory keeps the collaborators it receives in its constructor and passes
 * them on, so each call creates a new source that shares those same service instances. The
 * instrument path needs only the production assessment factory. The library path also takes the
 * logger, the spectrum condition factory, the over-white-and-black converter and the geometry and
 * filter mappers.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Services;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Factories;

public class AssessmentMeasurementSourceFactory : IAssessmentMeasurementSourceFactory
{
    /// <summary>
    /// Held only to pass on to library sample sources; the instrument path never uses the logger.
    /// </summary>
    private readonly IColibriLoggerSingleton logger;
    private readonly IProductionAssessmentFactory productionAssessmentFactory;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;
    private readonly IGeometryMapper geometryMapper;
    private readonly IFilterMapper filterMapper;

    public AssessmentMeasurementSourceFactory(
        IColibriLoggerSingleton logger,
        IProductionAssessmentFactory productionAssessmentFactory,
        ISpectrumConditionFactory spectrumConditionFactory,
        IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter,
        IGeometryMapper geometryMapper,
        IFilterMapper filterMapper)
    {
        this.logger = logger;
        this.productionAssessmentFactory = productionAssessmentFactory;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.overWhiteAndBlackModelConverter = overWhiteAndBlackModelConverter;
        this.geometryMapper = geometryMapper;
        this.filterMapper = filterMapper;
    }

    /// <summary>
    /// Wraps the measurement in a new source on each call, so nothing is cached, and the argument
    /// is not null-checked here.
    /// </summary>
    public IAssessmentMeasurementSource FromInstrument(AveragedMeasurement measurement)
    {
        return new InstrumentMeasurementSource(measurement, productionAssessmentFactory);
    }

    /// <summary>
    /// Passes the sample and all six stored collaborators, in constructor order, to a new source on
    /// each call.
    /// </summary>
    public IAssessmentMeasurementSource FromLibrarySample(Sample sample)
    {
        return new LibrarySampleMeasurementSource(
            sample,
            logger,
            productionAssessmentFactory,
            spectrumConditionFactory,
            overWhiteAndBlackModelConverter,
            geometryMapper,
            filterMapper);
    }
}
