/*
 * Builds the data for a strip comparison chart that sets each target measurement beside the
 * matching measurement of one or more job sequences under one job condition. CreateChart makes one
 * StripComparisonElements group per sequence and pairs measurements by Id. Each pair becomes an
 * element holding a target patch, a sample patch and a row of deltas computed from limits supplied
 * by the color quality service. Elements get a group sort key from process color index and
 * breakdown level, and the measurement Id as a second key. A final pass gives the elements of each
 * group the same delta labels in the same order, padding gaps with blank entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Attributes;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

// ReSharper disable PossibleMultipleEnumeration

namespace Selratia.Domain.DataContext.WidgetDataSource
{
    public class StripComparisonService : IStripComparisonService
    {
        private readonly IColibriLogger logger;
        private readonly IColorQualityService colorQualityService;

        public StripComparisonService(
            IColibriLogger              logger,
            IColorQualityService        colorQualityService)
        {
            this.logger = logger;
            this.colorQualityService = colorQualityService;
        }

        /// <summary>
        /// Returns an empty list when the target list is null, and a single target-only group when
        /// no usable sequence is given. Otherwise it makes one group per list entry, null entries
        /// included: a null entry gives a group with an empty sample label whose samples are all
        /// blank patches. Any exception is logged, and the groups built so far are returned instead
        /// of the exception propagating.
        /// </summary>
        public List<StripComparisonElements> CreateChart(ColorQualityLimitPreference limitPreference, List<JobSequence> jobSequences, JobLimitTemplate jobLimitTemplate, JobCondition jobCondition, IList<JobMeasurement> targetJobMeasurements, bool sortByGroup)
        {
            var returnValue = new List<StripComparisonElements>();

            try
            {
                if (targetJobMeasurements == null)
                {
                    return returnValue;
                }

                // The All check means a list such as [null, null] is handled like an empty one, so
                // the target-only path runs instead of producing groups of blank samples.
                if (jobSequences == null || jobSequences.Count == 0 || jobSequences.All(i => i == null))
                {
                    return CreateOnlyTargetStripComparisonChart(limitPreference, targetJobMeasurements, jobCondition, jobLimitTemplate);
                }

                var targetIds = GetIds(targetJobMeasurements);

                foreach (var jobSequence in jobSequences)
                {
                    var stripComparisonElements = CreateEmptyStripComparisonElement();
                    stripComparisonElements.ConditionLabel = jobCondition.Name;

                    // Starting from the target Ids and adding the sequence's Ids gives a patch
                    // found on only one side its own element. For example, target Ids {1,2} and
                    // sequence Ids {2,3} give elements for 1, 2 and 3, where 3 has a blank target
                    // and 1 a blank sample. A HashSet has no defined enumeration order, so
                    // Elements follow no set order and the sort Ids carry the ordering.
                    var allIdsSet = new HashSet<int>(targetIds);

                    if (jobSequence != null)
                    {
                        stripComparisonElements.SampleLabel = $"{LiteralsResx.Meas} {jobSequence.Sequence}";
                        allIdsSet.UnionWith(jobSequence.Measurements.Select(i => i.Id));
                    }

                    // common patch ordering
                    //process color index, patch breakdown LEVEL
                    var metaDataSortedList = (targetJobMeasurements.OrderBy(m => m.GetMetaData<JobMeasurementMetaDataPrint>()?.ProcessColorIndex)
                        .ThenBy(i => i.GetMetaData<JobMeasurementMetaDataPrint>()?.BreakdownLevel)).ToList();


                    foreach (var id in allIdsSet)
                    {
                        var jobMeasurement = jobSequence?.GetById(id);
                        var targetJobMeasurement = targetJobMeasurements.FirstOrDefault(i => i.Id == id);
                        var stripComparisonElement = CreateStripComparisonElement(limitPreference, jobLimitTemplate, targetJobMeasurement, jobMeasurement, jobCondition);

                        // An Id found only in the sequence has no target measurement, so IndexOf
                        // finds nothing and GroupSortId becomes int.MaxValue, which sorts it after
                        // all target patches in ascending order. Otherwise the key is the target's
                        // rank after ordering by process color index and then breakdown level.
                        var idx = metaDataSortedList.IndexOf(targetJobMeasurement!);
                        stripComparisonElement.GroupSortId = idx == -1 ? int.MaxValue : idx;

                        stripComparisonElement.MeasurementSortId = id;

                        stripComparisonElements.Elements.Add(stripComparisonElement);
                    }

                    returnValue.Add(stripComparisonElements);
                }

                // The target-only path does not call this, since elements without a sample never
                // receive deltas.
                FillUpEmptyDeltaEntries(returnValue);

                return returnValue;
            }
            catch (Exception ex)
            {
                logger.Error("comparisonElementData CreateChart error!", ex);
                return returnValue;
            }
        }

        private static int[] GetIds(IEnumerable<JobMeasurement> targetJobMeasurements) => targetJobMeasurements.Select(i => i.Id).ToArray();

        /// <summary>
        /// Builds the single group used when no sequence is given. Every target Id becomes an
        /// element with a blank sample patch, keyed with the same group and measurement sort Ids as
        /// in CreateChart, and the sample label stays empty.
        /// </summary>
        private List<StripComparisonElements> CreateOnlyTargetStripComparisonChart(ColorQualityLimitPreference limitPreference, IList<JobMeasurement> targetJobMeasurements, JobCondition jobCondition,
            JobLimitTemplate jobLimitTemplate)
        {
            var returnValue = new List<StripComparisonElements>();

            if (targetJobMeasurements == null)
            {
                return returnValue;
            }

            var targetIds = GetIds(targetJobMeasurements);
            var stripComparisonElements = CreateEmptyStripComparisonElement();
            
            stripComparisonElements.ConditionLabel = jobCondition.Name;
            var allIdsSet = new HashSet<int>(targetIds);

            // common patch ordering
            //process color index, patch breakdown LEVEL
            var metaDataSortedList = (targetJobMeasurements.OrderBy(m => m.GetMetaData<JobMeasurementMetaDataPrint>()?.ProcessColorIndex).ThenBy(i => i.GetMetaData<JobMeasurementMetaDataPrint>()?.BreakdownLevel))
                .ToList();

            foreach (var id in allIdsSet)
            {
                var targetJobMeasurement = targetJobMeasurements.FirstOrDefault(i => i.Id == id);
                var stripComparisonElement = CreateStripComparisonElement(limitPreference, jobLimitTemplate, targetJobMeasurement, null, jobCondition);

                var idx = metaDataSortedList.IndexOf(targetJobMeasurement);
                stripComparisonElement.GroupSortId = idx == -1 ? int.MaxValue : idx;

                stripComparisonElement.MeasurementSortId = id;

                stripComparisonElements.Elements.Add(stripComparisonElement);
            }

            returnValue.Add(stripComparisonElements);

            return returnValue;
        }

        /// <summary>
        /// Every group starts with the localized target label and an empty sample label;
        /// CreateChart overwrites the sample label only for a non-null sequence.
        /// </summary>
        private StripComparisonElements CreateEmptyStripComparisonElement()
        {
            var stripComparisonElement = new StripComparisonElements();

            stripComparisonElement.TargetLabel = LiteralsResx.TARGET;
            stripComparisonElement.SampleLabel = "";

            return stripComparisonElement;
        }

        private StripComparisonElement GetEmptyElement() => new()
        {
            Target = CreateEmptyPatch(),
            Sample = CreateEmptyPatch()
        };

        /// <summary>
        /// Deltas are computed only when both target and sample exist. When either is missing
        /// nothing is added to the element's deltas, and FillUpEmptyDeltaEntries later pads them
        /// with blanks.
        /// </summary>
        private StripComparisonElement CreateStripComparisonElement(ColorQualityLimitPreference limitPreference, JobLimitTemplate jobLimitTemplate, JobMeasurement targetJobMeasurement, JobMeasurement jobSequenceMeasurement,
            JobCondition jobCondition)
        {
            if (targetJobMeasurement == null)
            {
                return GetEmptyElement();
            }

            var targetEvaluation = targetJobMeasurement.GetOrCreateEvaluation(jobCondition);
            var targetPatch = CreatePatch(targetJobMeasurement, targetEvaluation);

            var stripComparisonElement = new StripComparisonElement();
            stripComparisonElement.Target = targetPatch;

            if (jobSequenceMeasurement == null)
            {
                // create empty sample element
                stripComparisonElement.Sample = CreateEmptyPatch();
                return stripComparisonElement;
            }

            var sampleEvaluation = jobSequenceMeasurement.GetOrCreateEvaluation(jobCondition);
            var samplePatch = CreatePatch(jobSequenceMeasurement, sampleEvaluation);

            stripComparisonElement.Sample = samplePatch;

            // The limit set comes from the target measurement and is sorted by SortingOrder, so
            // deltas enter in that order before alignment.
            var limits = this.colorQualityService.GetTargetAndJobLimits(limitPreference, jobCondition, targetJobMeasurement); // this includes all limits relevant for the evaluations

            limits = limits.OrderBy(i => i.SortingOrder).ToList();
            foreach (var jobLimit in limits)
            {
                // Each limit is first tried as a per-measurement attribute read from the sample
                // evaluation. Only when its level does not match is it tried as a statistics
                // attribute read from the target evaluation. A limit matching neither level adds
                // no delta.
                var stripComparisonDelta =
                    CreateStripComparisonDelta(jobLimitTemplate, jobLimit, LimitLevelTypeEnum.JobMeasurementEvaluation, sampleEvaluation) ??
                    CreateStripComparisonDelta(jobLimitTemplate, jobLimit, LimitLevelTypeEnum.MeasurementEvaluationStatistics, targetEvaluation);
                if (stripComparisonDelta != null)
                {
                    stripComparisonElement.Deltas.Add(stripComparisonDelta);
                }
            }

            // The trailing delta shows the sample's passed color and is added whenever a limit
            // exists, even if none of the limits produced a delta.
            if (limits.Count != 0) // only if there are any limits, otherwise nothing is shown
            {
                stripComparisonElement.Deltas.Add(CreatePassedComparisonDelta(sampleEvaluation));
            }

            return stripComparisonElement;
        }


        /// <summary>
        /// Every element's pass/fail delta has an empty label, so during alignment all of them
        /// share one mapped slot.
        /// </summary>
        private static StripComparisonDelta CreatePassedComparisonDelta(JobMeasurementEvaluation evaluation)
        {
            return new StripComparisonDelta { Label = "", Color = evaluation.PassedColor, Type = StripComparisonDeltaTypeEnum.TrafficLight };
        }

        /// <summary>
        /// Returns null when the identifier can't be resolved or its attribute level differs from
        /// the requested one, which lets the caller fall through to the next level. Value and
        /// template index are read only from a compound double result. For any other attribute kind
        /// the value stays null and the index defaults to 0, so the color comes from template entry
        /// 0 if that entry exists.
        /// </summary>
        private static StripComparisonDelta CreateStripComparisonDelta(JobLimitTemplate jobLimitTemplate, IJobLimit jobLimit, LimitLevelTypeEnum limitLevelTypeEnum, JobMeasurementEvaluation evaluation)
        {
            var stripComparisonDelta = new StripComparisonDelta  { };

            var identifier = LimitIdentifier.FromAttributeType(jobLimit.AttributeTypeOid);
            if (identifier?.AttributeType?.AttributeLevel != limitLevelTypeEnum)
            {
                return null;
            }

            var attribtue = evaluation.AttributeContext.GetOrCreateAttribute(identifier.AttributeType?.AttributeImplementationType);

            double? value = null;
            int? limitTemplateIndex = null;

            switch (attribtue)
            {
                case AttributeCore<Attributes.Clusters.AttrResultCompoundDouble> attributeCompoundDoubleResult:
                    value = attributeCompoundDoubleResult.Value.Value;
                    limitTemplateIndex = attributeCompoundDoubleResult.Value.Index;
                    break;
            }

            var limitTemplateValue = jobLimitTemplate.GetByIndex(limitTemplateIndex.GetValueOrDefault());

            stripComparisonDelta.Label = identifier.DisplayName;
            stripComparisonDelta.Color = limitTemplateValue?.Color;
            stripComparisonDelta.Value = value;

            return stripComparisonDelta;
        }

        private static StripComparisonPatch CreateEmptyPatch()
        {
            return new StripComparisonPatch
            {
                Oid = Guid.Empty,
                Tooltip = "",
                Color = ""
            };
        }

        private StripComparisonPatch CreatePatch(JobMeasurement jobMeasurement, JobMeasurementEvaluation evaluation)
        {
            var returnValue = new StripComparisonPatch
            {
                Oid = jobMeasurement.Oid,
                Tooltip = CreatePatchTooltip(jobMeasurement),
                Color = evaluation.ColorPreview,
                GeneratedName = GetGenericName(jobMeasurement)
            };

            return returnValue;
        }

        private static string GetGenericName(JobMeasurement jobMeasurement)
        {
            return jobMeasurement.GetMetaDataAs<JobMeasurementMetaDataPrint>()?.GenericDisplayName ?? "";
        }

        /// <summary>
        /// Takes the classification from print metadata first, then from CMYK print metadata, then
        /// from the measurement's own classification type. With a classification name C and a
        /// measurement name N the tooltip is "C: N". With an empty classification name it is just
        /// N, or an empty string when N is null.
        /// </summary>
        private static string CreatePatchTooltip(JobMeasurement jobMeasurement)
        {
            var classification = jobMeasurement?.GetMetaData<JobMeasurementMetaDataPrint>()?.Classification ??
                                 jobMeasurement?.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.Classification;
            var classificationName = classification.HasValue
                ? PrintMeasurementClassificationType.FromEnumOrDefault(classification.Value).DisplayName
                : jobMeasurement?.ClassificationType.DisplayName;

            return String.IsNullOrEmpty(classificationName) ? jobMeasurement?.Name ?? "" : classificationName + ": " + (jobMeasurement.Name ?? "");
        }

        /// <summary>
        /// Alignment is done separately for each sequence's group; elements of different groups are
        /// not aligned with each other.
        /// </summary>
        private void FillUpEmptyDeltaEntries(IReadOnlyCollection<StripComparisonElements> stripComparisonElementsList)
        {
            Check.ArgumentNullCheck(stripComparisonElementsList, nameof(stripComparisonElementsList), nameof(FillUpEmptyDeltaEntries));
            
            foreach (var stripComparisonElements in stripComparisonElementsList)
            {
                this.FillUpEmptyDeltaEntries(stripComparisonElements.Elements);
            }
        }

        /// <summary>
        /// Each distinct label gets a key of counter + (int)type * 1000000, where counter counts
        /// new labels across both types. Ordering by key therefore groups slots by the type's
        /// integer value and keeps first-seen order within each type. For example, if Number were 0
        /// and TrafficLight 1, labels A and B followed by the empty traffic-light label would get
        /// keys 0, 1 and 1000002.
        /// </summary>
        private void FillUpEmptyDeltaEntries(IReadOnlyCollection<StripComparisonElement> stripComparisonElementList)
        {
            Check.ArgumentNullCheck(stripComparisonElementList, nameof(stripComparisonElementList), nameof(FillUpEmptyDeltaEntries));
            
            var mappings = new Dictionary<int, (string, StripComparisonDeltaTypeEnum)>();

            var deltaNames = new HashSet<string>();

            // mapping in order to have a deterministic order of the deltas for the charts and tables
            var counter = 0;

            foreach (var stripComparisonElement in stripComparisonElementList)
            {
                // Labels are deduplicated regardless of type, so a label first seen with one type
                // keeps that type's slot for the whole group.
                void CreateMapping(StripComparisonDeltaTypeEnum type)
                {
                    foreach (var stripComparisonDelta in stripComparisonElement.Deltas.Where(i=>i.Type == type))
                    {
                        var name = stripComparisonDelta.Label;
                        if (deltaNames.Contains(name))
                        {
                            continue;
                        }

                        deltaNames.Add(name);

                        mappings.Add(counter + (int) type * 1000000, (name, type));

                        counter++;
                    }
                }
                
                CreateMapping(StripComparisonDeltaTypeEnum.Number);
                CreateMapping(StripComparisonDeltaTypeEnum.TrafficLight);
            }

            // Each new label adds exactly one entry to both collections, so the counts only differ
            // if the mapping steps above are changed.
            if (deltaNames.Count != mappings.Count) // sanity check
            {
                throw new Exception("Internal error during finalization.");
            }

            foreach (var stripComparisonElement in stripComparisonElementList)
            {
                var currentDeltas = stripComparisonElement.Deltas;

                var deltaList = new Queue<StripComparisonDelta>();

                // Deltas are matched by label only, regardless of type, and the first one with
                // that label is taken. A delta whose label has no slot, such as one of a type
                // other than Number or TrafficLight, is dropped when the list is rebuilt.
                foreach (var (label, type) in mappings.OrderBy(i=>i.Key).Select(i=>i.Value))
                {
                    var delta = currentDeltas.FirstOrDefault(i => i.Label == label);

                    if (delta == null)
                    {
                        // evaluation does not contain this delta (e.g. because it is relative to a limit which does not exist for this color), insert dummy element
                        deltaList.Enqueue(GetEmpty(label,type));
                        continue;
                    }

                    if (delta.Label != label)
                    {
                        deltaList.Enqueue(GetEmpty(label,type));
                        continue;
                    }

                    deltaList.Enqueue(delta);
                }

                stripComparisonElement.Deltas.Clear();
                stripComparisonElement.Deltas.AddRange(deltaList);
            }
        }

        private static StripComparisonDelta GetEmpty(string label, StripComparisonDeltaTypeEnum type)
        {
            return new StripComparisonDelta
            {
                Label = label,
                Color = "",
                Type = type
            };
        }
    }
}
