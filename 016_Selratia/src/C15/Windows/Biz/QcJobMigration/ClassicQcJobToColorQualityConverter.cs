/*
 * Converts one classic QC job into a single ColorQuality built from a template. The template is
 * cloned and emptied, then refilled with the job's settings, custom properties, conditions and
 * limits, target, substrate and measurement sequences. The job's standards and measured samples
 * are first gathered from several repositories into a JobMapping, whose integer ids link each
 * target measurement to its sequence measurements. The steps run in a fixed order because later
 * ones read what earlier ones set: conditions must exist before the target, and the target must
 * exist before the substrate, sequences and tolerance pass. Most failures to resolve a required
 * piece throw rather than return a partial result.
 */
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.C15;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Tracking;
using Selratia.Framework;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace C15.Windows.Biz.QcJobMigration;

/// <summary>
/// Keeps no mutable state beyond the injected services. Each conversion builds its own JobMapping
/// and sample cache, so one instance can convert several jobs one after another.
/// </summary>
public class ClassicQcJobToColorQualityConverter(IColorQualityFactory colorQualityFactory,
                                                 IStandardRepository standardRepository,
                                                 IColibriLoggerSingleton logger,
                                                 IJobLimitFactory jobLimitFactory,
                                                 IJobConditionFactory jobConditionFactory,
                                                 IJobMeasurementFactory jobMeasurementFactory,
                                                 IJobSequenceFactory jobSequenceFactory,
                                                 IJobTargetFactory jobTargetFactory,
                                                 ICmykClassifier cmykClassifier,
                                                 ISpectrumConditionFactory spectrumConditionFactory,
                                                 IJobRepository jobRepository,
                                                 IJobSubstrateFactory jobSubstrateFactory,
                                                 IBreakdownRepository breakdownRepository,
                                                 IJobMeasurementMetaDataFactory jobMeasurementMetaDataFactory,
                                                 ISampleRepository sampleRepository,
                                                 ISubstrateRepository substrateRepository,
                                                 ILinAl linAl,
                                                 IColibriStatusPoco colibriStatusPoco,
                                                 IJobSequenceMetaDataPrintFactory jobSequenceMetaDataPrintFactory,
                                                 IColorQualityRepository colorQualityRepository,
                                                 IPropertyTypeByIdCache propertyTypeByIdCache) : IClassicQcJobToColorQualityConverter {
    // Mirrors the classic job's result strategy, which HandleSettings picks. AverageSequences also
    // makes each limit path add an average-type copy of each limit, or retype the limit to its
    // average attribute.
    private enum ClassicStrategy {
        LastSequence,
        AllSequences,
        AverageSequences
    }

    // Wraps the oid in a JobImpl and returns a list that holds exactly one ColorQuality, unless a
    // step throws. The settings' property type map drives every custom property remap. Progress
    // receives skip and error notes along the way.
    public async Task<List<ColorQuality>> ConvertAsync(Guid qcJobOid,
                                                       QcJobConversionSettings qcJobConversionSettings,
                                                       ColorQuality template,
                                                       IProgress<ProgressInformation>? progress,
                                                       CancellationToken ct) {
        var qcJob = new JobImpl(qcJobOid);
        return await CreateAsync(qcJob, template, qcJobConversionSettings, progress, ct)
            .ConfigureAwait(false);
    }

    #region create methods

    // Derives the facts filter, the preferred instrument type and the ordered evaluation
    // conditions once from the classic job. It then builds the single ColorQuality from them and
    // wraps it in a list.
    private async Task<List<ColorQuality>> CreateAsync(JobImpl qcJob,
                                                       ColorQuality template,
                                                       QcJobConversionSettings qcJobConversionSettings,
                                                       IProgress<ProgressInformation>? progress,
                                                       CancellationToken ct) {
        var list = new List<ColorQuality>();
        var (filterCondition, instrumentTypePreference, evaluationConditions) = GetFactsConditionsAndInstrumentTypePreferenceAndEvaluationConditions(qcJob);
        var colorQuality = await CreateAsync(qcJob, template, filterCondition, instrumentTypePreference, evaluationConditions, qcJobConversionSettings, progress, ct)
            .ConfigureAwait(false);
        list.Add(colorQuality);
        return list;
    }

    // Works out three things from the job's dependent standards and their result samples. The
    // first is the instrument type that occurs most often among compatible spectrum measurements.
    // The second is one facts condition to filter measurements by. The third is the distinct
    // evaluation conditions derived from all standard limits, ordered by limit sequence. The
    // filter comes from the job slot when the slot has spectrum conditions. Otherwise it is merged
    // from the standards' own measurement conditions, and differing geometries or specular types
    // are widened to wildcards.
    private Tuple<IFactsCondition, string, IEvaluationCondition[]> GetFactsConditionsAndInstrumentTypePreferenceAndEvaluationConditions(JobImpl qcJob) {
        var slot = qcJob.Slot;
        var limitList = new List<Selratia.Biz.Interfaces.ILimit>();
        var spectrumConditionsList = new List<Selratia.Biz.Interfaces.ISpectrumConditions>();
        // Gathers limits and spectrum conditions from each dependent standard and from its result
        // samples. Only measurements compatible with the job slot count toward the instrument
        // preference.
        foreach (var standard in qcJob.DependentStandards) {
            if (standard.Limits != null) {
                limitList.AddRange(standard.Limits);
            }
            using (var measEnumerator = standard.GetCompatibleSpectrumMeasEnum(slot)) {
                while (measEnumerator.MoveNext()) {
                    var spectrumConditions = measEnumerator.Current?.SpectrumConditions;
                    if (spectrumConditions != null) {
                        spectrumConditionsList.Add(spectrumConditions);
                    }
                }
            }
            // Also counts the measurements of every physical sample in this standard's result
            // sequences. A result sequence without a physical sample gives a null enumerator and
            // adds nothing.
            foreach (var rs in qcJob.GetResult(standard).GetResultSequence(false, null)) {
                using var enumerator = rs.PhysicalSample?.GetCompatibleSpectrumMeasEnum(slot);
                while (enumerator != null && enumerator.MoveNext()) {
                    var spectrumConditions = enumerator.Current?.SpectrumConditions;
                    if (spectrumConditions != null) {
                        spectrumConditionsList.Add(spectrumConditions);
                    }
                }
            }
        }
        // Counts spectrum conditions per instrument type, and a null instrument type is counted
        // under the empty key. Example: conditions of types A, A and B give A=2 and B=1.
        var counts = new Dictionary<string, int>();
        foreach (var spectrumCondition in spectrumConditionsList) {
            var spectrumType = spectrumCondition.IsInstrumentTypeNull()
                ? ""
                : spectrumCondition.InstrumentType;
            counts.TryAdd(spectrumType, 0);
            counts[spectrumType]++;
        }
        // Keeps the most frequent instrument type. The comparison is strictly greater, so on a tie
        // the key met first in the dictionary's enumeration wins. With no spectrum conditions the
        // preference stays empty, which TryFindSingleBestMatch ignores because it tests for null
        // or whitespace.
        var preference = "";
        var preferenceCount = 0;
        foreach (var (key, value) in counts) {
            if (value > preferenceCount) {
                preferenceCount = value;
                preference = key;
            }
        }
        // Builds one facts condition per distinct measurement condition across all dependent
        // standards. A candidate is dropped when an already kept condition accepts it through
        // FitsFactsFilter, so the first of each group stands for the whole group.
        var filterConditions = new List<IFactsCondition>();
        foreach (var standard in qcJob.DependentStandards) {
            foreach (var spectrumMeas in standard.SpectrumMeasCollection.AllSpectrumMeas) {
                var candidate = spectrumConditionFactory.CreateFactsCondition(spectrumMeas.SpectrumConditions.SpectrumConditionsRow);
                if (filterConditions.Count == 0) {
                    filterConditions.Add(candidate);
                } else {
                    var alreadyContains = filterConditions.FirstOrDefault(i => i.FitsFactsFilter(candidate));
                    if (alreadyContains == null) {
                        filterConditions.Add(candidate);
                    }
                }
            }
        }
        // Clears serial number, aperture and instrument type on each kept condition, so conditions
        // that differ only in those collapse into one display string. The clears change the kept
        // condition objects themselves, so a filter taken from this set carries none of these
        // three values.
        var differentFilterConditions = new Dictionary<string, IFactsCondition>();
        foreach (var filterCondition in filterConditions) {
            filterCondition.InstrumentSerialNumber = null;
            filterCondition.Aperture = null;
            filterCondition.InstrumentTypeId = null;
            var display = filterCondition.FactsDisplayString();
            if (!differentFilterConditions.ContainsKey(display)) {
                differentFilterConditions.Add(display, filterCondition);
            }
        }
        // Picks the filter in this order. A slot with spectrum conditions wins outright. Otherwise
        // a single distinct condition is used as it is, and no condition at all throws. Two or
        // more distinct conditions leave filter null for the merge below.
        IFactsCondition? filter = null;
        var slotSpectrumConditions = slot?.SpectrumConditionsRow;
        if (slotSpectrumConditions != null) {
            filter = spectrumConditionFactory.CreateFactsCondition(slotSpectrumConditions);
        } else if (differentFilterConditions.Count == 1) {
            filter = differentFilterConditions.Single().Value;
        } else if (differentFilterConditions.Count == 0) {
            throw new Exception("Could not find filter condition from job.");
        }
        // Merges several distinct conditions into the first one. Geometry and specular type become
        // wildcards when they differ, and cut-off and filter type id become null when they differ.
        // The filter type is looked up from the cut-off first, and from the filter type id only
        // when that lookup gives null. Example: two conditions with different geometries but the
        // same cut-off give a wildcard geometry and the filter type for that cut-off.
        if (filter == null) {
            var geometries = new HashSet<string>(differentFilterConditions.Select(i => i.Value.Geometry));
            var specularTypes = new HashSet<ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum>(differentFilterConditions.Select(i => i.Value.SpecularTypeEnum));
            var filterTypes = new HashSet<string>(differentFilterConditions.Select(i => i.Value.FilterTypeId));
            var cutOffs = new HashSet<int?>(differentFilterConditions.Select(i => i.Value.CutOff));
            filter = differentFilterConditions.First().Value;
            filter.Geometry = geometries.Count > 1
                                  ? Selratia.Spectrometer.Abstractions.Constants.GeometryType.Wildcard.Code
                                  : geometries.Single();
            filter.SpecularTypeEnum = specularTypes.Count > 1
                                          ? Selratia.Spectrometer.Abstractions.Constants.SpecularType.Wildcard.ToColorQualitySpecularTypeEnum()
                                          : specularTypes.Single();
            int? cutOff = cutOffs.Count > 1
                              ? null
                              : cutOffs.SingleOrDefault();
            string? filterTypeId = filterTypes.Count > 1
                                       ? null
                                       : filterTypes.SingleOrDefault();
            var colorQualityFilterType = ColorQualityFilterType.GetFilterTypeByCode(cutOff) ?? ColorQualityFilterType.FromId(filterTypeId);
            filter.ColorQualityFilterType = colorQualityFilterType;
        }
        // Turns every collected limit into an evaluation condition under the chosen filter's
        // specular geometry. It keeps only the first limit per evaluation display string and
        // remembers that limit's sequence for ordering.
        var conditionLimits = new Dictionary<string, Tuple<int, IEvaluationCondition>>();
        foreach (var limit in limitList) {
            var limitEvaluationCondition = Limit.CreateEvaluationCondition(limit.GetReadOnlyEvaluationCondition(), filter.GetSpecularGeometryType());
            var display = limitEvaluationCondition.EvaluationDisplayString();
            if (!conditionLimits.ContainsKey(display)) {
                conditionLimits.Add(display, new Tuple<int, IEvaluationCondition>(limit.Sequence, limitEvaluationCondition));
            }
        }
        // With no limits at all, a single wildcard condition from the default illuminant and
        // observer is used. This way the returned array always holds at least one evaluation
        // condition.
        if (conditionLimits.Count == 0) {
            var defaultCondition = jobConditionFactory.CreateWildcard(colibriStatusPoco.DefaultStdIlluminant,
                                                                      colibriStatusPoco.DefaultStdObserver,
                                                                      new List<JobLimit>());
            conditionLimits.Add(defaultCondition.EvaluationDisplayString(), new Tuple<int, IEvaluationCondition>(1, defaultCondition));
        }
        // Orders by the remembered limit sequence. OrderBy is stable, so entries with equal
        // sequences keep the dictionary's enumeration order. Example: limits with sequences 3 and
        // 1 yield the sequence-1 condition first.
        var evaluationConditions = conditionLimits
            .Values
            .ToArray()
            .OrderBy(i => i.Item1)
            .Select(i => i.Item2)
            .ToArray();
        return new Tuple<IFactsCondition, string, IEvaluationCondition[]>(filter, preference, evaluationConditions);
    }

    // Builds the ColorQuality in dependent steps. The template clone is emptied of target,
    // sequences, conditions, evaluations and substrate, so none of the template's own data
    // remains, and it is then refilled from the classic job. Conditions are created before the job
    // mapping and target because target measurements are built against colorQuality.Conditions and
    // DefaultCondition. The target must come before the substrate, sequences and tolerance steps,
    // which all dereference colorQuality.Target. Evaluations and properties are rebuilt only at
    // the end, after all measurements and limits exist.
    private async Task<ColorQuality> CreateAsync(JobImpl qcJob,
                                                 ColorQuality template,
                                                 IFactsCondition filterCondition,
                                                 string instrumentTypePreference,
                                                 IEvaluationCondition[] evaluationConditions,
                                                 QcJobConversionSettings qcJobConversionSettings,
                                                 IProgress<ProgressInformation>? progress,
                                                 CancellationToken ct) {
        Check.ArgumentNullCheck(filterCondition, nameof(filterCondition), nameof(CreateAsync));
        var colorQuality = colorQualityFactory.CreateFromTemplate(template, null, null, null);
        colorQuality.SetTarget(null);
        colorQuality.JobSequences.DeleteAllItems();
        colorQuality.Conditions.DeleteAllItems();
        colorQuality.DeleteEvaluations();
        colorQuality.Substrate = null;
        // Keeps the classic user name but resets the user oid. The target and every sequence later
        // copy both values from here.
        colorQuality.ColibriUser = qcJob.UserName;
        colorQuality.ColibriUserOid = Guid.Empty;
        colorQuality.CreationDate = qcJob.GetUtcCreationDate();
        colorQuality.ModificationDate = qcJob.GetUtcModificationDate();
        // Translates the classic life cycle status code into the ColorQuality status type.
        colorQuality.CurrentStatusType = JobStatusType.FromLifeCycleStatus(qcJob.Status.Code)
                                                      .TypeEnum;
        colorQuality.Name = qcJob.Name;
        colorQuality.Memo = qcJob.Memo;
        colorQuality.ColorPreview = qcJob.ColorPreview;
        colorQuality.ClassicDesignOid = qcJob.Design?.OID;
        colorQuality.BusinessId = qcJob.ID;
        // The strategy returned here goes to the condition, target and tolerance steps. Only
        // AverageSequences makes them produce average-type limits.
        var strategy = HandleSettings(qcJob, colorQuality);
        // Fetches the property types once and reuses them for the job properties and for every
        // measurement remap below.
        var types = await propertyTypeByIdCache.GetPropertyTypesAsync(ct).ConfigureAwait(false);
        HandleJobCustomProperties(qcJob, colorQuality, qcJobConversionSettings, types, progress);
        await HandleJobConditionsAndLimitsAsync(qcJob, filterCondition, evaluationConditions, colorQuality, strategy, ct)
            .ConfigureAwait(false);
        // Stops the conversion when no condition was created. This happens when a limit holder
        // exists but it or its limits reload as null, because HandleJobConditionsAndLimitsAsync
        // then adds nothing.
        if (colorQuality.Conditions.Count == 0) {
            throw new Exception("Could not retrieve JobCondition!");
        }
        // Loads every referenced sample and assigns the shared ids that the next four calls use.
        var jobMapping = await GetJobMappingAsync(qcJob, progress, ct).ConfigureAwait(false);
        TryGetAndSetTarget(filterCondition, jobMapping, colorQuality, template, qcJobConversionSettings, strategy, instrumentTypePreference, types, progress, ct);
        TryGetAndSetSubstrate(filterCondition, jobMapping, colorQuality, qcJobConversionSettings, instrumentTypePreference, types, progress, ct);
        TryGetAndSetSequences(filterCondition, jobMapping, colorQuality, qcJobConversionSettings, instrumentTypePreference, types, progress, ct);
        TryFixTolerances(qcJob, jobMapping, colorQuality, strategy, ct);
        // Runs only after conditions, target, substrate, sequences and extra tolerances are all in
        // place.
        colorQuality.CreateEvaluations();
        colorQuality.UpdateProperties();
        colorQuality.TouchAttributeProperties();
        return colorQuality;
    }

    // Copies the save path template, the limit preference and the pass attributes from the classic
    // job. Each of the three known result strategies sets the sequence pass attribute to all
    // measurements passed. They differ only in the job pass attribute: all sequences, last
    // sequence, or all active statistical limits. Any other strategy value throws.
    private static ClassicStrategy HandleSettings(JobImpl qcJob,
                                                  ColorQuality colorQuality) {
        // Clears the destination folder, and the classic auto-save template becomes the save path
        // schema.
        colorQuality.Settings.TemplateData.DestinationFolderPath = "";
        colorQuality.Settings.TemplateData.SavePathSchema = qcJob.AutoSavePathTemplate;
        colorQuality.Settings.TemplateData.LimitPreference = qcJob.JobBeforeStandardLimits
                                                                 ? ColorQualityLimitPreferenceEnum.PreferJobLimits
                                                                 : ColorQualityLimitPreferenceEnum.PreferTargetLimits;
        // jobAttributeSettings
        var resultStrategy = qcJob.ResultStrategyAttribute;
        if (resultStrategy == Selratia.Services.Enumerations.ResultStrategy.RESULT_STRATEGY_ALL) {
            colorQuality.Settings.JobAttributeSettings.JobSequenceEvaluationPassedAttributeTypeOid = AttributeType.AllMeasurementsPassed.AttributeOid;
            colorQuality.Settings.JobAttributeSettings.JobEvaluationPassedAttributeTypeOid = AttributeType.AllSequencesPassed.AttributeOid;
            return ClassicStrategy.AllSequences;
        }
        if (resultStrategy == Selratia.Services.Enumerations.ResultStrategy.RESULT_STRATEGY_LAST) {
            colorQuality.Settings.JobAttributeSettings.JobSequenceEvaluationPassedAttributeTypeOid = AttributeType.AllMeasurementsPassed.AttributeOid;
            colorQuality.Settings.JobAttributeSettings.JobEvaluationPassedAttributeTypeOid = AttributeType.LastSequencePassed.AttributeOid;
            return ClassicStrategy.LastSequence;
        } else if (resultStrategy == Selratia.Services.Enumerations.ResultStrategy.RESULT_STRATEGY_AVERAGE) {
            colorQuality.Settings.JobAttributeSettings.JobSequenceEvaluationPassedAttributeTypeOid = AttributeType.AllMeasurementsPassed.AttributeOid;
            colorQuality.Settings.JobAttributeSettings.JobEvaluationPassedAttributeTypeOid = AttributeType.AllActiveStatisticalLimitsPassed.AttributeOid;
            return ClassicStrategy.AverageSequences;
        }
        throw new Exception("Unknown result strategy");
    }

    // Moves the classic job's custom properties across through the settings' type map. A mapped
    // property updates an existing ColorQuality property of the same type id. Otherwise it is
    // added as a new property when its target type is known. Unmapped and unknown types are logged
    // and skipped, and unmapped ones are also reported to progress.
    private void HandleJobCustomProperties(JobImpl qcJob,
                                           ColorQuality colorQuality,
                                           QcJobConversionSettings qcJobConversionSettings,
                                           IReadOnlyDictionary<string, Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel> types,
                                           IProgress<ProgressInformation>? progress) {
        var qcJobToColorQualityPropertyTypeMap = qcJobConversionSettings.QcJobToColorQualityPropertyTypeMap;
        // Keyed by classic property type id. ToDictionary throws if the job holds two properties
        // with the same type id.
        var map = qcJob.PropertiesDS
                       .Property
                       .ToDictionary(i => i.GetPropertyTypeId(), j => j);
        // ensure we add all that
        // even - if for totally unknown reason - the job don't have it set
        foreach (var qcPropertyMapping in qcJobToColorQualityPropertyTypeMap) {
            // Enters missing mapped keys as null, and the loop below only logs these at debug
            // level.
            var key = qcPropertyMapping.Key;
            if (!map.ContainsKey(key)) {
                map[key] = null;
            }
        }
        foreach (var (propertyTypeIdClassic, property) in map) {
            if (property == null) {
                logger.DebugFormat("Property '{0}' is null.", propertyTypeIdClassic);
                continue;
            }
            // The map lookup uses the property's own PropertyType_ID, not the dictionary key it
            // was stored under.
            var classicPropertyTypeId = property.PropertyType_ID;
            var colorQualityJobPropertyTypeId = qcJobToColorQualityPropertyTypeMap.TryGetValue(classicPropertyTypeId, out var nullAnnotation)
                                                    ? nullAnnotation
                                                    : null;
            if (string.IsNullOrEmpty(colorQualityJobPropertyTypeId)) {
                logger.DebugFormat("Could not find mapping property for QC job property type '{0}'. Skipped.", classicPropertyTypeId);
                progress?.Report(new ProgressInformation(LiteralsResx.SKIPPED + ":" + classicPropertyTypeId));
                continue;
            }
            // An existing property with the mapped type gets the raw Value, while a new property
            // is built from GetPropertyValue instead.
            var colorQualityJobProperty = colorQuality.DomainCustomProperties
                                                      .FirstOrDefault(i => i.PropertyTypeId == colorQualityJobPropertyTypeId);
            if (colorQualityJobProperty != null) {
                colorQualityJobProperty.PropertyValue = property.Value;
                continue;
            }
            if (!types.TryGetValue(colorQualityJobPropertyTypeId, out var propertyType)) {
                logger.WarnFormat("Could not find property type for '{0}'.", colorQualityJobPropertyTypeId);
                continue;
            }
            var jobMeasurementCustomProperty = new ColorQualityDomainCustomProperty(colorQuality.Oid,
                                                                                    property.GetPropertyValue(),
                                                                                    propertyType);
            colorQuality.AddCustomProperties(jobMeasurementCustomProperty);
        }
    }

    // Rebuilds the ColorQuality conditions along one of two paths. With a limit holder standard,
    // each of its limits in sequence order becomes a wildcard condition that carries that limit's
    // job limits. The condition is named after the limit, or after its illuminant and observer,
    // and the first one added becomes the default. Without a limit holder, one condition is
    // created per precomputed evaluation condition, with its array index as sequence. Every
    // condition receives the same facts filter.
    private async Task HandleJobConditionsAndLimitsAsync(JobImpl qcJob,
                                                         IFactsCondition filterCondition,
                                                         IEvaluationCondition[] evaluationConditions,
                                                         ColorQuality colorQuality,
                                                         ClassicStrategy classicStrategy,
                                                         CancellationToken ct) {
        colorQuality.DeleteConditions();
        var limitHolder = qcJob.GetLimitHolderStandard(false);
        if (limitHolder != null) {
            // Reloads the holder from the standard repository. If the holder or its limits come
            // back null, no condition is created, and CreateAsync then throws.
            var standard = await standardRepository.GetSingleAsync(limitHolder.OID, ct);
            if (standard?.Limits != null) {
                var defaultConditionSet = false;
                var limits = standard.Limits.OrderBy(l => l.Sequence);
                foreach (var limit in limits) {
                    // Holds the job limits for every breakdown level of this classic limit,
                    // together with those that have no level.
                    var limitItem = jobLimitFactory.CreateFromClassicalLimit(limit.ToCQLimit(), colorQuality.Settings.LimitTemplate);
                    var jobCondition = jobConditionFactory.CreateWildcard(limit.GetStdIlluminant(),
                                                                          limit.GetStdObserver(),
                                                                          null);
                    jobCondition.Name = limit.Name;
                    if (string.IsNullOrEmpty(jobCondition.Name)) {
                        jobCondition.Name = jobCondition.GetStdIlluminantObserver().DisplayName;
                    }
                    jobCondition.Sequence = limit.Sequence;
                    // Limits without a breakdown level apply to the whole condition. Under
                    // AverageSequences each one is retyped to its average attribute rather than
                    // copied.
                    foreach (var jobLimit in limitItem.Where(i => i.BreakdownLevel == null)
                                                      .Select(j => j.Limit)) {
                        if (classicStrategy == ClassicStrategy.AverageSequences) {
                            var averageType = AttributeAverageMap.GetAverageType(jobLimit.AttributeType);
                            jobLimit.AttributeTypeOid = averageType.AttributeOid;
                        }
                        jobCondition.AddJobLimit(jobLimit);
                    }
                    // Must run before the breakdown loop below. That loop keeps one limit per
                    // attribute and relies on every level of that attribute sharing the same
                    // values.
                    CheckIfBreakdownToleranceIsSupported(limitItem);
                    // this is a hack because we have to add two new limit types from c15
                    // because broad and flare gloss - classic AttributeTypes exist only once
                    // so we need to convert format
                    var attributeTypes = new HashSet<Guid>();
                    // Keeps only the first breakdown limit of each attribute type, with its group
                    // type taken from the attribute's limit identifier. An attribute without an
                    // identifier throws.
                    foreach (var jobLimit in limitItem.Where(i => i.BreakdownLevel != null && !double.IsNaN(i.BreakdownLevel.Value))) {
                        var limitItemLimit = jobLimit.Limit;
                        var attributeType = limitItemLimit.AttributeType;
                        if (!attributeTypes.Contains(attributeType.AttributeOid)) {
                            attributeTypes.Add(attributeType.AttributeOid);
                            var identifier = LimitIdentifier.FromAttributeType(attributeType);
                            if (identifier == null) {
                                throw new Exception($"Could not find limit identifier for '{attributeType}'.");
                            }
                            limitItemLimit.GroupType = AttributeToJobLimitGroupMap.GetGroupType(identifier);
                            jobCondition.AddJobLimit(limitItemLimit);
                        }
                    }
                    // Facts and evaluation data are set after the limits. For a D8SciSce geometry,
                    // a wildcard specular type is replaced by that geometry's default, so the
                    // condition gets a concrete specular type.
                    jobCondition.SetFacts(filterCondition);
                    jobCondition.SetEvaluationConditions(limit);
                    var specularGeometryType = filterCondition.GetSpecularGeometryType();
                    if (specularGeometryType == Selratia.Spectrometer.Abstractions.Constants.SpecularGeometryType.D8SciSce) {
                        var specularType = filterCondition.SpecularType();
                        if (specularType == Selratia.Spectrometer.Abstractions.Constants.SpecularType.Wildcard) {
                            specularType = Selratia.Spectrometer.Abstractions.Constants.SpecularGeometryType.D8SciSce.GetGeometryType().DefaultSpecularTypeClass;
                        }
                        jobCondition.SpecularType = specularType;
                    }
                    colorQuality.AddNewCondition(jobCondition);
                    // Only the first limit in sequence order sets the default condition.
                    if (!defaultConditionSet) {
                        colorQuality.DefaultConditionOid = jobCondition.Oid;
                        defaultConditionSet = true;
                    }
                }
            }
        } else {
            // The array comes from
            // GetFactsConditionsAndInstrumentTypePreferenceAndEvaluationConditions, which always
            // puts at least one entry in it.
            if (evaluationConditions.Length == 0) {
                throw new Exception("Could not find evaluation conditions.");
            }
            for (var i = 0; i < evaluationConditions.Length; i++) {
                var evaluationCondition = evaluationConditions[i];
                var jobCondition = jobConditionFactory.Create(filterCondition,
                                                              evaluationCondition,
                                                              evaluationCondition.GetStdIlluminantObserver().DisplayName,
                                                              i);
                colorQuality.AddNewCondition(jobCondition);
                // ??= keeps a default that is already set, and otherwise takes the first condition
                // created here.
                colorQuality.DefaultConditionOid ??= jobCondition.Oid;
            }
        }
    }

    // Rejects limit sets where one attribute type has different tolerance values at different
    // breakdown levels, because the caller keeps a single breakdown limit per attribute. Each
    // limit with a real level is grouped under its attribute oid plus its values, each rounded to
    // five decimals and followed by a pipe. Two groups for the same oid mean the values differ,
    // and the method throws. Example: values 1 and 2 at both level 50 and level 100 form one key,
    // but values 1.5 and 2 at a third level add a second key and throw.
    private static void CheckIfBreakdownToleranceIsSupported(List<JobLimitBreakdownLevelTuple> jobLimitsWithBreakdownLevels) {
        var levelByAttribute = new Dictionary<Tuple<Guid, string>, List<int>>();
        // security (so that we don't do anything wrong we check tolerances
        foreach (var jobLimit in jobLimitsWithBreakdownLevels.Where(i => i.BreakdownLevel != null && !double.IsNaN(i.BreakdownLevel.Value))) {
            var attributeType = jobLimit.Limit.AttributeType;
            var jobLimitBreakdownLevel = Convert.ToInt32(jobLimit.BreakdownLevel);
            var limits = jobLimit.Limit.GetAllLimitValues().Select(v => Math.Round(v, 5) + "|");
            var key = new Tuple<Guid, string>(attributeType.AttributeOid, string.Concat(limits));
            if (!levelByAttribute.TryGetValue(key, out var breakdownLevels)) {
                breakdownLevels = new List<int>();
                levelByAttribute.Add(key, breakdownLevels);
            }
            breakdownLevels.Add(jobLimitBreakdownLevel);
        }
        // Keeps the first value string seen per attribute and compares later ones by string
        // equality.
        var foundLimits = new Dictionary<Guid, String>();
        foreach (var (key, breakdownLevels) in levelByAttribute) {
            var attributeId = key.Item1;
            var listOfValues = key.Item2;
            if (!foundLimits.TryGetValue(attributeId, out var existingList)) {
                foundLimits.Add(attributeId, listOfValues);
            } else if (existingList != listOfValues) {
                var attributeType = AttributeType.GetAttributeType(attributeId);
                throw new Exception($"For attribute {attributeType} we have different limit values: '{existingList}' vs. '{listOfValues}'. This is currently not supported.");
            }
        }
    }

    // Resolves an oid by trying the standard, sample, breakdown and substrate repositories in that
    // order, so an oid known to several stores resolves to the first of them. Hits from the first
    // three repositories are added to the shared cache. Null means that none of the four
    // repositories returned the oid.
    private async Task<AbstractSample?> TryLoadSampleAsync(Dictionary<Guid, AbstractSample> cache,
                                                           Guid oid,
                                                           CancellationToken ct) {
        if (cache.TryGetValue(oid, out var sample)) {
            return sample;
        }
        sample = await standardRepository.GetSingleAsync(oid, ct).ConfigureAwait(false);
        if (sample != null) {
            cache.Add(oid, sample);
            return sample;
        }
        logger.DebugFormat("Could not load standard '{0}' as standard. Try as sample.", oid);
        sample = await sampleRepository.GetSingleAsync(oid, ct).ConfigureAwait(false);
        if (sample != null) {
            cache.Add(oid, sample);
            return sample;
        }
        logger.DebugFormat("Could not load standard '{0}' as standard. Try as breakdown.", oid);
        sample = await breakdownRepository.GetSingleAsync(oid, ct).ConfigureAwait(false);
        if (sample != null) {
            cache.Add(oid, sample);
            return sample;
        }
        return await substrateRepository.GetSingleAsync(oid, ct).ConfigureAwait(false);
    }

    // Gathers everything the later steps need into a JobMapping. Samples and standards referenced
    // by the job results are bulk-loaded into a cache first, so per-standard lookups usually hit
    // memory. Dependent standards that are substrates go to Substrates under their recipe sort
    // order. Every other one becomes a target numbered from 1 in iteration order, and its
    // substrate is added too if found and not spectrally equal to one already recorded. Each
    // result sequence's physical samples are grouped by sequence number and tagged with their
    // target's number, which later links sequence measurements to target measurements.
    private async Task<JobMapping> GetJobMappingAsync(JobImpl qcJob,
                                                      IProgress<ProgressInformation>? progress,
                                                      CancellationToken ct) {
        var jobMapping = new JobMapping();
        var jobBase = await jobRepository.GetSingleAsync(qcJob.OID, ct)
                                         .ConfigureAwait(false);
        // Results without a physical sample add Guid.Empty to the filter.
        var referencedSampleOids = jobBase.Results.Select(r => r.PhysicalSampleOid ?? Guid.Empty);
        var referencedSamples = await sampleRepository.GetByFilterAsync(new SampleFilterSet(referencedSampleOids), ct)
                                                      .ConfigureAwait(false);
        var loadedSampleCache = referencedSamples.ToDictionary(i => i.Oid, i => (AbstractSample) i);
        var referencedStandardOids = jobBase.Results.Select(r => r.StandardSampleOid ?? Guid.Empty);
        var referencedStandards = await standardRepository.GetByFilterAsync(new SampleFilterSet(referencedStandardOids), ct)
                                                          .ConfigureAwait(false);
        // Add throws if a standard oid was already loaded as a sample, so the two sets must not
        // overlap.
        foreach (var standard in referencedStandards) {
            loadedSampleCache.Add(standard.Oid, standard);
        }
        jobMapping.JobLimitHolder = await standardRepository.GetSingleAsync(qcJob.GetLimitHolderStandard(false)?.OID ?? Guid.Empty, ct)
                                                            .ConfigureAwait(false);
        // The running target number. It is also the id given to that target's substrate and
        // physical samples, and after the loop it equals the number of targets.
        var count = 0;
        foreach (var dependentStandard in qcJob.DependentStandards) {
            var oid = dependentStandard.OID;
            var loadedSample = await TryLoadSampleAsync(loadedSampleCache, oid, ct).ConfigureAwait(false);
            if (loadedSample == null) {
                logger.ErrorFormat("Could not load standard '{0}' as standard or as breakdown. Error!", oid);
                progress?.Report(new ProgressInformation(LiteralsResx.ERROR));
                throw new Exception($"Could not load sample '{oid}'.");
            }
            // A substrate listed as a dependent standard is recorded only as a substrate and gets
            // no target number.
            if (loadedSample is Substrate substrate) {
                var id = dependentStandard.RecipeResult.SortOrder;
                jobMapping.Substrates.Add(substrate.Oid, new JobMapping.JobSubstrate(id, substrate));
                continue;
            }
            count++;
            jobMapping.Targets.Add(oid, new JobMapping.JobTarget(count, loadedSample));
            // The substrate oid comes from the sample's own substrate oid, then from the classic
            // dependent standard's substrate. If no substrate loads from that, the block below
            // tries the substrate oid on the matching classic result.
            var substrateSampleOid = (loadedSample as Sample)?.SubstrateOid ?? dependentStandard.Substrate?.OID ?? Guid.Empty;
            var substrateSample = await TryLoadSampleAsync(loadedSampleCache, substrateSampleOid, ct).ConfigureAwait(false) as Substrate;
            if (substrateSample == null) {
                logger.DebugFormat("We could not find a substrate for sample '{0}'.",
                                   loadedSample.Oid);
                var substrateOid = qcJob.AllResult.FirstOrDefault(i => i.DependentStandard.OID == loadedSample.Oid)
                                        ?.DependentStandard
                                        ?.SubstrateOid
                                   ?? Guid.Empty;
                var substrateByRecipe = await substrateRepository.GetSingleAsync(substrateOid, ct).ConfigureAwait(false);
                logger.DebugFormat("We tried to load the substrate via classic reference. We found: '{0}' ({1}).", substrateByRecipe?.Name ?? "<?>", substrateByRecipe?.Oid ?? Guid.Empty);
                substrateSample = substrateByRecipe;
            }
            // Skips a substrate when, for some shared geometry, its spectrum lies within a norm of
            // 0.1 of a recorded substrate's spectrum of the same length. Example: two substrates
            // measured under the same geometry with nearly identical spectral data give a norm
            // below 0.1, so only the first is kept.
            if (substrateSample != null) {
                var skip = false;
                // ToDictionary throws if a substrate holds two measurements with the same
                // geometry, and a missing geometry maps to the empty key.
                var measurements = substrateSample.Measurements.ToDictionary(m => m.GetSpectrum().SpectrumCondition.Geometry ?? "", m => m.GetSpectrum().SpectralData);
                foreach (var otherSubstrateSamplesDict in jobMapping.Substrates) {
                    var otherMeasurements = otherSubstrateSamplesDict.Value.Substrate.Measurements
                                                                     .ToDictionary(m => m.GetSpectrum().SpectrumCondition.Geometry ?? "", m => m.GetSpectrum().SpectralData);
                    foreach (var measurement in otherMeasurements) {
                        var geometry = measurement.Key;
                        if (measurements.TryGetValue(geometry ?? "", out var otherSpectrumData)) {
                            var spectrumData = measurement.Value;
                            if (spectrumData != null && otherSpectrumData != null && spectrumData.Length == otherSpectrumData.Length) {
                                var norm = linAl.NormOfPairwiseDifferences(spectrumData, otherSpectrumData);
                                if (norm < 0.1) {
                                    skip = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!skip) {
                    // NOTE: another case we have to look out for. the RampTd store the SAME substrate many many times for the same JobBase.
                    jobMapping.Substrates.Add(substrateSample.Oid, new JobMapping.JobSubstrate(count, substrateSample));
                }
            }
            // Registers every result sequence of this standard, so sequence entries are shared
            // across all dependent standards.
            var result = qcJob.GetResult(dependentStandard);
            using var enumerator = result.GetResultSequenceEnum();
            while (enumerator.MoveNext()) {
                var resultSequence = enumerator.Current;
                if (resultSequence == null) {
                    continue;
                }
                var sequenceNumber = resultSequence.Sequence;
                // On a SortedList, FirstOrDefault returns a default pair with a null Value when
                // the number is new, which triggers creation below.
                var sequenceMapping = jobMapping.Sequences
                                                .FirstOrDefault(i => i.Key == sequenceNumber)
                                                .Value;
                if (sequenceMapping == null) {
                    sequenceMapping = new JobMapping.Sequence(sequenceNumber);
                    jobMapping.Sequences.Add(sequenceNumber, sequenceMapping);
                }
                var sample = resultSequence.PhysicalSample;
                // A sequence without a physical sample keeps its entry, which may stay empty, but
                // adds no sample.
                if (sample == null) {
                    logger.DebugFormat("No physical sample found on sequence '{0}' of standard '{1}' ({2}).", resultSequence.Sequence, dependentStandard.Name, dependentStandard.OID);
                    continue;
                }
                // Samples is keyed by the classic sample oid, so Add throws if the same physical
                // sample appears twice in one sequence.
                var loadedPhysicalSample = await TryLoadSampleAsync(loadedSampleCache, sample.OID, ct).ConfigureAwait(false);
                if (loadedPhysicalSample == null) {
                    throw new Exception($"Could not load physical sample '{sample.Name}' ({sample.OID})");
                }
                sequenceMapping.Samples.Add(sample.OID, new JobMapping.JobSample(count, loadedPhysicalSample));
            }
        }
        // The job's own substrate is added last, numbered with the final target count, unless an
        // entry with the same oid already exists. Unlike target substrates, it is not compared
        // spectrally.
        if (qcJob.Substrate != null) {
            var substrate = await TryLoadSampleAsync(loadedSampleCache, qcJob.Substrate.OID, ct).ConfigureAwait(false);
            if (substrate is Substrate { } justForPrint && !jobMapping.Substrates.ContainsKey(justForPrint.Oid)) {
                jobMapping.Substrates.Add(justForPrint.Oid, new JobMapping.JobSubstrate(count, justForPrint));
            }
        }
        return jobMapping;
    }

    // Builds the target from the mapped targets. For each one the classic standard is expanded
    // into candidate measurements, and TryFindSingleBestMatch picks the one closest to the filter,
    // or the conversion throws. Ids come from the mapping so that sequence samples can find their
    // target measurement later. For CMYK job types the print metadata is classified, and
    // breakdowns are linked to their full tone and given the full tone's matching limits. A second
    // pass then rewrites breakdown percentages once all full-tone ids are known. Finally custom
    // properties are remapped and the target is stored with the sequence metadata.
    private void TryGetAndSetTarget(IFactsCondition filterCondition,
                                    JobMapping jobMapping,
                                    ColorQuality colorQuality,
                                    ColorQuality colorQualityTemplate,
                                    QcJobConversionSettings qcJobConversionSettings,
                                    ClassicStrategy classicStrategy,
                                    string instrumentTypePreference,
                                    IReadOnlyDictionary<string, Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel> types,
                                    IProgress<ProgressInformation>? progress,
                                    CancellationToken ct) {
        var template = colorQuality.Settings.LimitTemplate;
        var jobMeasurements = new List<JobMeasurement>();
        var targets = jobMapping.Targets.Values.ToArray();
        AbstractJobSequenceMetaData? jobSequenceMetaData;
        foreach (var target in targets) {
            ct.ThrowIfCancellationRequested();
            var cqSample = target.Standard.ToCQAbstractSample();
            var jobMeasurement = TryFindSingleBestMatch(jobMeasurementFactory.CreateFromClassicStandardWithLimits(cqSample,
                                                                                                                 colorQuality.Settings.LimitTemplate,
                                                                                                                 colorQuality.DefaultCondition,
                                                                                                                 colorQuality.JobTypeEnum,
                                                                                                                 colorQuality.Conditions,
                                                                                                                 null,
                                                                                                                 null),
                                                        filterCondition,
                                                        instrumentTypePreference);
            if (jobMeasurement == null) {
                var filterDisplayName = filterCondition.FactsDisplayString();
                var message = "Could not find matching standard measurement for filter! '" + filterDisplayName + "'.";
                logger.Debug(message);
                throw new Exception(message);
            }
            // Under AverageSequences, every target limit already attached to this measurement gets
            // an extra copy retyped to the average attribute.
            if (ClassicStrategy.AverageSequences == classicStrategy) {
                // NOTE: hack - we need a copy of each average limit
                foreach (var condition in colorQuality.Conditions) {
                    foreach (var jobLimit in condition.GetTargetJobLimits(jobMeasurement.Oid)) {
                        var averageType = AttributeAverageMap.GetAverageType(jobLimit.AttributeType);
                        var jobLimitConverted = jobLimitFactory.CreateTargetLimit(jobLimit, jobMeasurement.Oid);
                        jobLimitConverted.AttributeTypeOid = averageType.AttributeOid;
                        condition.AddJobLimit(jobLimitConverted);
                    }
                }
            }
            jobMeasurement.CreationDate = cqSample.CreationDate;
            jobMeasurement.ModificationDate = cqSample.ModificationDate;
            jobMeasurements.Add(jobMeasurement);
            // A substrate target gets one more than the highest target id, so it does not collide
            // with any target number. Example: targets numbered 1 to 4 give the substrate id 5.
            if (cqSample is CQSubstrate) {
                var lastId = targets.Max(i => i.Id);
                jobMeasurement.Id = lastId + 1;
            } else {
                jobMeasurement.Id = target.Id;
            }
            jobMeasurement.Name = cqSample.Name;
            // Handles CMYK metadata by sample kind. Substrates are classified directly, standards
            // are classified from their spectrum while still undefined, and breakdowns are tied to
            // their full tone. Other sample kinds only log a warning.
            if (colorQuality.JobType.IsCmyk()) {
                if (cqSample is CQSubstrate) {
                    var metaDataCmykPrint = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
                    metaDataCmykPrint.Classification = PrintMeasurementClassification.Substrate;
                }
                if (cqSample is CQStandard) {
                    var metaDataCmykPrint = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
                    TryToFixMetaData(jobMapping, metaDataCmykPrint, jobMeasurement);
                } else if (cqSample is CQBreakdown breakdown) {
                    var metaDataCmykPrint = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
                    // Links a breakdown to its full tone through the target map. When the full
                    // tone is not among the targets, the breakdown keeps unlinked metadata and
                    // only an error is logged.
                    if (jobMapping.Targets.TryGetValue(breakdown.FulltoneSampleOid ?? Guid.Empty, out var origStandardHolder)) {
                        int id = origStandardHolder.Id;
                        metaDataCmykPrint.FulltoneId = id;
                        // Without a stored level the breakdown counts as 100 percent. The name
                        // uses the full tone's name plus the level with two-digit formatting, so a
                        // level of 50 gives the suffix [50%].
                        var level = metaDataCmykPrint.GetRealBreakdownLevel() ?? 100.0;
                        if (origStandardHolder.Standard is not Standard origStandard) {
                            logger.ErrorFormat("Cannot get limits for breakdown '{0}' ({1}).", jobMeasurement.Name, jobMeasurement.Oid);
                            throw new InvalidOperationException($"Target '{origStandardHolder.Standard.Name}' ({origStandardHolder.Standard.Oid}) is not a standard!");
                        }
                        jobMeasurement.Name = $"{origStandard.Name} [{level:00}%]";
                        metaDataCmykPrint.NominalTvi = origStandardHolder.Standard.BlobSample.GetTargetTvi(level,
                                                                                                           logger);
                        // NOTE: in newer versions of RampTD - we DELETE breakdown limits
                        // we have to find them in the full tone
                        foreach (var condition in colorQuality.Conditions) {
                            // Adds only limits whose evaluation condition fits this condition,
                            // each filtered to the breakdown's level and bound to this
                            // measurement's oid.
                            foreach (var limit in origStandard.Limits) {
                                if (!condition.FitsEvaluationFilter(limit.GetEvaluationCondition(colorQuality.DefaultCondition.GetSpecularGeometryType()))) {
                                    continue;
                                }
                                var toleranceList = GetAndSelectAppropriateTolerances(classicStrategy, limit, template, level, jobMeasurement.Oid);
                                foreach (var jobLimit in toleranceList) {
                                    condition.AddJobLimit(jobLimit);
                                }
                            }
                        }
                    } else {
                        logger.ErrorFormat("Could not find full tone sample ({2}) for breakdown '{0}' ({1})!", breakdown.Name, breakdown.Oid, breakdown.FulltoneSampleOid);
                    }
                } else {
                    logger.WarnFormat("Target '{0}' ({1}) is not a substrate, standard or breakdown!", cqSample.Name, cqSample.Oid);
                }
            }
        }
        // NOTE: for print we have to update the breakdown percentage
        // (we need to know full tone id, so we need to do that "AFTER")
        if (colorQuality.JobType.IsCmyk()) {
            // Measurements whose full-tone id is -1 or equal to their own id are full tones and
            // keep their classification. For the rest, the full tone's print metadata is copied,
            // the channel values are cleared, and the full tone's primary channel gets this
            // measurement's breakdown level. Example: a full tone classified as pure magenta with
            // a breakdown stored at 40 ends with Magenta 40 and all other channels 0.
            foreach (var jobMeasurement in jobMeasurements) {
                var metaData = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
                var fulltoneId = metaData.FulltoneId;
                if (fulltoneId == -1 || fulltoneId == jobMeasurement.Id) {
                    // NOTE: this one is the full tone
                    logger.DebugFormat("No fulltone ID defined for measurement '{0}' ({1}).", jobMeasurement.Name, jobMeasurement.Oid);
                    continue;
                }
                // SingleOrDefault throws if two measurements share the full-tone id.
                var fullTone = jobMeasurements.SingleOrDefault(m => m.Id == fulltoneId);
                if (fullTone == null) {
                    logger.ErrorFormat("Could not find printing meta data for fulltone '{0}'.", fulltoneId);
                    continue;
                }
                var fullToneMetaData = fullTone.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>();
                metaData.Set(fullToneMetaData);
                // Writes the link again after Set, so the field holds this measurement's own
                // full-tone id whatever Set copied.
                metaData.FulltoneId = fulltoneId;
                // In the "nominal" columns, only the Full Tone must be implemented.
                // For example, for this patch "Cx0, CL: 60" -- nominal measurements is 100,0,0,0
                metaData.Cyan = 0;
                metaData.Magenta = 0;
                metaData.Yellow = 0;
                metaData.Black = 0;
                var originalStandardOid = jobMeasurement.ColorStandard?.OriginalStandardOid ?? Guid.Empty;
                if (!jobMapping.Targets.TryGetValue(originalStandardOid, out var originalSample)) {
                    logger.ErrorFormat("Could not find original sample ({0}) for mapping of measurement '{1}' ({2}).", originalStandardOid, jobMeasurement.Name, jobMeasurement.Oid);
                    continue;
                }
                // Takes the level from the original standard when it is a Breakdown with a level,
                // and 100 otherwise.
                double breakdownLevel = originalSample.Standard is Breakdown { BreakdownLevel: { } bl } ? bl : 100.0;
                metaData.BreakdownLevel = breakdownLevel;
                if (fullToneMetaData.IsPrimaryPureCyan()) {
                    metaData.Cyan = breakdownLevel;
                } else if (fullToneMetaData.IsPrimaryPureMagenta()) {
                    metaData.Magenta = breakdownLevel;
                } else if (fullToneMetaData.IsPrimaryPureYellow()) {
                    metaData.Yellow = breakdownLevel;
                } else if (fullToneMetaData.IsPrimaryPureBlack()) {
                    metaData.Black = breakdownLevel;
                }
            }
        }
        ReMapSampleCustomProperties(jobMeasurements, qcJobConversionSettings, types, progress);
        // Sequence metadata normally comes from the template's target. CMYK jobs instead always
        // get fresh print metadata built from the patch constants.
        jobSequenceMetaData = colorQualityTemplate.Target?.GetMetaDataAs<AbstractJobSequenceMetaData>();
        if (colorQuality.JobType.IsCmyk()) {
            jobSequenceMetaData = jobSequenceMetaDataPrintFactory.Create("",
                                                                         1,
                                                                         PatchConstants.defaultPatchWidthInMM,
                                                                         PatchConstants.defaultPatchHeightInMM,
                                                                         PatchConstants.defaultColumnSpaceInMM,
                                                                         PatchConstants.defaultPatchHeightInMM,
                                                                         0,
                                                                         0);
        }
        // DefaultCondition exists at this point because the conditions were created before this
        // step.
        var jobTarget = jobTargetFactory.CreateTarget(colorQuality.JobTypeEnum, jobSequenceMetaData, jobMeasurements, colorQuality.DefaultCondition);
        jobTarget.ColibriUser = colorQuality.ColibriUser;
        jobTarget.ColibriUserOid = colorQuality.ColibriUserOid;
        colorQuality.SetTarget(jobTarget);
    }

    // Turns one classic limit into target limits for a single measurement. Only limits without a
    // breakdown level, or at exactly the requested level, are kept, and each is rebound to the
    // measurement oid. Under AverageSequences an average-type copy is added before each limit.
    // Example: two matching limits yield four job limits with averaging and two without.
    private List<JobLimit> GetAndSelectAppropriateTolerances(ClassicStrategy classicStrategy,
                                                             Limit limit,
                                                             JobLimitTemplate? jobLimitTemplate,
                                                             double breakdownLevel,
                                                             Guid targetMeasurementOid) {
        var jobLimitsSelected = jobLimitFactory.CreateFromClassicalLimit(limit.ToCQLimit(), jobLimitTemplate)
                                               .Where(i => i.BreakdownLevel == null || i.BreakdownLevel.Value.Equal(breakdownLevel))
                                               .Select(j => j.Limit)
                                               .ToList();
        var newJobLimits = new List<JobLimit>();
        foreach (var jobLimit in jobLimitsSelected) {
            var targetLimit = jobLimitFactory.CreateTargetLimit(jobLimit, targetMeasurementOid);
            if (ClassicStrategy.AverageSequences == classicStrategy) {
                // NOTE: hack - we need a copy of each average limit
                var averageType = AttributeAverageMap.GetAverageType(targetLimit.AttributeType);
                var jobLimitConverted = jobLimitFactory.CreateTargetLimit(targetLimit, targetMeasurementOid);
                jobLimitConverted.AttributeTypeOid = averageType.AttributeOid;
                newJobLimits.Add(jobLimitConverted);
            }
            newJobLimits.Add(targetLimit);
        }
        return newJobLimits;
    }

    // Rebuilds each measurement's custom properties under the settings' type map. A property with
    // no mapping, or with an unknown mapped type, keeps its existing type, and it is dropped only
    // when it has no type at all. Values carry over, null becomes an empty string, and the old
    // list is replaced by the new one.
    private void ReMapSampleCustomProperties(IList<JobMeasurement> jobMeasurements,
                                             QcJobConversionSettings qcJobConversionSettings,
                                             IReadOnlyDictionary<string, Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel> types,
                                             IProgress<ProgressInformation>? progress) {
        var qcJobToColorQualityPropertyTypeMap = qcJobConversionSettings.QcJobToColorQualityPropertyTypeMap;
        foreach (var jobMeasurement in jobMeasurements) {
            var remappedSampleProperties = new List<ColorQualityJobMeasurementDomainCustomProperty>();
            foreach (var jobMeasurementProperty in jobMeasurement.DomainCustomProperties) {
                if (jobMeasurementProperty == null) {
                    continue;
                }
                var oldPropertyTypeId = jobMeasurementProperty.PropertyTypeId ?? "";
                var colorQualityJobPropertyTypeId = qcJobToColorQualityPropertyTypeMap.TryGetValue(oldPropertyTypeId, out var nullAnnotation)
                                                        ? nullAnnotation
                                                        : null;
                // An unmapped property is reported but not skipped, and it falls through to the
                // existing-type fallback below.
                if (string.IsNullOrEmpty(colorQualityJobPropertyTypeId)) {
                    logger.DebugFormat("Could not find mapping for '{0}'. Skipped.", oldPropertyTypeId);
                    progress?.Report(new ProgressInformation(LiteralsResx.SKIPPED + ":" + oldPropertyTypeId));
                }
                var updatedPropertyType = types.TryGetValue(colorQualityJobPropertyTypeId ?? "", out var nullAnnotation1)
                                              ? nullAnnotation1
                                              : null;
                if (updatedPropertyType == null) {
                    logger.WarnFormat("Could not find mapped property type '{0}' - take existing.", colorQualityJobPropertyTypeId);
                    updatedPropertyType = jobMeasurementProperty.Type;
                    if (updatedPropertyType == null) {
                        logger.ErrorFormat("No property type '{0}'.", jobMeasurementProperty.PropertyTypeId);
                        continue;
                    }
                }
                var colorQualityJobMeasurementCustomProperty = new ColorQualityJobMeasurementDomainCustomProperty(
                    jobMeasurement.Oid,
                    new Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyReadWriteModel(
                        updatedPropertyType,
                        jobMeasurementProperty.PropertyValue ?? ""));
                remappedSampleProperties.Add(colorQualityJobMeasurementCustomProperty);
            }
            // The replacement happens only after the loop finishes, because the loop above
            // enumerates the old collection.
            jobMeasurement.DomainCustomProperties.Clear();
            jobMeasurement.DomainCustomProperties = remappedSampleProperties;
        }
    }

    // Classifies a standard's print metadata from its spectrum, but only while the classification
    // is still undefined. The classifier compares the measurement's default spectrum against the
    // substrate first in Substrates enumeration, or against none if no substrate was mapped. A
    // recognised primary gets 100 in its channel and the Primary classification. An undefined
    // result becomes a spot color, and any other enum value throws.
    private void TryToFixMetaData(JobMapping jobMapping,
                                  JobMeasurementMetaDataCmykPrint fullToneMetaData,
                                  JobMeasurement bestMatchTargetJobMeasurement) {
        if (fullToneMetaData.Classification != PrintMeasurementClassification.Undefined) {
            return;
        }
        var substrateSpectralData = jobMapping.Substrates.Values.FirstOrDefault()?.Substrate?.DefaultSpectrum();
        var spectrum = bestMatchTargetJobMeasurement.DefaultSpectrum();
        var bandpassCorrectedState = bestMatchTargetJobMeasurement.GetDataAs<AbstractJobMeasurementData>()
                                                                  .BandpassCorrectedState
                                                                  .ConvertToSpectrometer();
        var result = cmykClassifier.Guess(spectrum, substrateSpectralData, bandpassCorrectedState);
        switch (result.CmykClassification) {
            case CmykClassifierEnum.Undefined:
                logger.DebugFormat("Could not guess the CMYK classification.");
                fullToneMetaData.Classification = PrintMeasurementClassification.SpotColor;
                return;
            case CmykClassifierEnum.Cyan:
                fullToneMetaData.Cyan = 100.0;
                fullToneMetaData.Classification = PrintMeasurementClassification.Primary;
                return;
            case CmykClassifierEnum.Magenta:
                fullToneMetaData.Magenta = 100.0;
                fullToneMetaData.Classification = PrintMeasurementClassification.Primary;
                return;
            case CmykClassifierEnum.Yellow:
                fullToneMetaData.Yellow = 100.0;
                fullToneMetaData.Classification = PrintMeasurementClassification.Primary;
                return;
            case CmykClassifierEnum.Black:
                fullToneMetaData.Black = 100.0;
                fullToneMetaData.Classification = PrintMeasurementClassification.Primary;
                return;
            default:
                throw new ArgumentOutOfRangeException(nameof(result.CmykClassification), result.CmykClassification, "Unknown CmykClassification");
        }
    }

    // Turns each mapped sequence, in ascending sequence number, into a job sequence. Each physical
    // sample with measurements is matched to the filter as the target was, and takes its target's
    // id and name. For CMYK jobs it also copies print metadata from the target measurement with
    // that id. A sequence is active only if none of its samples is archived. CMYK sequences
    // without a substrate measurement borrow the lowest-id substrate from the target.
    private void TryGetAndSetSequences(IFactsCondition filterCondition,
                                       JobMapping jobMapping,
                                       ColorQuality colorQuality,
                                       QcJobConversionSettings qcJobConversionSettings,
                                       string instrumentTypePreference,
                                       IReadOnlyDictionary<string, Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel> types,
                                       IProgress<ProgressInformation>? progress,
                                       CancellationToken ct) {
        foreach (var sequence in jobMapping.Sequences) {
            ct.ThrowIfCancellationRequested();
            var jobMeasurements = new List<Tuple<JobMeasurement, bool>>();
            foreach (var standard in sequence.Value.Samples) {
                var sample = standard.Value.Sample;
                // Samples without measurements are skipped and count toward neither the
                // measurement list nor the active check.
                if (sample.Measurements.Count == 0) {
                    logger.DebugFormat("No measurement in sample '{0}'.", sample.Name);
                    continue;
                }
                var jobMeasurement = TryFindSingleBestMatch(jobMeasurementFactory.CreateFromClassicSample(sample.ToCQAbstractSample(),
                                                                                                          colorQuality.DefaultCondition,
                                                                                                          colorQuality.JobTypeEnum),
                                                            filterCondition,
                                                            instrumentTypePreference);
                if (jobMeasurement == null) {
                    throw new Exception("Could not find a match for '" + filterCondition.FactsDisplayString() + "'");
                }
                jobMeasurement.CreationDate = sample.CreationDate;
                jobMeasurement.ModificationDate = sample.ModificationDate;
                var sampleActive = sample.SampleLifeCycleStatus != SampleLifeCycleStatus.Archived;
                jobMeasurements.Add(new Tuple<JobMeasurement, bool>(jobMeasurement, sampleActive));
                jobMeasurement.Id = standard.Value.Id;
                jobMeasurement.Name = sample.Name;
                // The target was set earlier, so GetById finds the measurement built from the same
                // mapped standard.
                var originalMeasurement = colorQuality.Target!
                                                      .GetById(jobMeasurement.Id);
                if (colorQuality.JobType.IsCmyk()) {
                    var metaData = originalMeasurement.GetMetaDataAs<JobMeasurementMetaDataPrint>();
                    jobMeasurement.SetJobMeasurementMetaData(jobMeasurementMetaDataFactory.Create(metaData));
                }
            }
            // A sequence is active only when every sample is unarchived. With no measurements, 0
            // equals 0, so an empty sequence counts as active.
            var active = jobMeasurements.Count(m => m.Item2) == jobMeasurements.Count;
            if (colorQuality.JobType.IsCmyk()) {
                // NOTE add substrate(s)
                if (jobMeasurements.Count(m => m.Item1.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>()
                                                 .Classification == PrintMeasurementClassification.Substrate) == 0) {
                    // Uses the target substrate with the smallest id, and it takes the sequence's
                    // active state.
                    var firstOrDefault = colorQuality.Target!
                                                     .Measurements
                                                     .OrderBy(m => m.Id)
                                                     .FirstOrDefault(m => m.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>().Classification
                                                                       == PrintMeasurementClassification.Substrate);
                    if (firstOrDefault == null) {
                        logger.WarnFormat("We could not find a target substrate for '{0}'.", colorQuality.Name);
                    } else {
                        var jobSubstrateMeasurement = jobMeasurementFactory.Create(firstOrDefault,
                                                                                   colorQuality.DefaultCondition,
                                                                                   colorQuality.Conditions,
                                                                                   MeasurementClassification.Substrate);
                        jobSubstrateMeasurement.Id = firstOrDefault.Id;
                        jobMeasurements.Add(new Tuple<JobMeasurement, bool>(jobSubstrateMeasurement, active));
                    }
                }
            }
            var target = jobSequenceFactory.CreateSequence(colorQuality.JobTypeEnum,
                                                           colorQuality.Target!.GetMetaDataAs<AbstractJobSequenceMetaData>(),
                                                           jobMeasurements.Select(m => m.Item1)
                                                                          .ToArray(),
                                                           colorQuality.DefaultCondition);
            target.Sequence = sequence.Value.SequenceNumber;
            target.Classification = active
                                        ? JobSequenceClassification.Active
                                        : JobSequenceClassification.Ignored;
            target.ColibriUser = colorQuality.ColibriUser;
            target.ColibriUserOid = colorQuality.ColibriUserOid;
            ReMapSampleCustomProperties(target.Measurements, qcJobConversionSettings, types, progress);
            colorQuality.AddOrReplaceNewSequence(colorQualityRepository, target, null);
            // Sets the sequence number both before and after the add, so LastSequenceNumber
            // records the mapped number. Because Sequences is sorted, the final value is the
            // highest sequence number.
            target.Sequence = sequence.Value.SequenceNumber;
            colorQuality.LastSequenceNumber = target.Sequence;
        }
    }

    // Returns one more than the highest id among the sequence's substrate measurements, for
    // example 8 when the substrates have ids 5 and 7. Without any substrate measurement it returns
    // 1000000.
    private static int GetSubstrateIdForPrint(AbstractJobSequence abstractJobSequence) {
        var substrateMeasurement = abstractJobSequence.Measurements
                                                      .OrderBy(m => m.Id)
                                                      .LastOrDefault(m => m.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>().Classification
                                                                       == PrintMeasurementClassification.Substrate);
        if (substrateMeasurement == null) {
            return 1000000;
        }
        return substrateMeasurement.Id + 1;
    }

    // Converts every mapped substrate's measurements into substrate measurements and remaps their
    // properties. For the CmykAndSpot job types, each measurement whose name is not already on the
    // target is added to the target with a fresh substrate id. For all other job types only the
    // single best filter match becomes the ColorQuality's substrate, and with no match nothing is
    // set.
    private void TryGetAndSetSubstrate(IFactsCondition filterCondition,
                                       JobMapping jobMapping,
                                       ColorQuality colorQuality,
                                       QcJobConversionSettings qcJobConversionSettings,
                                       string instrumentTypePreference,
                                       IReadOnlyDictionary<string, Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel> types,
                                       IProgress<ProgressInformation>? progress,
                                       CancellationToken ct) {
        ct.ThrowIfCancellationRequested();
        var jobMeasurements = new List<JobMeasurement>();
        foreach (var substrateSample in jobMapping.Substrates) {
            var substrate = substrateSample.Value.Substrate;
            var allSubstrateMeasurements = jobMeasurementFactory.CreateFromClassicSample(substrate.ToCQAbstractSample(), colorQuality.DefaultCondition, colorQuality.JobTypeEnum);
            foreach (var substrateMeasurement in allSubstrateMeasurements) {
                substrateMeasurement.Classification = MeasurementClassification.Substrate;
                substrateMeasurement.CreationDate = substrate.CreationDate;
                substrateMeasurement.ModificationDate = substrate.ModificationDate;
                jobMeasurements.Add(substrateMeasurement);
            }
        }
        ReMapSampleCustomProperties(jobMeasurements, qcJobConversionSettings, types, progress);
        if (colorQuality.JobType == JobType.CmykAndSpot || colorQuality.JobType == JobType.CmykAndSpotWithCorrection) {
            // now add them all as substate
            foreach (var substrateJobMeasurement in jobMeasurements) {
                // Checks by name only. The id is recomputed for each added measurement from the
                // substrates currently on the target.
                if (colorQuality.Target!.Measurements.Count(i => i.Name == substrateJobMeasurement.Name) <= 0) {
                    substrateJobMeasurement.Id = GetSubstrateIdForPrint(colorQuality.Target!);
                    substrateJobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>()
                                           .Classification = PrintMeasurementClassification.Substrate;
                    colorQuality.Target!.AddMeasurement(substrateJobMeasurement, filterCondition);
                }
            }
        } else {
            // normally choose just one
            var jobMeasurement = TryFindSingleBestMatch(jobMeasurements, filterCondition, instrumentTypePreference);
            if (jobMeasurement == null) {
                logger.DebugFormat("No substrate measurement does fit to filter '{0}'.", filterCondition.FactsDisplayString());
                return;
            }
            var jobSubstrate = jobSubstrateFactory.CreateSubstrate(jobMeasurement, null, null);
            colorQuality.Substrate = jobSubstrate;
        }
    }

    // Adds job-level tolerances to target measurements, but only when target limits are preferred.
    // A measurement whose original standard is not a Standard, or has no limits, takes each limit
    // of the job's limit holder that fits a condition. Only limits at the measurement evaluation
    // level and at the matching breakdown level are added, and they go to the first condition that
    // fits.
    private void TryFixTolerances(JobImpl jobImpl,
                                  JobMapping jobMapping,
                                  ColorQuality colorQuality,
                                  ClassicStrategy classicStrategy,
                                  CancellationToken ct) {
        if (jobImpl.JobBeforeStandardLimits) {
            return; // no need to fix
        }
        foreach (var measurement in colorQuality.Target!.Measurements) {
            ct.ThrowIfCancellationRequested();
            // NOTE: we check if we have limits in the original standard
            var jobMapped = jobMapping.Targets.TryGetValue(measurement.ColorStandard?.OriginalStandardOid ?? Guid.Empty, out var mappedTarget)
                                ? mappedTarget
                                : null;
            var standard = jobMapped?.Standard as Standard;
            // Targets whose standard carries its own limits are left unchanged.
            if (standard == null || standard.Limits.Count == 0) {
                // NOTE: breakdowns (printing / layer printing currently does not have any limits (only fulltone in folder))
                if (jobMapping.JobLimitHolder != null) {
                    // NOTE: we find breakdownLevel
                    // if breakdown set the appropriate tolerance levels
                    foreach (var limit in jobMapping.JobLimitHolder.Limits) {
                        var evalCondition = limit.GetEvaluationCondition(colorQuality.DefaultCondition.GetSpecularGeometryType());
                        var targetedCondition = colorQuality.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(evalCondition));
                        if (targetedCondition == null) {
                            logger.WarnFormat("QC conversion - could not find a condition that fits for limit '{0}'. We skip it.", string.IsNullOrEmpty(limit.Name) ? limit.GetStdIlluminantObserver()?.DisplayName : limit.Name);
                            continue;
                        }
                        // Breakdown targets select limits at their own level, and all other
                        // targets use 100.
                        var level = jobMapped?.Standard is Breakdown { BreakdownLevel: { } bl } ? bl : 100;
                        foreach (var jobLimit in GetAndSelectAppropriateTolerancesJobMeasurementEvaluationLevel(classicStrategy, limit, colorQuality.Settings.LimitTemplate, level, measurement.Oid)) {
                            targetedCondition.AddJobLimit(jobLimit);
                        }
                    }
                }
            }
        }
    }

    // Works like GetAndSelectAppropriateTolerances, but first drops every limit whose attribute
    // type is unknown or not evaluated per job measurement.
    private List<JobLimit> GetAndSelectAppropriateTolerancesJobMeasurementEvaluationLevel(ClassicStrategy classicStrategy,
                                                                                          Limit limit,
                                                                                          JobLimitTemplate? jobLimitTemplate,
                                                                                          double breakdownLevel,
                                                                                          Guid targetMeasurementOid) {
        var jobLimitsSelected = jobLimitFactory.CreateFromClassicalLimit(limit.ToCQLimit(), jobLimitTemplate)
                                               .Where(i => i.BreakdownLevel == null || i.BreakdownLevel.Value.Equal(breakdownLevel))
                                               .Select(j => j.Limit)
                                               .ToList();
        var newJobLimits = new List<JobLimit>();
        foreach (var jobLimit in jobLimitsSelected) {
            var attributeType = AttributeType.GetAttributeType(jobLimit.AttributeTypeOid);
            if (attributeType == null || attributeType.AttributeLevel != LimitLevelTypeEnum.JobMeasurementEvaluation) {
                continue;
            }
            var targetLimit = jobLimitFactory.CreateTargetLimit(jobLimit, targetMeasurementOid);
            if (classicStrategy == ClassicStrategy.AverageSequences) {
                // NOTE: hack - we need a copy of each average limit
                var averageType = AttributeAverageMap.GetAverageType(targetLimit.AttributeType);
                var jobLimitConverted = jobLimitFactory.CreateTargetLimit(targetLimit, targetMeasurementOid);
                jobLimitConverted.AttributeTypeOid = averageType.AttributeOid;
                newJobLimits.Add(jobLimitConverted);
            }
            newJobLimits.Add(targetLimit);
        }
        return newJobLimits;
    }

    #endregion

    #region matching methods

    // Scores each candidate by weighted mismatches and returns the one with the lowest score. An
    // incompatible specular geometry costs 10000 and a different non-wildcard filter type costs
    // 1000. A different instrument type and a different preferred instrument type cost 100 each,
    // and a different serial number costs 10. Ties keep the earlier candidate because the
    // comparison is strict. Every score stays below int.MaxValue, so null comes back only for an
    // empty collection. Example: a candidate with a wrong serial (10) beats one with a wrong
    // filter type (1000).
    private static JobMeasurement? TryFindSingleBestMatch(IReadOnlyCollection<JobMeasurement> jobMeasurements,
                                                          IFactsCondition? filterCondition,
                                                          string instrumentTypePreference) {
        Check.ArgumentNullCheck(jobMeasurements, nameof(jobMeasurements), nameof(TryFindSingleBestMatch));
        Check.ArgumentNullCheck(filterCondition, nameof(filterCondition), nameof(TryFindSingleBestMatch));
        var filterPenalty = int.MaxValue;
        JobMeasurement? bestMatchJobMeasurement = null;
        foreach (var jobMeasurement in jobMeasurements) {
            var newFilterPenalty = 0;
            var jobMeasurementData = jobMeasurement.GetDataAs<AbstractJobMeasurementData>();
            if (!filterCondition.GetSpecularGeometryType().CanAccept(jobMeasurementData.SpecularGeometryType.ToSpecularGeometryType())) {
                newFilterPenalty += 10000;
            }
            // A missing filter type on either side counts as wildcard, and a wildcard filter on
            // the condition accepts any measurement filter.
            var jobFilterTypePropertyInternals = filterCondition.FilterTypeId ?? Selratia.Spectrometer.Abstractions.Constants.FilterType.Wildcard.FilterId;
            var jobMeasurementFilterTypePropertyInternals = jobMeasurementData.FilterTypeId ?? Selratia.Spectrometer.Abstractions.Constants.FilterType.Wildcard.FilterId;
            if (jobFilterTypePropertyInternals != Selratia.Spectrometer.Abstractions.Constants.FilterType.Wildcard.FilterId
                && jobFilterTypePropertyInternals != jobMeasurementFilterTypePropertyInternals) {
                newFilterPenalty += 1000;
            }
            // The condition's instrument type and the preferred type are scored separately, so one
            // candidate can collect both penalties.
            if (filterCondition.InstrumentTypeId != Selratia.Spectrometer.Abstractions.Constants.InstrumentType.Wildcard.InstrumentId
                && filterCondition.InstrumentTypeId != jobMeasurementData.InstrumentTypeId) {
                newFilterPenalty += 100;
            }
            if (!string.IsNullOrWhiteSpace(instrumentTypePreference)
                && instrumentTypePreference != Selratia.Spectrometer.Abstractions.Constants.InstrumentType.Wildcard.InstrumentId
                && instrumentTypePreference != jobMeasurementData.InstrumentTypeId) {
                newFilterPenalty += 100;
            }
            // Serial numbers count only when the condition holds a serial that is not a wildcard.
            if (!Constants.IsInstrumentSerialNumberWildcard(filterCondition.InstrumentSerialNumber)
                && filterCondition.InstrumentSerialNumber != jobMeasurementData.InstrumentSerialNumber) {
                newFilterPenalty += 10;
            }
            if (newFilterPenalty < filterPenalty) {
                filterPenalty = newFilterPenalty;
                bestMatchJobMeasurement = jobMeasurement;
            }
        }
        return bestMatchJobMeasurement;
    }

    // Lookup tables for one conversion. Targets are keyed by standard oid, Substrates by substrate
    // oid, and Sequences by sequence number in ascending order. The integer ids in JobTarget,
    // JobSample and JobSubstrate are the shared numbers that tie sequence measurements and
    // substrates to their target measurement.
    private class JobMapping {
        internal class JobTarget(int id,
                                 AbstractSample standard) {
            internal int Id {
                get;
            } = id;

            internal AbstractSample Standard {
                get;
            } = standard;
        }

        /// <summary>
        /// Samples measured in one sequence, keyed by classic physical sample oid.
        /// </summary>
        internal class Sequence {
            public Sequence(int sequenceNumber) {
                SequenceNumber = sequenceNumber;
            }

            internal int SequenceNumber {
                get;
            }

            internal Dictionary<Guid, JobSample> Samples {
                get;
            } = new Dictionary<Guid, JobSample>();
        }

        internal class JobSample {
            public JobSample(int id,
                             AbstractSample sample) {
                Id = id;
                Sample = sample;
            }

            internal int Id {
                get;
            }

            internal AbstractSample Sample {
                get;
            }
        }

        internal class JobSubstrate {
            public JobSubstrate(int id,
                                Substrate substrate) {
                Id = id;
                Substrate = substrate;
            }

            internal int Id {
                get;
            }

            internal Substrate Substrate {
                get;
            }
        }

        /// <summary>
        /// The reloaded limit holder standard, or null when the job has none. TryFixTolerances
        /// reads it.
        /// </summary>
        internal Standard? JobLimitHolder {
            get;
            set;
        } = null;

        internal readonly Dictionary<Guid, JobTarget> Targets = new Dictionary<Guid, JobTarget>();

        internal readonly Dictionary<Guid, JobSubstrate> Substrates = new Dictionary<Guid, JobSubstrate>();

        /// <summary>
        /// SortedList keeps sequences in ascending number, which TryGetAndSetSequences relies on
        /// when it sets LastSequenceNumber.
        /// </summary>
        internal readonly SortedList<int, Sequence> Sequences = new SortedList<int, Sequence>();
    }

    #endregion
}
