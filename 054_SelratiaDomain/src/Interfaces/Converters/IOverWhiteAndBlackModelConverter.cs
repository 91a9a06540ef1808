/*
 * Contract for turning job measurements, or a sample filtered by a facts condition, into
 * over-white/over-black models or single measurement models. It also builds a job measurement from
 * a target measurement plus such a model, an optional thickness and custom properties.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Converters
{
    public interface IOverWhiteAndBlackModelConverter
    {
        IEnumerable<IOverWhiteAndBlackModel> ConvertToOverWhiteAndBlackModels(IEnumerable<JobMeasurement> measurements);

        IOverWhiteAndBlackModel ConvertToOverWhiteAndBlackModel(JobMeasurement measurements);

        IOverWhiteAndBlackModel ConvertToOverWhiteAndBlackModel(AbstractSample sample, IFactsCondition filterCondition);

        ISingleMeasurementModel Convert(JobMeasurement measurements);

        ISingleMeasurementModel Convert(AbstractSample sample, IFactsCondition filterCondition);

        JobMeasurement GetOverWhiteAndOverBlackJobMeasurement(
            JobMeasurement targetMeasurement,
            IOverWhiteAndBlackModel extendedOverWhiteAndBlackModel,
            double? thickness,
            Dictionary<string, Tracking.ColorQualityJobMeasurementDomainCustomProperty> customProperties);
    }
}
