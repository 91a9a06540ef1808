/*
 * Builds assessment spectral data for one library sample. It picks a facts condition from the
 * job's filter, or a wildcard condition when the job has none, and converts the sample into an
 * over-white model with an optional over-black model. It then wraps their spectra, gloss and
 * mapped facts into an over-white result or a combined result. A sample with nothing matching the
 * condition raises an exception.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class LibrarySampleMeasurementSource(
    Sample sample,
    IColibriLoggerSingleton logger,
    IProductionAssessmentFactory productionAssessmentFactory,
    ISpectrumConditionFactory spectrumConditionFactory,
    IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter,
    IGeometryMapper geometryMapper,
    IFilterMapper filterMapper)
    : IAssessmentMeasurementSource
{
    public IAssessmentSpectralDataBase? GetSpectralData(IAssessmentJobBase job)
    {
        // With no filter, the wildcard condition matches any stored spectrum; a filter narrows the
        // lookup. Both branches ask for the wildcard spectrum format.
        var factsCondition = job.Properties.Filter is null
            ? spectrumConditionFactory.CreateFactsCondition(spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard))
            : productionAssessmentFactory.CreateFactsCondition(job.Properties.Filter, SpectrumFormat.Wildcard);

        var overWhiteAndBlackModel = overWhiteAndBlackModelConverter.ConvertToOverWhiteAndBlackModel(sample, factsCondition);

        // A null model means the sample holds nothing for this condition; it is logged at debug
        // level and thrown rather than returned as null.
        if (overWhiteAndBlackModel is null)
        {
            string displayText = factsCondition.FactsDisplayString();
            logger.DebugFormat("No spectral data for '{0}'.", displayText);
            throw new LibraryElementSpectralDataMissingException(displayText);
        }

        var source = overWhiteAndBlackModel.OverWhiteModel;
        var overBlack = overWhiteAndBlackModel.OverBlackModel;

        // The facts are mapped from the condition stored on the over-white model, not the
        // requested one.
        var facts = AssessmentFactsConditionMapper.FromDomain(source.FactsCondition, geometryMapper, filterMapper);

        var overWhiteSpectra = source.GetAllSpectra().AsReadOnly();

        // When there are no over-black measurements, only the over-white variant is produced.
        if (overBlack is null)
        {
            return new AssessmentSpectralDataOverWhite(overWhiteSpectra, facts, source.Gloss);
        }

        var overBlackSpectra = overBlack.GetAllSpectra().AsReadOnly();

        // The same facts object describes both halves, and contrast is left unset.
        return new AssessmentSpectralDataOverWhiteAndOverBlack(overWhiteSpectra, facts, source.Gloss, overBlackSpectra, facts, contrast: null);
    }
}
