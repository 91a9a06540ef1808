/*
 * Builds colour DTOs from stored samples and standards for a hub client. A plain read loads
 * samples and maps each one. An import read loads standards, adds the dependents of any master
 * standards, and decides which standards match the requested specular geometry. Every standard
 * that converts is returned, each flagged as valid or not. All reads run inside a read-only
 * repository context, and one passed/borderline/failed job limit template is built per call and
 * shared by every mapped item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Architecture;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;
using Selratia.Services.Hub.Util.Extensions;
using Selratia.Services.Hub.Util.Interfaces;
using Selratia.Services.Hub.Util.Mappers;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Hub.Repositories
{
    /// <summary>
    /// Turns samples and standards into colour DTOs, using the injected calculators and factories
    /// for spectra, coordinates, colour differences and tolerances.
    /// </summary>
    public class ColibriColorRepository : ISelratiaColorRepository
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ISpectrumHelper spectrumHelper;
        private readonly ISampleRepository sampleRepository;
        private readonly IStandardRepository standardRepository;
        private readonly IMasterStandardRepository masterStandardRepository;
        private readonly IJobLimitFactory jobLimitFactory;
        private readonly IJobLimitTemplateFactory jobLimitTemplateFactory;
        private readonly IJobLimitValueTemplateFactory jobLimitValueTemplateFactory;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IColorDifferenceCalculator colorDifferenceCalculator;

        /// <summary>
        /// Only stores the injected services; no argument is checked here.
        /// </summary>
        public ColibriColorRepository(
            IColibriLoggerSingleton logger,
            ISpectrumHelper spectrumHelper,
            ISampleRepository sampleRepository,
            IStandardRepository standardRepository,
            IJobLimitFactory jobLimitFactory,
            IJobLimitTemplateFactory jobLimitTemplateFactory,
            IJobLimitValueTemplateFactory jobLimitValueTemplateFactory,
            IMasterStandardRepository masterStandardRepository,
            IColorCoordinateCalculator colorCoordinateCalculator,
            IColorDifferenceCalculator colorDifferenceCalculator)
        {
            this.logger = logger;
            this.spectrumHelper = spectrumHelper;
            this.sampleRepository = sampleRepository;
            this.standardRepository = standardRepository;
            this.masterStandardRepository = masterStandardRepository;
            this.jobLimitFactory = jobLimitFactory;
            this.jobLimitTemplateFactory = jobLimitTemplateFactory;
            this.jobLimitValueTemplateFactory = jobLimitValueTemplateFactory;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.colorDifferenceCalculator = colorDifferenceCalculator;
        }

        public async Task<IList<ColibriColorDto>> GetColorsAsync(IList<Guid> standardIds, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, string optionalPropertyTypeIdForSku, CancellationToken ct)
        {
            // The read-only context stays open until every lazy access made during mapping has
            // finished, so the mapping loop has to stay inside this block.
            using (new ReadonlyRepositoryContext())
            {
                IList<Sample> sampleList = await sampleRepository.GetByOidsAsync(standardIds, false, cancellationToken: ct);
                IList<ColibriColorDto> colors = new List<ColibriColorDto>();
                // A single template serves every sample, so each one's shade tolerances are judged
                // against the same passed/borderline/failed limits.
                JobLimitTemplate jobLimitTemplate = jobLimitTemplateFactory.Create(jobLimitValueTemplateFactory.CreatePassedBorderlineFailed());
       
                foreach (Sample sample in sampleList)
                {
                    // A sample that fails to map is logged and left out, so the result can hold
                    // fewer colours than the ids passed in; an empty result is not an error here.
                    try
                    {
                        var shadeToleranceDtos = sample.GetShadeToleranceDtos(jobLimitTemplate, jobLimitFactory);
                        string sku = GetSku(sample, optionalPropertyTypeIdForSku);
                        // Passes null as the preferred geometry, unlike the import path, which
                        // passes a detected or requested one.
                        colors.Add(ColorMapper.Map(sample, illuminantObservers, spectrumHelper, rgbIllObs, sku, null, shadeToleranceDtos, colorCoordinateCalculator, colorDifferenceCalculator));
                    }
                    catch (Exception ex)
                    {
                        logger.ErrorFormat("Sample with oid {0} could not be converted to color. Exception: {1}", sample.Oid, ex);
                    }
                }

                return colors;
            }
        }

        public async Task<ColibriColorImportDto> GetColorsForImportAsync(IList<Guid> standardIds, string specularGeometryTypeCode, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, string optionalPropertyTypeIdForSku, CancellationToken ct)
        {
            // Turns a geometry code into a type, then hands off to the overload that does the
            // work.
            SpecularGeometryType? specularGeometryType = SpecularGeometryType.FromCodeOrDefault(specularGeometryTypeCode);
            return await GetColorsForImportAsync(standardIds, specularGeometryType, illuminantObservers, rgbIllObs, optionalPropertyTypeIdForSku, ct);
        }

        public async Task<ColibriColorImportDto> GetColorsForImportAsync(IList<Guid> standardIds, MeasurementGeometryDtoEnum? specularGeometryTypeEnum, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, string optionalPropertyTypeIdForSku, CancellationToken ct)
        {
            // Maps the measurement geometry enum, which may be null, and hands off the same way.
            SpecularGeometryType? specularGeometryType = MeasurementGeometryMapper.Map(specularGeometryTypeEnum);
            return await GetColorsForImportAsync(standardIds, specularGeometryType, illuminantObservers, rgbIllObs, optionalPropertyTypeIdForSku, ct);
        }

        public async Task<ColibriColorImportDto> GetColorsForImportAsync(IList<Guid> standardIds, SpecularGeometryType? specularGeometryType, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, string optionalPropertyTypeIdForSku, CancellationToken ct)
        {
            using (new ReadonlyRepositoryContext())
            {
                IList<Standard> standardList = await standardRepository.GetByOidsAsync(standardIds, false, cancellationToken: ct).ConfigureAwait(false);
                
                // If there are Masters in the standards, get its dependents too
                IList<Guid> masterStandardIds = standardList.OfType<MasterStandard>().Select(masterStandard => masterStandard.Oid).ToList();
                // The master query is started here and awaited in the foreach header.
                var masterList = masterStandardRepository.GetByOidsAsync(masterStandardIds, false, false, ct).ConfigureAwait(false);
                
                foreach (var dependentStandard in (await masterList).SelectMany(std => std.Dependents))
                {
                    // Null dependents are skipped. Dependents are appended to the list of loaded
                    // standards without any check for ones already in it.
                    if (dependentStandard != null)
                    {
                        standardList.Add(dependentStandard);
                    }
                }

                // Runs synchronously over the combined list while the read-only context is still
                // open.
                return GetColorImportDto(standardList, specularGeometryType, illuminantObservers, rgbIllObs, optionalPropertyTypeIdForSku);
            }
        }

        private ColibriColorImportDto GetColorImportDto(IList<Standard> samples, SpecularGeometryType? specularGeometryType, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, string optionalPropertyTypeIdForSku)
        {
            // Throws a localized "no standards selected" error when nothing was loaded, which
            // covers an empty id list.
            if (samples.Count == 0)
            {
                logger.Error("Empty list of loaded samples.");
                throw new Exception(LiteralsResx.NoStandardsSelected);
            }
            
            // Null when no geometry was requested. Null and Wildcard both mean "no filter" in the
            // branches below.
            var geometryType = specularGeometryType?.GetGeometryType();
            HashSet<Guid> validSamples = new HashSet<Guid>();

            SpecularGeometryType? firstType = null;
            string? defaultType = null;

            // Get type of SpecularGeometry from standard measurement
            if (samples.SelectMany(sample => sample.Measurements).Select(measurement => measurement.GetSpectrumCondition().GetSpecularGeometryType()).ToList().Count > 1)
            {
                // With no filter, one geometry must be inferred from the data instead of used to
                // filter it.
                if (geometryType is null || geometryType == GeometryType.Wildcard)
                {
                    // Throws when any single standard mixes geometry types, so inference only
                    // proceeds when each standard is uniform.
                    CheckMeasurementsForMultipleConditions(samples);

                    var firstMeasurement = samples.FirstOrDefault()?.Measurements;
                    // The inferred type is the one on the first measurement of the first standard.
                    // For example, standards [A(sphere), B(sphere)] give sphere.
                    firstType = firstMeasurement?.FirstOrDefault()?.GetSpectrumCondition().GetSpecularGeometryType();

                    if (firstType is null)
                    {
                        logger.ErrorFormat("No specular geometry type could be extracted from the standards. Tried with standard sampleOid '{0}'", samples.FirstOrDefault()?.Oid);
                        throw new Exception("No SpectrumCondition defined");
                    }
                    else
                    {
                        logger.WarnFormat("No Spectrum Condition defined in settings. Default Spectrum Condition was set to {0} based on standard {1}", geometryType?.Code, samples.FirstOrDefault()?.Oid);
                        // Also throws if the inferred type has no geometry type. Otherwise its
                        // code is returned to the caller as the default.
                        defaultType = GetSpecularGeometryTypeCode(firstType);
                    }

                    // With an inferred type, every loaded standard is marked valid.
                    validSamples.UnionWith(samples.Select(i => i.Oid));
                }
                else
                {
                    // Return samples with desired specular geometry type
                    validSamples.UnionWith(samples.Where(s => s.Measurements?.FirstOrDefault(m => m.GetSpectrumCondition().GetSpecularGeometryType().GetGeometryType() == geometryType) != null).Select(s => s.Oid));
                }
            }
            else
            {
                // Return samples with default specular geometry type
                validSamples.UnionWith(samples.Where(s => s.Measurements?.FirstOrDefault(m => geometryType is null || geometryType == GeometryType.Wildcard || m.GetSpectrumCondition().GetSpecularGeometryType().GetGeometryType() == geometryType) is not null).Select(s => s.Oid));
            }
            
            // Invalid standards are still returned, paired with false. Standards that fail
            // conversion are absent, and defaultType is non-null only when a type was inferred.
            return new ColibriColorImportDto
            (
                CreateColorsFromStandards(samples, illuminantObservers, rgbIllObs, optionalPropertyTypeIdForSku, firstType ?? specularGeometryType)
                    .Select(color => new Tuple<ColibriColorDto, bool>(color, validSamples.Contains(color.SourceOid)))
                    .ToList(),
                defaultType
            );
        }

        /// <summary>
        /// Same per-item loop as GetColorsAsync, but for standards and with a preferred geometry.
        /// </summary>
        private IList<ColibriColorDto> CreateColorsFromStandards(IEnumerable<Standard> sampleList, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, string optionalPropertyTypeIdForSku, SpecularGeometryType? preferredType)
        {
            List<ColibriColorDto> colors = new List<ColibriColorDto>();
            JobLimitTemplate jobLimitTemplate = jobLimitTemplateFactory.Create(jobLimitValueTemplateFactory.CreatePassedBorderlineFailed());

            foreach (Standard sample in sampleList)
            {
                // A failing standard is logged and dropped, so its oid is missing from the import
                // result.
                try
                {
                    var shadeToleranceDtos = sample.GetShadeToleranceDtos(jobLimitTemplate, jobLimitFactory);
                    string sku = GetSku(sample, optionalPropertyTypeIdForSku);
                    colors.Add(ColorMapper.Map(sample, illuminantObservers, spectrumHelper, rgbIllObs, sku, preferredType, shadeToleranceDtos, colorCoordinateCalculator, colorDifferenceCalculator));
                }
                catch (Exception ex)
                {
                    logger.ErrorFormat("Standard with oid '{0}' could not be converted. Exception: {1}", sample.Oid, ex);
                }
            }

            return colors;
        }

        /// <summary>
        /// Without a property type id, the SKU is the item's own id, or "" if that is null. With an
        /// id, the SKU is the value of the custom property with that key. An id that matches no
        /// property, or a property whose value is null, yields "".
        /// </summary>
        public static string GetSku(AbstractSample standard, string optionalPropertyTypeIdForSku)
        {
            return string.IsNullOrEmpty(optionalPropertyTypeIdForSku) ? standard.MyId ?? string.Empty :
                standard.CustomProperties.FirstOrDefault(i => i.Key == optionalPropertyTypeIdForSku).Value?.PropertyValue ?? string.Empty;
        }

        // Verify if given standards contains multiples SpectrumCondition
        private void CheckMeasurementsForMultipleConditions(IEnumerable<AbstractSample> sampleList)
        {
            // Stops at the first standard that holds more than one distinct geometry type.
            foreach(AbstractSample sample in sampleList)
            {
                // Null measurement lists pass, because a null count compared with 1 is false. So
                // do one or zero measurements, or several measurements of the same type.
                if(sample.Measurements?.Select(m => m.GetSpectrumCondition().GetSpecularGeometryType()).Distinct().ToList().Count > 1)
                {
                    logger.ErrorFormat("Standard '{0}' has more than one Spectrum Condition. Import was rejected", sample.Oid);
                    throw new Exception("MultipleSpectrumConditionsFound");
                }
            }
        }

        /// <summary>
        /// Returns the type's code only if the type maps to a geometry type, so the default
        /// reported to the caller is always one that filtering can use.
        /// </summary>
        private string GetSpecularGeometryTypeCode(SpecularGeometryType type)
        {
            Check.ArgumentNullCheck(type, nameof(type), nameof(GetSpecularGeometryTypeCode));

            // A specular type with no geometry type is rejected, which aborts the whole import.
            if (type.GetGeometryType() is null)
            {
                logger.ErrorFormat("No geometry type exists for specular geometry type '{0}'", type.Code);
                throw new Exception("NoGeometryTypeFound");
            }
                
            return type.Code;
        }
    }
}
