/*
 * Contract for building JobCondition entities, on top of the base entity factory. The Create
 * overloads differ in where the measuring side of a condition comes from: explicit values, a
 * measured CQSpectrumCondition, or facts and evaluation condition objects. Most scalar settings
 * are nullable, so callers may leave the angle sequence, Saunderson correction, gloss subtraction,
 * instrument factor and offset, and sequence unset. Each overload returns a single JobCondition;
 * the limits, where passed, come as a caller-owned list.
 */
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Builds the conditions of a colour quality job: a wildcard condition for an illuminant and
    /// observer, a copy of a condition, a condition from explicit measuring and evaluation values,
    /// from a measured spectrum condition, or from facts and evaluation conditions.
    /// </summary>
    public interface IJobConditionFactory : IEntityFactoryBase<JobCondition>
    {
        /// <summary>
        /// Takes only illuminant, observer and limits; no geometry, instrument or spectrum settings
        /// are passed.
        /// </summary>
        JobCondition CreateWildcard(StdIlluminant stdIlluminant, StdObserver stdObserver, IList<JobLimit> jobLimits);

        JobCondition Create(JobCondition jobCondition);

        /// <summary>
        /// Geometry and specular handling come as one combined SpecularGeometryType value; the
        /// other parameters match the next overload.
        /// </summary>
        JobCondition Create(StdIlluminant stdIlluminant, StdObserver stdObserver, SpecularGeometryType specularGeometryType, string name,
            int? angleSequence, bool? applySaunderson, bool? subtractGlossStd, double? glossSubtractionStd, bool? subtractGlossSample,
            double? glossSubtractionSample, double? instrumentFactor, double? instrumentOffset, InstrumentType instrumentType,
            string instrumentSerialNumber, SpectrumAdjustmentMode spectrumAdjustmentMode, ColorQualitySpectrumFormat spectrumFormat,
            ColorQualityFilterType filterType, IList<JobLimit> jobLimits, string aperture, int? sequence);

        /// <summary>
        /// Same parameters as the previous overload, but geometry and specular type are passed as
        /// separate values.
        /// </summary>
        JobCondition Create(StdIlluminant stdIlluminant, StdObserver stdObserver, GeometryType geometryType, SpecularType specularType,
            string name, int? angleSequence, bool? applySaunderson, bool? subtractGlossStd, double? glossSubtractionStd,
            bool? subtractGlossSample, double? glossSubtractionSample, double? instrumentFactor, double? instrumentOffset,
            InstrumentType instrumentType, string instrumentSerialNumber, SpectrumAdjustmentMode spectrumAdjustmentMode,
            ColorQualitySpectrumFormat spectrumFormat, ColorQualityFilterType filterType, IList<JobLimit> jobLimits, string aperture,
            int? sequence);

        /// <summary>
        /// Unlike the explicit overloads, this one takes no instrument type, serial number,
        /// spectrum format, filter type, aperture or limits, only the CQSpectrumCondition beside
        /// illuminant, observer and correction settings.
        /// </summary>
        JobCondition Create(CQSpectrumCondition spectrumCondition, StdIlluminant stdIlluminant, StdObserver stdObserver,
            string conditionName, int? angleSequence, bool? applySaunderson, bool? subtractGlossStd, double? glossSubtractionStd,
            bool? subtractGlossSample, double? glossSubtractionSample, double? instrumentFactor, double? instrumentOffset,
            SpectrumAdjustmentMode spectrumAdjustmentMode, int? sequence);

        /// <summary>
        /// The measuring and evaluation sides arrive as interface objects, plus only a name and an
        /// optional sequence.
        /// </summary>
        JobCondition Create(IFactsCondition factsCondition, IEvaluationCondition evaluationCondition, string name, int? sequence);
    }
}
