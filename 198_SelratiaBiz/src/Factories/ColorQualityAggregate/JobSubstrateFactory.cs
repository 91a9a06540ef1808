/*
 * Builds JobSubstrate entities, each wrapping exactly one JobMeasurement that is reclassified as
 * the substrate. The measurement comes from one of four sources: default white or black base
 * spectra, a classic CQSubstrate sample, an existing substrate re-derived for another condition,
 * or an artificial measurement built from a target colour. Measurement data and measurements come
 * from the injected factories. Every public path ends in the CreateSubstrate(JobMeasurement, ...)
 * overload, which sets up the two-way link between substrate and measurement.
 */
using Selratia.Domain.Exceptions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tracking;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Entities.Sample.Enums;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    public class JobSubstrateFactory : EntityFactoryBase<JobSubstrate>, IJobSubstrateFactory
    {
        /// <summary>
        /// The measurement factory builds the JobMeasurement that a substrate wraps, and the data
        /// factory builds the spectral data that goes into it.
        /// </summary>
        private readonly IJobMeasurementFactory jobMeasurementFactory;
        private readonly IJobMeasurementDataFactory jobMeasurementDataFactory;
        private readonly IColorStandardFactory colorStandardFactory;

        public JobSubstrateFactory(IJobMeasurementFactory jobMeasurementFactory, IColorStandardFactory colorStandardFactory, IJobMeasurementDataFactory jobMeasurementDataFactory)
        {
            this.jobMeasurementFactory = jobMeasurementFactory;
            this.colorStandardFactory = colorStandardFactory;
            this.jobMeasurementDataFactory = jobMeasurementDataFactory;
        }

        /// <summary>
        /// Reads geometry, specular type, instrument type, serial number and filter from the facts
        /// condition, then delegates to the explicit overload.
        /// </summary>
        public JobSubstrate CreateDefaultWhitebase(IFactsCondition factsCondition)
        {
            return CreateDefaultWhitebase(factsCondition.GeometryType(), factsCondition.SpecularType(), factsCondition.InstrumentType(), factsCondition.InstrumentSerialNumber, factsCondition.FilterType());
        }

        public JobSubstrate CreateDefaultWhitebase(GeometryType geometryType, SpecularType specularType, InstrumentType instrumentType, string instrumentSerialNumber, ColorQualityFilterType filterType)
        {
            // For D8 SCI/SCE geometry the data holds two spectra, both set to the default
            // whitebase. Specular and geometry types are not passed here, unlike the single-data
            // branch below.
            if (geometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
            {
                JobMeasurementDataSciSce data = jobMeasurementDataFactory.CreateSciSce(
                    Constants.DEFAULT_WHITEBASE(),
                    Constants.DEFAULT_WHITEBASE(),
                    ColorQualitySpectrumOriginType.Wildcard,
                    instrumentType,
                    instrumentSerialNumber,
                    null,
                    filterType,
                    null, null, null, null
                );

                // Every optional measurement attribute is null or default, and custom properties
                // start as an empty dictionary. CreateSubstrate later overrides the default
                // classification with Substrate.
                JobMeasurement jobMeasurement = jobMeasurementFactory.Create(data, jobMeasurementMetaData: null, thicknessInMm: null, concentration: null, measurementClassification: default, colorStandard: null, id: null, name: null, creationDate: null, modificationDate: null, memo: null, kubelkaMunkBoundaryCondition: null, jobMeasurementEvaluations: null, customProperties: new Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>(), businessId: null);

                return CreateSubstrate(jobMeasurement);
            }

            // Every other geometry gets single-spectrum data, with the specular and geometry enums
            // converted to their colour-quality equivalents.
            JobMeasurementDataSingle dataSingle = jobMeasurementDataFactory.CreateSingle(
                Constants.DEFAULT_WHITEBASE(),
                specularType.ToColorQualitySpecularTypeEnum(),
                geometryType.ToColorQualityGeometryType(),
                ColorQualitySpectrumOriginType.Wildcard,
                instrumentType,
                instrumentSerialNumber,
                null,
                filterType,
                null, null, null, null
            );

            JobMeasurement jobMeasurementDefault = jobMeasurementFactory.Create(dataSingle, jobMeasurementMetaData: null, thicknessInMm: null, concentration: null, measurementClassification: default, colorStandard: null, id: null, name: null, creationDate: null, modificationDate: null, memo: null, kubelkaMunkBoundaryCondition: null, jobMeasurementEvaluations: null, customProperties: new Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>(), businessId: null);

            return CreateSubstrate(jobMeasurementDefault);
        }

        public JobSubstrate CreateOverWhiteOverBlackDefaultWhitebase(IFactsCondition factsCondition)
        {
            return CreateOverWhiteOverBlackDefaultWhitebase(factsCondition.GeometryType(), factsCondition.SpecularType(), factsCondition.InstrumentType(), factsCondition.InstrumentSerialNumber, factsCondition.FilterType());
        }

        /// <summary>
        /// Always builds over-black data, whatever the geometry, pairing the default whitebase with
        /// the default blackbase. There is no separate SCI/SCE branch here.
        /// </summary>
        public JobSubstrate CreateOverWhiteOverBlackDefaultWhitebase(GeometryType geometryType, SpecularType specularType, InstrumentType instrumentType, string instrumentSerialNumber, ColorQualityFilterType filterType)
        {
            JobMeasurementDataOverblack dataOverblack = jobMeasurementDataFactory.CreateOverBlack(
                Constants.DEFAULT_WHITEBASE(),
                Constants.DEFAULT_BLACKBASE(),
                specularType.ToColorQualitySpecularTypeEnum(),
                geometryType.ToColorQualityGeometryType(),
                ColorQualitySpectrumOriginType.Wildcard,
                instrumentType,
                instrumentSerialNumber,
                null,
                filterType,
                null, null, null, null
            );

            JobMeasurement jobMeasurementOverblack = jobMeasurementFactory.Create(dataOverblack, jobMeasurementMetaData: null, thicknessInMm: null, concentration: null, measurementClassification: default, colorStandard: null, id: null, name: null, creationDate: null, modificationDate: null, memo: null, kubelkaMunkBoundaryCondition: null, jobMeasurementEvaluations: null, customProperties: new Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>(), businessId: null);

            return CreateSubstrate(jobMeasurementOverblack);
        }

        /// <summary>
        /// Converts a classic sample substrate and requires the conversion to yield exactly one
        /// measurement for the given condition and job type.
        /// </summary>
        public JobSubstrate CreateSubstrate(CQSubstrate substrate, JobCondition condition, JobTypeEnum jobTypeEnum)
        {
            NullCheck(substrate, nameof(substrate));

            List<JobMeasurement> jobMeasurementList = jobMeasurementFactory.CreateFromClassicSample(substrate, condition, jobTypeEnum);

            JobMeasurement jobMeasurement;

            // An empty result means no sample measurement matched the condition. The first classic
            // measurement is converted only so that its data can be reported in the
            // FilterMismatchException.
            if (jobMeasurementList.Count == 0)
            {
                JobMeasurementData data = jobMeasurementDataFactory.CreateFromClassicMeasurement(substrate.Measurements.FirstOrDefault());

                throw new FilterMismatchException(condition, data.Data);
            }

            // More than one matching measurement is ambiguous and is rejected with a plain
            // Exception.
            if (jobMeasurementList.Count > 1)
            {
                throw new Exception("Substrate issue");
            }

            jobMeasurement = jobMeasurementList.Single();

            // The measurement takes the sample's name, and the sample's technology and substrate
            // factor are carried onto the new JobSubstrate.
            jobMeasurement.Name = substrate.Name;

            return CreateSubstrate(jobMeasurement, substrate.Technology, substrate.SubstrateFactor);
        }

        /// <summary>
        /// Every creation path ends here. This overload mutates the given measurement, so the
        /// caller hands ownership of it to the new substrate.
        /// </summary>
        public JobSubstrate CreateSubstrate(JobMeasurement jobMeasurement, CQSAMPLE_TECHNOLOGYEnum? substrateSampleTechnology = null, double? substrateFactor = null)
        {
            NullCheck(jobMeasurement, nameof(jobMeasurement));

            JobSubstrate jobSubstrate = this.Create();

            // The substrate reuses the measurement's Oid, so both entities share one identifier.
            jobSubstrate.Oid = jobMeasurement.Oid;
            // Overwrites whatever classification the measurement had before.
            jobMeasurement.Classification = MeasurementClassification.Substrate;
            jobSubstrate.Measurement = jobMeasurement;
            // The nullable technology is converted; the opposite conversion is used when
            // re-deriving a substrate below.
            jobSubstrate.SubstrateSampleTechnology = substrateSampleTechnology.ToSAMPLE_TECHNOLOGY();
            jobSubstrate.SubstrateFactor = substrateFactor;
            // Completes the back-reference, so the measurement and the substrate point at each
            // other.
            jobMeasurement.JobSubstrate = jobSubstrate;

            return jobSubstrate;
        }

        /// <summary>
        /// Re-derives the existing substrate's measurement for a colour condition, given the full
        /// set of conditions, and keeps its technology and factor.
        /// </summary>
        public JobSubstrate CreateSubstrate(JobSubstrate substrate, JobCondition colorCondition, IReadOnlyCollection<JobCondition> allConditions)
        {
            NullCheck(substrate, nameof(substrate));

            JobMeasurement newMeasurement = jobMeasurementFactory.Create(substrate.Measurement, colorCondition, allConditions, null);

            // The technology is converted back to the CQ enum so that it can pass through the
            // common overload, which converts it again.
            return CreateSubstrate(newMeasurement, substrate.SubstrateSampleTechnology.ToCQSAMPLE_TECHNOLOGYEnum(), substrate.SubstrateFactor);
        }

        public JobSubstrate CreateArtificial(IColorCoordLabCh targetColor, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition)
        {
            // The condition's specular type is kept only when its specular geometry resolves to
            // GEOMETRY_D8; otherwise Wildcard is used.
            SpecularType specularType = colorCondition.GetSpecularGeometryType().GetGeometryType() == GeometryType.GEOMETRY_D8 ? colorCondition.SpecularType() : SpecularType.Wildcard;

            JobMeasurement jobMeasurement = jobMeasurementFactory.CreateArtificialWithSingleMeasurement(targetColor, specularType, spectrumFormat, colorCondition, 0.01);

            return CreateSubstrate(jobMeasurement);
        }
    }
}
