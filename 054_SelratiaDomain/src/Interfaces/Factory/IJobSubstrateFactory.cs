/*
 * Declares how JobSubstrate entities are produced: from a CQSubstrate, from a JobMeasurement, from
 * an existing JobSubstrate under a new condition, from a synthetic target color, or as default
 * white bases. The white-base methods come in pairs, one taking explicit geometry, specular,
 * instrument, serial number and filter values and one taking an IFactsCondition.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Entities.Sample.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobSubstrateFactory : IEntityFactoryBase<JobSubstrate>
    {
        JobSubstrate CreateSubstrate(CQSubstrate substrate, JobCondition condition, JobTypeEnum jobTypeEnum);
        /// <summary>
        /// Both optional parameters default to null, so a caller can pass only the measurement.
        /// </summary>
        JobSubstrate CreateSubstrate(JobMeasurement jobMeasurement, CQSAMPLE_TECHNOLOGYEnum? substrateSampleTechnology = null, double? substrateFactor = null);
        /// <summary>
        /// Takes the chosen color condition together with the full condition set.
        /// </summary>
        JobSubstrate CreateSubstrate(JobSubstrate substrate, JobCondition colorCondition, IReadOnlyCollection<JobCondition> allConditions);

        JobSubstrate CreateArtificial(IColorCoordLabCh targetColor, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition);

        JobSubstrate CreateDefaultWhitebase(GeometryType geometryType, SpecularType specularType, InstrumentType instrumentType, 
            string instrumentSerialNumber, ColorQualityFilterType filterType);
        JobSubstrate CreateDefaultWhitebase(IFactsCondition factsCondition);

        /// <summary>
        /// The over-white/over-black white base mirrors CreateDefaultWhitebase, with the same two
        /// argument forms.
        /// </summary>
        JobSubstrate CreateOverWhiteOverBlackDefaultWhitebase(IFactsCondition factsCondition);

        JobSubstrate CreateOverWhiteOverBlackDefaultWhitebase(GeometryType geometryType, SpecularType specularType, InstrumentType instrumentType,
            string instrumentSerialNumber, ColorQualityFilterType filterType);
    }
}
