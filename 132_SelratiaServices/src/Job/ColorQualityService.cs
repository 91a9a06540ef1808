/*
 * Turns a color quality job and its sequences into display data and evaluation inputs: measurement
 * names, spectral curves, Lab chart samples, per-limit trend curves, pairs of sequence and target
 * evaluations, pass-index counts and custom property groupings. Most methods walk the job's
 * sequences after dropping those classified Target or LOAD_SEQUENCE, find in each sequence the
 * measurement whose Id equals a target measurement's Id, and read it through GetOrCreateEvaluation
 * under a condition, which may create evaluations on the entities. GetTargetAndJobLimits decides
 * which limits apply to a target, and both the trend builders and GetAllAttributeLimitTypesInUse
 * build on its result. The service keeps only the collaborators injected in its constructor, so
 * calls share no state of their own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Converters;
using Selratia.Domain.DataContext.WidgetDataSource;
using static Selratia.Domain.DataContext.WidgetDataSource.TrendCurve;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Tuples.CustomProperties;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Job
{
    public class ColorQualityService : IColorQualityService
    {
        private readonly ILinAl linAl;
        private readonly IColibriLoggerSingleton log;
        private readonly ITrendService trendService;
        private readonly IDistinctiveColorService distinctiveColorService;
        private readonly ISampleService sampleService;
        private readonly ISpectralCurveService spectralCurveService;
        private readonly ISpectrumHelper spectrumHelper;

        public ColorQualityService(ILinAl linAl,
            IColibriLoggerSingleton log,
            ITrendService trendService,
            IDistinctiveColorService distinctiveColorService,
            ISampleService sampleService,
            ISpectralCurveService spectralCurveService,
            ISpectrumHelper spectrumHelper
            )
        {
            this.linAl = linAl;
            this.log = log;
            this.trendService = trendService;
            this.distinctiveColorService = distinctiveColorService;
            this.sampleService = sampleService;
            this.spectralCurveService = spectralCurveService;
            this.spectrumHelper = spectrumHelper;
        }

        
        /// <summary>
        /// Builds the label shown for a measurement. CMYK_PRINT and Standard measurements use their
        /// color standard's name or else the generic name in their CMYK print metadata. Target
        /// measurements use the target's name, a space and the sequence number, for example "Cyan
        /// 3". Other classifications leave the name null. Any null or empty result falls back to a
        /// generic name built from the creation date.
        /// </summary>
        public string GetMeasurementName(JobMeasurement jobMeasurement)
        {
            string? name = null;
            if (jobMeasurement.Classification == MeasurementClassification.CMYK_PRINT || jobMeasurement.Classification == MeasurementClassification.Standard)
            {
                if (jobMeasurement.ColorStandard != null)
                {
                    name = jobMeasurement.ColorStandard.Name;
                }
                else
                {
                    // A missing metadata object or display name gives an empty string here, and
                    // the empty check below then sends it to the date-based fallback.
                    name = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.GenericDisplayName ?? "";
                }
            }
            else if (jobMeasurement.Classification == MeasurementClassification.Target)
            {
                // The type pattern also rejects a null sequence, so both a sequence and a target
                // are required to build the combined name.
                if (jobMeasurement.JobSequence is JobSequence jobSequence && jobMeasurement.TargetMeasurement != null)
                {
                    name = jobMeasurement.TargetMeasurement.Name + " " + jobSequence.Sequence;
                }
                else
                {
                    name = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>()?.GenericDisplayName ?? "";
                }
            }
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }

            // Reached for unhandled classifications and for every case above that produced null or
            // an empty string.
            return sampleService.GetGenericName(jobMeasurement.CreationDate);
        }

        /// <summary>
        /// Collects the target's spectral curves, then for each production sequence the physical
        /// and predicted measurements that share the target's Id. Any exception is logged and the
        /// curves collected so far are returned. The out range keeps its defaults of 0 and 1 unless
        /// the final min/max computation completes.
        /// </summary>
        public ImprovedObservableCollection<ISpectralCurve> CreateSpectralCurves(ColorQuality colorQuality,
            JobMeasurement? targetMeasurement,
            IEvaluation condition, out double minSpectralValue, out double maxSpectralValue)
        {
            minSpectralValue = 0.0;
            maxSpectralValue = 1.0;
            var spectralCurves = new ImprovedObservableCollection<ISpectralCurve>();
            try
            {
                if (targetMeasurement != null)
                {
                    // Target curves are linked to the target's own Oid.
                    AddOverWhiteSpectralCurvesFromMeasurement(targetMeasurement, condition, targetMeasurement.Oid,  spectralCurves,
                        SpectrumCurveType.Target);
                }

                // Target and load sequences are left out here and, with the same filter, in the
                // other methods that walk sequences.
                var jobSequences = new ManualTrackingCollection<JobSequence>(colorQuality.JobSequences.Where(js => js.Classification != JobSequenceClassification.Target && js.Classification != JobSequenceClassification.LOAD_SEQUENCE).ToList());
                foreach (JobSequence jobSequence in jobSequences)
                {
                    // Without a target measurement the loop adds nothing, and the min/max below
                    // runs on an empty collection.
                    if (targetMeasurement != null)
                    {
                        // Sequence measurements are matched to the target by the shared Id, not by
                        // Oid.
                        var failMeasurement = jobSequence.GetById(targetMeasurement.Id);

                        if (failMeasurement != null)
                        {
                            AddOverWhiteSpectralCurvesFromMeasurement(failMeasurement, condition, failMeasurement.Oid, spectralCurves,
                                SpectrumCurveType.Physical);
                        }
                        else
                        {
                            log.DebugFormat("In sequence '{0}' no measurement for target '{1}'.", jobSequence.Sequence, targetMeasurement.Id);
                        }

                        // The predicted curve is looked up even when no physical measurement
                        // exists. It is linked to the physical measurement's Oid, or to Guid.Empty
                        // when there is none, so selecting it selects the physical sample.
                        var predicted = jobSequence.GetPredictedById(targetMeasurement.Id);
                        if (predicted != null)
                        {
                            AddOverWhiteSpectralCurvesFromMeasurement(predicted, condition, failMeasurement?.Oid ?? Guid.Empty, spectralCurves,
                                SpectrumCurveType.Predicted);
                        }
                    }
                }

                spectralCurveService.GetMinMaxSpectralValues(out var minSpectralValueDouble, out var maxSpectralValueDouble, spectralCurves);
                minSpectralValue = minSpectralValueDouble;
                maxSpectralValue = maxSpectralValueDouble;
            }
            catch (Exception ex)
            {
                log.Error($"CreateSpectralCurves failed {colorQuality?.Oid} {spectralCurves.Count}: {targetMeasurement?.Id}: ",
                    ex);
            }
            return spectralCurves;
        }
        
        /// <summary>
        /// Adds the over-white curves for one measurement and, when present, its over-black curves,
        /// all under the same base name and association Oid. If the measurement has no over-white
        /// spectral data, an error is logged and no curves at all are added for it, over-black
        /// included.
        /// </summary>
        private void AddOverWhiteSpectralCurvesFromMeasurement(JobMeasurement measurement,
            IEvaluation condition,
            Guid associatedMeasurementOid,
            ICollection<ISpectralCurve> spectralCurves,
            SpectrumCurveType curveType)
        {
            // The evaluation for this condition is created on the measurement if it does not exist
            // yet.
            var eval = measurement.GetOrCreateEvaluation(condition);
            string name;
            // Target curves get the target display name, predicted curves get the predicted label
            // followed by the measurement name in parentheses, and physical curves get the
            // measurement name alone. The over-white or over-black prefix is added later.
            if (curveType == SpectrumCurveType.Target)
            {
                name = SpectrumCurveType.Target.DisplayName;
            }
            else if (curveType == SpectrumCurveType.Predicted)
            {
                name = SpectrumCurveType.Predicted.DisplayName + " (" + measurement.Name + ")";
            }
            else
            {
                name = measurement.Name;
            }

            var attrSpectrum = eval.AttributeContext.GetOrCreateAttribute<AttrSpectrum>().Value;
            var spectrumData = attrSpectrum?.SpectrumDto?.SpectralData;
            if (spectrumData == null)
            {
                log.Error("No spectral data.");
                return;
            }

            // The null-forgiving operator relies on the check above: non-null spectral data
            // implies a non-null attribute value. The data is converted to the attribute's
            // non-wildcard evaluation format before curves are built.
            spectrumData = spectrumHelper.ConvertSpectrumFormat(spectrumData, attrSpectrum!.GetNonWildcardEvaluationSpectrumFormat());

            spectralCurveService.AddSpectralCurvesFromSpectralData(spectralCurves,
                LiteralsResx.SpectrumNameOverWhitePrefix + name,
                associatedMeasurementOid, curveType,
                spectrumData, SpectralCurveSpecularEnum.Undefined);

            // Over-black data is optional. When it is missing, only the over-white curves are
            // added for this measurement.
            var attributeSpecularSpectrum = eval.AttributeContext.GetOrCreateAttribute<AttrSpectrumOverBlack>().Value;
            var whiteCorrectedSpectrum = attributeSpecularSpectrum?.SpectrumDto?.SpectralData;
            if (whiteCorrectedSpectrum != null)
            {
                whiteCorrectedSpectrum = spectrumHelper.ConvertSpectrumFormat(whiteCorrectedSpectrum, attributeSpecularSpectrum!.GetNonWildcardEvaluationSpectrumFormat());

                spectralCurveService.AddOverBlackSpectralCurvesFromSpectralData(spectralCurves,
                    LiteralsResx.SpectrumNameOverBlackPrefix + name,
                    associatedMeasurementOid, curveType,
                    whiteCorrectedSpectrum, SpectralCurveSpecularEnum.Undefined);
            }
        }
        
        /// <summary>
        /// Fills the chart data for several targets but only one sequence. The out collections are
        /// always created, even on the early returns. Standard coordinates come from the first
        /// target only, while chart samples come from every target that has a measurement or
        /// prediction in the given sequence.
        /// </summary>
        public void CreateColorCoordinateData(ColorQuality colorQuality,
            List<JobMeasurement>? targetMeasurements,
            JobSequence? jobSequence, IEvaluation condition,
            out ImprovedObservableCollection<IChartSample> chartSamples,
            out Dictionary<string, double[]> standardCoordinates,
            out ImprovedObservableCollection<StdIlluminant> allStdIlluminants,
            out string firstIlluminant)
        {
            InitColorCoordinateDataParameters(condition, out chartSamples, out standardCoordinates, out allStdIlluminants, out firstIlluminant);

            if (targetMeasurements == null || !targetMeasurements.Any())
            {
                // If no target we just show the empty thing
                return;
            }
            
            // Only the first target's Lab values become the standard coordinates. Further targets
            // add chart samples only.
            PopulateStandardCoordinates(targetMeasurements[0], condition, standardCoordinates);

            // A missing sequence, or a Target or load sequence, yields the standard coordinates
            // alone and no chart samples.
            if (jobSequence == null 
                || jobSequence.Classification == JobSequenceClassification.Target
                || jobSequence.Classification == JobSequenceClassification.LOAD_SEQUENCE)
            {
                return;
            }

            foreach (var targetMeasurement in targetMeasurements)
            {
                PopulateChartSamples(colorQuality, targetMeasurement, condition, chartSamples, jobSequence);
            }
        }

        /// <summary>
        /// Single-target variant: the standard coordinates come from this target, and chart samples
        /// are gathered from every production sequence instead of one chosen sequence.
        /// </summary>
        public void CreateColorCoordinateData(ColorQuality colorQuality,
            JobMeasurement? targetMeasurement,
            IEvaluation condition,
            out ImprovedObservableCollection<IChartSample> chartSamples,
            out Dictionary<string, double[]> standardCoordinates,
            out ImprovedObservableCollection<StdIlluminant> allStdIlluminants,
            out string firstIlluminant)
        {
            InitColorCoordinateDataParameters(condition, out chartSamples, out standardCoordinates, out allStdIlluminants, out firstIlluminant);

            if (targetMeasurement == null)
            {
                // If no target we just show the empty thing
                return;
            }

            PopulateStandardCoordinates(targetMeasurement, condition, standardCoordinates);

            var jobSequences = new ManualTrackingCollection<JobSequence>(colorQuality.JobSequences.Where(js => js.Classification != JobSequenceClassification.Target && js.Classification != JobSequenceClassification.LOAD_SEQUENCE).ToList());
            foreach (var sequence in jobSequences)
            {
                PopulateChartSamples(colorQuality, targetMeasurement, condition, chartSamples, sequence);
            }
        }
        
        /// <summary>
        /// Creates empty output collections and records the condition's illuminant both as the
        /// first illuminant and as the only entry of the illuminant list. The first illuminant
        /// falls back to D65 when the null-conditional chain gives null.
        /// </summary>
        private static void InitColorCoordinateDataParameters(IEvaluationCondition condition, out ImprovedObservableCollection<IChartSample> chartSamples, out Dictionary<string, double[]> standardCoordinates, out ImprovedObservableCollection<StdIlluminant> allStdIlluminants,
            out string firstIlluminant)
        {
            chartSamples = new ImprovedObservableCollection<IChartSample>();
            standardCoordinates = new Dictionary<string, double[]>();
            allStdIlluminants = new ImprovedObservableCollection<StdIlluminant>();
            
            firstIlluminant = condition?.StdIlluminant().Illuminant ?? (string)StdIlluminant.D65;
            allStdIlluminants.Add(condition.StdIlluminant());
        }

        /// <summary>
        /// Adds one entry keyed by the target evaluation's illuminant name, holding the L*, a*, b*
        /// triple. Dictionary.Add throws on a repeated key, so each call expects a dictionary that
        /// does not yet hold that illuminant, as the fresh dictionary from the init step does.
        /// </summary>
        private static void PopulateStandardCoordinates(JobMeasurement targetMeasurement, IEvaluation condition, IDictionary<string, double[]> standardCoordinates)
        {
            var evaluation = targetMeasurement.GetOrCreateEvaluation(condition);
            standardCoordinates.Add(evaluation.StdIlluminant.Illuminant, GetLabDoubles(evaluation));
        }

        /// <summary>
        /// Adds up to two samples per sequence: the physical measurement, selected by its own Oid,
        /// and the predicted one, selected by the physical measurement's Oid or by Guid.Empty when
        /// no physical measurement exists. This matches how CreateSpectralCurves links its curves.
        /// </summary>
        private void PopulateChartSamples(ColorQuality colorQuality, JobMeasurement targetMeasurement, IEvaluation condition, ImprovedObservableCollection<IChartSample> chartSamples, JobSequence sequence)
        {
            JobMeasurement? measurement = sequence.GetById(targetMeasurement.Id);
            if (measurement != null)
            {
                chartSamples.Add(CreateChartSample(colorQuality, condition,  measurement,  measurement.Oid));
            }
            else
            {
                log.DebugFormat("No Measurement in Sequence '{0}' for Target with Id '{1}'.", sequence.Sequence, targetMeasurement.Id);
            }

            JobMeasurement? predicted = sequence.GetPredictedById(targetMeasurement.Id);
            if (predicted != null)
            {
                chartSamples.Add(CreateChartSample(colorQuality, condition, predicted, measurement?.Oid ?? Guid.Empty));
            }
        }

        /// <summary>
        /// Wraps one measurement's Lab values under its evaluation illuminant into a chart sample
        /// that carries a pass index, a name and a classification.
        /// </summary>
        private static IChartSample CreateChartSample(ColorQuality colorQuality, IEvaluation condition,
            JobMeasurement measurement, Guid selectionOid)
        {
            var dictionary = new Dictionary<string, double[]>();
            var evaluation = measurement.GetOrCreateEvaluation(condition);
            dictionary.Add(evaluation.StdIlluminant.Illuminant, GetLabDoubles(evaluation));
            // Without an evaluated pass index, the sample uses the index of the last value in the
            // job's limit template. In that case the template needs at least one value, because
            // Last throws on an empty sequence.
            var index = evaluation.PassedIndex ?? colorQuality.Settings.LimitTemplate.TemplateValues.Last().Index;
            var type = MapClassification(measurement);
            // Predicted samples are labelled with the localized predicted text plus the
            // measurement name in parentheses. A null name becomes an empty string.
            var name = type == ChartSampleClassification.Predicted ? LiteralsResx.Predicted2 + $" ({measurement.Name})" : measurement.Name ?? "";

            return new ChartSample(selectionOid, name, index, dictionary, type);
        }

        /// <summary>
        /// Maps CMYK_PRINT to Physical, Target and TARGET_STANDARD to Target, and
        /// TARGET_STANDARD_METAMERIC to Predicted. Any other classification throws, so only these
        /// four may reach CreateChartSample.
        /// </summary>
        private static ChartSampleClassification MapClassification(JobMeasurement measurement)
        {
            return measurement.Classification switch
            {
                MeasurementClassification.CMYK_PRINT => ChartSampleClassification.Physical,
                MeasurementClassification.Target => ChartSampleClassification.Target,
                MeasurementClassification.TARGET_STANDARD_METAMERIC => ChartSampleClassification.Predicted,
                MeasurementClassification.TARGET_STANDARD => ChartSampleClassification.Target,
                MeasurementClassification.Standard => throw new NotImplementedException(),
                _ => throw new ArgumentOutOfRangeException(measurement.Classification.ToString())
            };
        }

        /// <summary>
        /// Returns L*, a*, b* in that order. A missing component becomes NaN rather than zero, for
        /// example L 52.1, a null, b -3 gives [52.1, NaN, -3].
        /// </summary>
        private static double[] GetLabDoubles(JobMeasurementEvaluation jobMeasurementEvaluation)
        {
            return new double[3]
            {
                jobMeasurementEvaluation.CieL ?? double.NaN,
                jobMeasurementEvaluation.CieA ?? double.NaN,
                jobMeasurementEvaluation.CieB ?? double.NaN
            };
        }

        /// <summary>
        /// Chooses the limits that apply to a target under the given preference. A target with CMYK
        /// print metadata also draws on the limits of its CMYK group. Any other target, or a null
        /// target, takes the non-CMYK path, which returns an empty list for null. The
        /// null-forgiving operator holds because metadata was found on that target.
        /// </summary>
        public List<IJobLimit> GetTargetAndJobLimits(ColorQualityLimitPreference limitPreference,
            JobCondition jobCondition,
            JobMeasurement? targetMeasurement)
        {
            Check.ArgumentNullCheck(limitPreference, nameof(limitPreference), nameof(GetTargetAndJobLimits));
            Check.ArgumentNullCheck(jobCondition, nameof(jobCondition), nameof(GetTargetAndJobLimits));

            var typedCmykTarget = targetMeasurement?.GetMetaData<JobMeasurementMetaDataCmykPrint>();

            return typedCmykTarget == null ? GetTargetAndJobLimitsForNonCmykTarget(limitPreference, jobCondition, targetMeasurement) : GetTargetAndJobLimitsForCmykTarget(limitPreference, jobCondition, targetMeasurement!);
        }

        /// <summary>
        /// Merges three sources of limits: the target's own limits, global limits for the target's
        /// CMYK group and global limits for the group All. After the first source, a later source
        /// adds only limits whose attribute type is not yet in the list. Example: target {dE00=3},
        /// group {dE00=2, dL=1}, All {dE76=4, dL=5}. PreferJobLimits gives dE00=2, dL=1, dE76=4.
        /// PreferTargetLimits gives dE00=3, dL=1, dE76=4. OnlyUseJobLimits gives dE00=2, dL=1,
        /// dE76=4.
        /// </summary>
        private List<IJobLimit> GetTargetAndJobLimitsForCmykTarget(ColorQualityLimitPreference limitPreference,
            JobCondition jobCondition,
            JobMeasurement targetMeasurement)
        {
            var targetJobLimits = jobCondition.GetTargetJobLimits(targetMeasurement.Oid);
            // The target-only preference returns a copy right away and never reads the global
            // limits.
            if (limitPreference == ColorQualityLimitPreference.OnlyUseTargetLimits)
            {
                return new List<IJobLimit>(targetJobLimits);
            }

            // The group type comes from the target's CMYK metadata and selects which
            // group-specific global limits apply.
            var targetMeasurementGroupType = GroupTypeOfCmykTarget(targetMeasurement);

            var globalJobLimitsForAll = jobCondition.GetAllAndGroupJobLimits()
                .Where(jl => jl.JobLimitGroupTypeOid == JobLimitGroupType.All.Oid).ToList();
            var globalJobLimitsForThisTypeOfTarget = jobCondition.GetAllAndGroupJobLimits()
                .Where(jl => jl.JobLimitGroupTypeOid == targetMeasurementGroupType?.Oid).ToList();

            // Job-only uses the group limits first and fills in attribute types they lack from the
            // All limits. The target's own limits are ignored.
            if (limitPreference == ColorQualityLimitPreference.OnlyUseJobLimits)
            {
                // currently the best option to compute checklist, as we only want to show what is actually checked AND to show the CIE2000 checked by the device.
                var limitsToTakeFromGlobal = new List<IJobLimit>(globalJobLimitsForThisTypeOfTarget);
                limitsToTakeFromGlobal.AddRange(globalJobLimitsForAll.Where(jl =>
                    limitsToTakeFromGlobal.All(tlk => tlk.AttributeTypeOid != jl.AttributeTypeOid)));

                return new List<IJobLimit>(limitsToTakeFromGlobal);
            }

            // Preference order group, then All, then target.
            if (limitPreference == ColorQualityLimitPreference.PreferJobLimits)
            {
                var limitsToTake = new List<IJobLimit>(globalJobLimitsForThisTypeOfTarget);
                limitsToTake.AddRange(globalJobLimitsForAll.Where(jl =>
                    limitsToTake.All(tlk => tlk.AttributeTypeOid != jl.AttributeTypeOid)));
                limitsToTake.AddRange(targetJobLimits.Where(tl =>
                    limitsToTake.All(ltk => ltk.AttributeTypeOid != tl.AttributeTypeOid)));

                return limitsToTake;
            }

            // Preference order target, then group, then All.
            if (limitPreference == ColorQualityLimitPreference.PreferTargetLimits)
            {
                var limitsToTake = new List<IJobLimit>(targetJobLimits);
                limitsToTake.AddRange(globalJobLimitsForThisTypeOfTarget.Where(gl =>
                    limitsToTake.All(ltk => ltk.AttributeTypeOid != gl.AttributeTypeOid)));
                limitsToTake.AddRange(globalJobLimitsForAll.Where(gl => limitsToTake.All(ltk => ltk.AttributeTypeOid != gl.AttributeTypeOid)));

                return limitsToTake;
            }

            // Reached only for a preference value none of the branches above handles.
            throw new ArgumentOutOfRangeException(nameof(limitPreference), limitPreference, "Unknown limit preference - cannot decide which limits to take.");
        }

        /// <summary>
        /// Same merging as the CMYK path but with only two sources: the target's own limits and the
        /// global All limits. Group-specific limits are never used. A null target returns an empty
        /// list before the preference is examined, so even an unknown preference does not throw in
        /// that case.
        /// </summary>
        private static List<IJobLimit> GetTargetAndJobLimitsForNonCmykTarget(ColorQualityLimitPreference limitPreference,
            JobCondition jobCondition,
            JobMeasurement? targetMeasurement
        )
        {
            if (targetMeasurement == null)
            {
                return new List<IJobLimit>();
            }

            var targetJobLimits = jobCondition.GetTargetJobLimits(targetMeasurement.Oid);
            if (limitPreference == ColorQualityLimitPreference.OnlyUseTargetLimits)
            {
                return new List<IJobLimit>(targetJobLimits);
            }

            // Only limits of the All group count as global for non-CMYK targets.
            var globalJobLimits = jobCondition.GetAllAndGroupJobLimits().Where(jl => jl.JobLimitGroupTypeOid == JobLimitGroupType.All.Oid).ToList();

            if (limitPreference == ColorQualityLimitPreference.OnlyUseJobLimits)
            {
                // currently the best option to compute checklist, as we only want to show what is actually checked AND to show the CIE2000 checked by the device.
                return new List<IJobLimit>(globalJobLimits);
            }

            if (limitPreference == ColorQualityLimitPreference.PreferJobLimits)
            {
                var limitsToTake = new List<IJobLimit>(globalJobLimits);
                limitsToTake.AddRange(targetJobLimits.Where(tl => limitsToTake.All(ltk => ltk.AttributeTypeOid != tl.AttributeTypeOid)));

                return limitsToTake;
            }

            if (limitPreference == ColorQualityLimitPreference.PreferTargetLimits)
            {
                var limitsToTake = new List<IJobLimit>(targetJobLimits);
                limitsToTake.AddRange(globalJobLimits.Where(gl =>
                    limitsToTake.All(ltk => ltk.AttributeTypeOid != gl.AttributeTypeOid)));

                return limitsToTake;
            }

            throw new ArgumentOutOfRangeException(nameof(limitPreference), limitPreference, "Unknown limit preference - cannot decide which limits to take.");
        }
        
        /// <summary>
        /// Builds one flat chart with the sequence-level limit curves of every target measurement
        /// under one condition. It returns a NO_DATA chart when the job has no target measurements
        /// and throws when the condition Oid is not on the job. No attribute filter applies, so
        /// every sequence-level limit becomes a curve for every target.
        /// </summary>
        public NonNumericTrendChartData CreateTrendCurvesAbstract(ColorQuality colorQuality, Guid conditionOid, bool doPrognosis)
        {
            Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(CreateTrendCurvesAbstract));

            if (colorQuality.Target == null || colorQuality.Target.Measurements.Count == 0)
            {
                return new NonNumericTrendChartData { Name = LiteralsResx.NO_DATA };
            }

            var jobCondition = colorQuality.Conditions.FirstOrDefault(i => i.Oid == conditionOid);
            if (jobCondition == null)
            {
                throw new Exception($"We could not find the condition '{conditionOid}' on job '{colorQuality.Name}' ({colorQuality.Oid})");
            }

            var trendChartData = new NonNumericTrendChartData();
            trendChartData.Name = jobCondition.Name;
            
            foreach (JobMeasurement jobMeasurement in colorQuality.Target.Measurements)
            {
                NumericTrendChartData tempData = GetNumericTrendChartDataForAllTolerancesForThisLevel(colorQuality, doPrognosis, jobCondition, jobMeasurement,
                    LimitLevelTypeEnum.SequenceEvaluation);
                foreach (var trendCurveAndLimit in tempData.Data)
                {
                    trendChartData.Curves.Add(trendCurveAndLimit.Value.Curve);
                    // Each curve overwrites the section group, so the chart keeps the section
                    // group of the last curve processed.
                    trendChartData.LimitInnerSectionGroup = trendCurveAndLimit.Value.LimitInnerSectionGroup;
                }
            }

            return trendChartData;
        }

        /// <summary>
        /// Builds a trend chart for a single attribute of one target under one condition, without
        /// prognosis. It throws when the condition Oid or the target Id is not found on the job. It
        /// returns empty data when no attribute type is given.
        /// </summary>
        public NumericTrendChartData CreateTrendCurvesNumeric(ColorQuality colorQuality, Guid conditionOid, int targetMeasurementId, AttributeType attributeType)
        {
            Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(CreateTrendCurvesNumeric));

            var jobCondition = colorQuality.Conditions.FirstOrDefault(i => i.Oid == conditionOid);
            if (jobCondition == null)
            {
                throw new Exception($"We could not find the condition '{conditionOid}' on job '{colorQuality.Name}' ({colorQuality.Oid})");
            }

            // Target is dereferenced here without a null check, unlike in
            // CreateTrendCurvesAbstract.
            var jobMeasurement = colorQuality.Target.GetById(targetMeasurementId);
            if (jobMeasurement == null)
            {
                throw new Exception($"We could not find the target '{targetMeasurementId}' on job '{colorQuality.Name}' ({colorQuality.Oid})");
            }

            if (attributeType == null)
            {
                log.Debug("No attribute type selected for trend chart.");
                return new NumericTrendChartData { Data = new Dictionary<Guid, NumericTrendChartData.CurveAndLimit>(), Name = "" };
            }

            var targetAndJobLimits = GetTargetAndJobLimits(colorQuality.Settings.TemplateData.GetLimitPreference(), jobCondition, jobMeasurement);

            // The chart is drawn even when no limit exists for this attribute. The limit is then
            // null and the curve gets no limit sections.
            var selectedLimit = new Tuple<AttributeType, IJobLimit?>(attributeType, targetAndJobLimits.FirstOrDefault(i => i.AttributeTypeOid == attributeType.AttributeOid));

            return GetNumericTrendChartDataInternal(colorQuality, false, jobCondition,
                jobMeasurement, new List<Tuple<AttributeType, IJobLimit?>>()
                {
                    selectedLimit,
                });
        }

        /// <summary>
        /// Keeps only the limits whose attribute type sits at the given level, pairs each with its
        /// attribute type and hands them to the shared curve builder.
        /// </summary>
        private NumericTrendChartData GetNumericTrendChartDataForAllTolerancesForThisLevel(ColorQuality colorQuality, bool doPrognosis, JobCondition jobCondition,
            JobMeasurement targetMeasurement, LimitLevelTypeEnum limitLevelTypeEnum)
        {
            var allLimits = GetTargetAndJobLimits(colorQuality.Settings.TemplateData.GetLimitPreference(), jobCondition, targetMeasurement)
                .Where(i => AttributeType.GetAttributeType(i.AttributeTypeOid).AttributeLevel == limitLevelTypeEnum).ToList();

            var limits = new List<Tuple<AttributeType, IJobLimit?>>();
            foreach (var limit in allLimits)
            {
                var attributeType = AttributeType.GetAttributeType(limit.AttributeTypeOid);
                if (attributeType.AttributeLevel == limitLevelTypeEnum)
                {
                    limits.Add(new Tuple<AttributeType, IJobLimit?>(attributeType, limit));
                }
            }

            return GetNumericTrendChartDataInternal(colorQuality, doPrognosis, jobCondition, targetMeasurement, limits);
        }

        /// <summary>
        /// Builds one trend curve per limit, with one point per production sequence plus one extra
        /// point when prognosis is on. Values are first gathered into matrices indexed as
        /// [limit][sequence]. Example: 2 limits, 3 sequences and prognosis on give 2×4 matrices,
        /// where column 3 starts empty and is later filled by the trend service. With no limits the
        /// result has empty data and an empty name. With no target or no sequences it carries the
        /// condition name but no data.
        /// </summary>
        private NumericTrendChartData GetNumericTrendChartDataInternal(ColorQuality colorQuality, bool doPrognosis,
            JobCondition jobCondition,
            JobMeasurement targetMeasurement, List<Tuple<AttributeType, IJobLimit?>> limits)
        {
            int numberLimits = limits.Count;
            if (numberLimits == 0)
            {
                return new NumericTrendChartData { Data = new Dictionary<Guid, NumericTrendChartData.CurveAndLimit>(), Name = "" };
            }

            Check.ArgumentNullCheck(targetMeasurement, nameof(targetMeasurement), nameof(GetNumericTrendChartDataInternal));
            
            var numericTrendChartData = new NumericTrendChartData();
            numericTrendChartData.Name = jobCondition.Name;

            var jobSequences = new ManualTrackingCollection<JobSequence>(colorQuality.JobSequences.Where(js => js.Classification != JobSequenceClassification.Target && js.Classification != JobSequenceClassification.LOAD_SEQUENCE).ToList());
            int numberSequences = jobSequences.Count;
            if (doPrognosis)
            {
                // The extra column holds the prognosis point and does not match any sequence.
                numberSequences++;
            }
            
            if (colorQuality.Target == null || colorQuality.Target.Measurements.Count == 0)
            {
                log.Debug("No target => don't show trend.");
                return numericTrendChartData;
            }

            if (jobSequences.Count == 0)
            {
                log.Debug("No job sequences => don't show trend.");
                return numericTrendChartData;
            }

            // The x, y, evaluation-index, name and Oid matrices are built with the same
            // dimensions, so one [limit][sequence] index addresses the same point in all of them.
            double[][] xData = linAl.NewEmptyMatrix(numberLimits, numberSequences);
            double[][] yData = linAl.NewEmptyMatrix(numberLimits, numberSequences);
            int[][] evaluationIndices = linAl.NewEmptyMatrix<int>(numberLimits, numberSequences);
            string[][] names = linAl.NewEmptyMatrix<string>(numberLimits, numberSequences);
            Guid[][] oids = linAl.NewEmptyMatrix<Guid>(numberLimits, numberSequences);

            LimitModel[] limitModels = new LimitModel[limits.Count];
            for (int limitIndex = 0; limitIndex < limits.Count; limitIndex++)
            {
                var attributeType = limits[limitIndex].Item1;
                limitModels[limitIndex] = new LimitModel
                {
                    Name = attributeType.DisplayName,
                    Oid = attributeType.AttributeOid
                };

                var type = attributeType.AttributeImplementationType;
                for (int sequenceIndex = 0; sequenceIndex < numberSequences; sequenceIndex++)
                {
                    // x is the column index, so the prognosis point lands at x equal to the number
                    // of sequences.
                    xData[limitIndex][sequenceIndex] = sequenceIndex;
                    // Note that - depending on whether prognosis is done or not        jobSequence<1/2 may be null but sequences number may be 2!                    
                    if (sequenceIndex < jobSequences.Count)
                    {
                        var jobSequence = jobSequences[sequenceIndex];
                        // The Oid identifies the physical measurement of this sequence for
                        // selection. It is Guid.Empty when the sequence has no measurement for the
                        // target.
                        oids[limitIndex][sequenceIndex] = jobSequence.GetById(targetMeasurement.Id)?.Oid ?? Guid.Empty;
                        // The attribute context is chosen by the attribute's level. It may be
                        // null, for example when a measurement-level attribute has no measurement
                        // in this sequence.
                        var context = TryGetCorrectAttributeContext(attributeType, colorQuality, jobCondition, () => jobSequence, () => targetMeasurement);
                        // In this branch FillEmpty is not called, so the cell keeps the value
                        // NewEmptyMatrix gave it.
                        if (context == null)
                        {
                            log.DebugFormat("No AttributeContext for SequenceIndex '{0}' and MeasurementId '{1}' on Job '{2}' ({3})", sequenceIndex, targetMeasurement.Id,
                                colorQuality.Name, colorQuality.Oid);
                        }
                        else
                        {
                            var version = context.GetOrCreateAttribute(type);
                            // Only compound-double results give a value. Their index becomes the
                            // point status, and a missing index is stored as int.MaxValue, the
                            // same marker FillEmpty uses.
                            if (version is AttributeCore<AttrResultCompoundDouble> latest)
                            {
                                names[limitIndex][sequenceIndex] = attributeType.DisplayName;
                                yData[limitIndex][sequenceIndex] = latest.Value.Value;
                                evaluationIndices[limitIndex][sequenceIndex] = latest.Value.Index ?? int.MaxValue;
                            }
                            else
                            {
                                // Hopefully this is only the case if there is no measurement on JobSequenece for TargetMeasurement ... And if we internal computed predicted so that the version is there...
                                log.DebugFormat("FillInJobData no limitAttribute: '{0}'", attributeType.AttributeOid);
                                FillEmpty(names, limitIndex, sequenceIndex, yData, evaluationIndices);
                            }
                        }
                    }
                    else
                    {
                        log.DebugFormat("FillInJobData last: {0}", sequenceIndex);
                        // The prognosis column is marked empty at first, then replaced later when
                        // prognosis runs.
                        FillEmpty(names, limitIndex, sequenceIndex, yData, evaluationIndices);
                    }
                }
            }

            // Without limit template values no curves are added, even though the matrices were
            // filled. The null-forgiving operator holds because the || short-circuits when
            // LimitTemplate is null.
            var templates = colorQuality.Settings.LimitTemplate?.TemplateValues;
            if (colorQuality.Settings.LimitTemplate == null || templates!.Count == 0)
            {
                log.Debug("No jobLimitValueTemplates defined.");
                return numericTrendChartData;
            }

            // Shall we show predicted instead for the last limit value; we need to account for that
            if (doPrognosis)
            {
                // The trend service returns the y matrix used from here on, with the prognosis
                // values in its last column.
                yData = trendService.FillPrognosisIntoLastYData(yData);
            }

            // numberExisting stays 0, so each curve number equals its limit index and the total
            // equals the number of limits. The same y matrix is passed as both mapped and raw
            // values.
            var numberExisting = 0;
            for (var limitIndex = 0; limitIndex < yData.Length; limitIndex++)
            {
                LimitModel selectedLimit = limitModels[limitIndex];
                var prognosisCurve = CreateCurve(selectedLimit, xData, names, oids, limitIndex, limitIndex + numberExisting,
                    yData.Length + numberExisting, yData, yData, evaluationIndices);
                LimitInnerSectionGroup? limitInnerSectionGroup = null;
                var limit = limits[limitIndex].Item2;
                if (limit != null)
                {
                    // Limit sections are attached only when a limit object exists for the
                    // attribute.
                    limitInnerSectionGroup = new LimitInnerSectionGroup(trendService.GetSections(limit));
                }

                // Data is keyed by attribute Oid, so each attribute type may appear only once in
                // limits. Dictionary.Add throws on a repeat.
                numericTrendChartData.Data.Add(selectedLimit.Oid, new NumericTrendChartData.CurveAndLimit(prognosisCurve, limitInnerSectionGroup));
            }

            return numericTrendChartData;
        }

        /// <summary>
        /// Finds where an attribute's value lives for its level: the sequence measurement's
        /// evaluation, the sequence evaluation, the sequence itself, the job's evaluation under the
        /// condition, or the job itself. The getters run only in the branches that need them.
        /// Condition-based levels assume a non-null condition. Category and entity levels, and
        /// unknown levels, throw.
        /// </summary>
        private static AttributeContext? TryGetCorrectAttributeContext(AttributeType attributeType, ColorQuality colorQuality, JobCondition? jobCondition,
            Func<JobSequence> jobSequenceGet, Func<JobMeasurement> jobMeasurementGet)
        {
            return attributeType.AttributeLevel switch
            {
                LimitLevelTypeEnum.JobMeasurementEvaluation =>
                  jobSequenceGet()?.GetById(jobMeasurementGet().Id)?.GetOrCreateEvaluation(jobCondition!)?.AttributeContext,
                LimitLevelTypeEnum.SequenceEvaluation =>
                  jobSequenceGet()?.GetOrCreateEvaluation(jobCondition!, true)?.AttributeContext,
                LimitLevelTypeEnum.TARGET_LIMIT_CQ =>
                  jobSequenceGet()?.AttributeContext,
                LimitLevelTypeEnum.CONDITION_LIMIT_CQ => colorQuality.GetOrCreateEvaluation(jobCondition!)
                    ?.AttributeContext,
                LimitLevelTypeEnum.CATEGORY_LIMIT_CQ => throw new NotImplementedException(
                    $"Not implemented level: {attributeType.AttributeLevel}."),
                LimitLevelTypeEnum.JobEvaluation => colorQuality.AttributeContext,
                LimitLevelTypeEnum.ENTITY_LIMIT => throw new NotImplementedException(
                    $"Not implemented level: {attributeType.AttributeLevel}."),
                _ => throw new ArgumentOutOfRangeException($"Unknown level: {attributeType.AttributeLevel}."),
            };
            
        }

        /// <summary>
        /// Turns one row of the matrices into a curve whose points are [x, mapped y, y] with the
        /// evaluation index as status. The curve name comes from the first column of the names row,
        /// so an empty first cell gives an empty name. The Oids row array is assigned to the curve
        /// itself, not copied. The color is picked from the curve number and total count.
        /// </summary>
        private TrendCurve CreateCurve(LimitModel limit, double[][] xData, string[][] names, Guid[][] oids, int limitIndex, int numCurve, int totalNumCurves,
            double[][] mappedYData, double[][] yData, int[][] evaluationIndices)
        {
            var trendCurve = new TrendCurve
            {
                Data = new double[xData[limitIndex].Length][],
                Status = new int[xData[limitIndex].Length],
                Name = names[limitIndex][0],
                Oids = oids[limitIndex],
                Number = numCurve,
                Color = distinctiveColorService.DistinctiveColor(numCurve, totalNumCurves, 240),
                SelectedSample = -1,
                CorrespondingLimitModel = limit
            };

            for (int i = 0; i < trendCurve.Data.Length; ++i)
            {
                trendCurve.Data[i] = new double[] { xData[limitIndex][i], mappedYData[limitIndex][i], yData[limitIndex][i] };
                trendCurve.Status[i] = evaluationIndices[limitIndex][i];
            }

            return trendCurve;
        }

        /// <summary>
        /// Marks a cell as missing with an empty name, NaN value and int.MaxValue index, so gaps
        /// appear as NaN points instead of zeros.
        /// </summary>
        private static void FillEmpty(string[][] names, int limitIndex, int sequenceIndex, double[][] yData, int[][] evaluationIndices)
        {
            names[limitIndex][sequenceIndex] = "";
            yData[limitIndex][sequenceIndex] = double.NaN;
            evaluationIndices[limitIndex][sequenceIndex] = int.MaxValue;
        }

        /// <summary>
        /// Pairs each sequence measurement of this target with the target's evaluations, without
        /// adding tone value measurements.
        /// </summary>
        public List<IEntityWithAttributeContext> CreateEntitiesWithAttributeContextForGivenTarget(IReadOnlyList<JobCondition> colorConditions,
            ColorQuality colorQuality, JobMeasurement targetMeasurement)
        {
            return CreateEntitiesWithAttributeContextForGivenTargetAndEventuallyToneValues(false, colorConditions, colorQuality, targetMeasurement);
        }
        
        /// <summary>
        /// Same pairing as the previous method, but for CMYK spot colors it also adds the tone
        /// value measurements that point to this target.
        /// </summary>
        public List<IEntityWithAttributeContext> CreateEntitiesWithAttributeContextForGivenTargetAndToneValues(IReadOnlyList<JobCondition> colorConditions,
            ColorQuality colorQuality, JobMeasurement targetMeasurement)
        {
            return CreateEntitiesWithAttributeContextForGivenTargetAndEventuallyToneValues(true, colorConditions, colorQuality, targetMeasurement);
        }
        
        /// <summary>
        /// Simple helper, building the return value of type IList&lt;IEntityWithAttributeContext&gt;
        ///      for target evaluation calculations
        /// </summary>
        /// <param name="addToneValuesEvaluations">Should we add tone values? This is a mapping between number of jobConditions that you wanna do evaluations for (normally 2) and measurements to tone values (multiple solidtone + fulltone match pairs)</param>
        /// <param name="colorConditions">The amount of color conditions to be calculated for. Normally only two: initial measurement and metameric</param>
        private List<IEntityWithAttributeContext> CreateEntitiesWithAttributeContextForGivenTargetAndEventuallyToneValues(bool addToneValuesEvaluations,
            IReadOnlyList<JobCondition> colorConditions,
            ColorQuality colorQuality, JobMeasurement targetMeasurement)
        {
            // All three inputs must be non-null. Each returned entry links a sequence-side
            // evaluation's attribute context to the target's base evaluation context for the same
            // condition.
            ArgumentNullException.ThrowIfNull(colorQuality, nameof(colorQuality));
            ArgumentNullException.ThrowIfNull(colorConditions, nameof(colorConditions));
            ArgumentNullException.ThrowIfNull(targetMeasurement, nameof(targetMeasurement));

            var baseEvaluations = new List<JobMeasurementEvaluation>(colorConditions.Count);
            // Conditions are ordered by Sequence, and baseEvaluations is filled in that order.
            // Index i in baseEvaluations therefore always belongs to the condition at index i,
            // which the pairings below depend on. Example: conditions with Sequence 2 and 1 are
            // processed as [1, 2].
            var jobConditionsToDoRealEvaluationsForOnly = colorConditions.OrderBy(i => i.Sequence).ToArray();
            foreach (var condition in jobConditionsToDoRealEvaluationsForOnly)
            {
                baseEvaluations.Add(targetMeasurement.GetOrCreateEvaluation(condition));
            }
            
            var nonBaseEvaluations = new List<IEntityWithAttributeContext>();
            var jobSequences = new ManualTrackingCollection<JobSequence>(colorQuality.JobSequences.Where(js => js.Classification != JobSequenceClassification.Target && js.Classification != JobSequenceClassification.LOAD_SEQUENCE).ToList());
            foreach (var jobSequence in jobSequences)
            {
                var measurementId = targetMeasurement.Id;
                var measurement = jobSequence.GetById(measurementId);
                // Sequences without a measurement for this target add nothing.
                if (measurement == null)
                {
                    log.DebugFormat("No JobSequence-Measurement found for Id '{0}'. This may happen if you change the JobTarget during the lifetime of a job or no measurement of the sequence was assigned to this target.",
                        measurementId);
                    continue;
                }

                // NOTE that here we can actually do all jobConditions because for metameric target we only need one evaluation anyway... 
                for (int i = 0; i < jobConditionsToDoRealEvaluationsForOnly.Length; i++)
                {
                    var eval = measurement.GetOrCreateEvaluation(jobConditionsToDoRealEvaluationsForOnly[i]);
                    // Each entry carries the sequence measurement's evaluation Oid and context
                    // plus the target's base context for the same condition.
                    nonBaseEvaluations.Add(new EntityWithAttributeContext(eval.Oid, eval.AttributeContext, baseEvaluations[i].AttributeContext));
                }

                // Tone values are added only when requested and only for CMYK jobs, and then only
                // when the sequence measurement is a spot color.
                if (addToneValuesEvaluations && colorQuality.JobType.IsCmyk())
                {
                    var printMetaData = measurement.GetMetaDataAs<JobMeasurementMetaDataPrint>();
                    // Tone values (these are only slightly more complicated: it's not one-to-one, but one-to-many
                    // NOTE: Cmyk only and only if spot color
                    if (printMetaData != null && printMetaData.IsSpotColor())
                    {
                        // One-to-many pairing: every other measurement in the sequence whose
                        // FulltoneId equals the target Id gets evaluations paired with the
                        // target's base evaluations. Example: target Id 7 with measurements 8 and
                        // 9 pointing to it, under two conditions, gives 2 + 2×2 = 6 entries for
                        // that sequence. The null-forgiving access requires every measurement in
                        // the sequence to carry print metadata.
                        foreach (var jobMeasurement in jobSequence.Measurements)
                        {
                            if (jobMeasurement.GetMetaDataAs<JobMeasurementMetaDataPrint>()!.FulltoneId == measurementId &&
                                jobMeasurement.Id != measurementId) // NOTE: We ALREADY did the evaluation itself because then we do a lookup on an empty list that throws on the indexer
                            {
                                for (int i = 0; i < jobConditionsToDoRealEvaluationsForOnly.Length; i++)
                                {
                                    var eval = jobMeasurement.GetOrCreateEvaluation(jobConditionsToDoRealEvaluationsForOnly[i]);
                                    nonBaseEvaluations.Add(new EntityWithAttributeContext(eval.Oid, eval.AttributeContext, baseEvaluations[i].AttributeContext));
                                }
                            }
                        }
                    }
                }
            }

            // Only the sequence-side entries are returned. The target evaluations appear only as
            // the base context inside them.
            return nonBaseEvaluations;
        }

        /// <summary>
        /// Mirror of the target-based builder for one sequence: for each target measurement that
        /// has a counterpart in the sequence, one entry per condition in Sequence order pairs the
        /// sequence evaluation with the target's base evaluation. Target measurements without a
        /// counterpart are logged and skipped.
        /// </summary>
        public List<IEntityWithAttributeContext> CreateEntitiesWithAttributeContextForGivenSequence(IReadOnlyList<JobCondition> colorConditions,
            JobSequence jobSequence, JobTarget jobTarget)
        {
            ArgumentNullException.ThrowIfNull(colorConditions, nameof(colorConditions));
            ArgumentNullException.ThrowIfNull(jobSequence, nameof(jobSequence));
            ArgumentNullException.ThrowIfNull(jobTarget, nameof(jobTarget));

            var nonBaseEvaluations = new List<IEntityWithAttributeContext>();
            foreach (var jobMeasurement in jobTarget.Measurements)
            {
                var sequenceMeasurement = jobSequence.GetById(jobMeasurement.Id);
                if (sequenceMeasurement == null)
                {
                    log.DebugFormat("Missing sequence '{0}' on JobSequence '({1})' for JobTarget '({2})'.", jobMeasurement.Id, jobSequence.Oid, jobTarget.Oid);
                    continue;
                }

                foreach (var jobCondition in colorConditions.OrderBy(i => i.Sequence))
                {
                    var baseEval = jobMeasurement.GetOrCreateEvaluation(jobCondition);
                    var targetEval = sequenceMeasurement.GetOrCreateEvaluation(jobCondition);
                    nonBaseEvaluations.Add(new EntityWithAttributeContext(targetEval.Oid, targetEval.AttributeContext, baseEval.AttributeContext));
                }
            }

            return nonBaseEvaluations;
        }

        /// <summary>
        /// Counts how many production sequence evaluations ended at each pass index, summed over
        /// all given conditions. Example: 2 conditions × 3 sequences with indices 0, 0, 1, 0, 2 and
        /// one unevaluated give {0: 3, 1: 1, 2: 1}. Unevaluated sequences are logged and not
        /// counted, so the counts total at most conditions × sequences.
        /// </summary>
        public Dictionary<int, int> GetLimitSummaryInformation(IReadOnlyCollection<IEvaluation> colorConditions, ColorQuality colorQuality)
        {
            var keyValuePairs = new Dictionary<int, int>();
            var jobSequences = new ManualTrackingCollection<JobSequence>(colorQuality.JobSequences.Where(js => js.Classification != JobSequenceClassification.Target && js.Classification != JobSequenceClassification.LOAD_SEQUENCE).ToList());
            foreach (var condition in colorConditions)
            {
                foreach (var jobSequence in jobSequences)
                {
                    // The sequence evaluation is created when missing, using the same true flag as
                    // the sequence-level trend lookup.
                    var evaluation = jobSequence.GetOrCreateEvaluation(condition, true);
                    if (!evaluation.PassedIndex.HasValue)
                    {
                        log.DebugFormat("Could not evaluate passed index on job sequence evaluation ({0}).", evaluation.Oid);
                        continue;
                    }

                    var value = evaluation.PassedIndex.Value;
                    if (!keyValuePairs.ContainsKey(value))
                    {
                        keyValuePairs.Add(value, 1);
                    }
                    else
                    {
                        keyValuePairs[value] += 1;
                    }
                }
            }

            return keyValuePairs;
        }
        
        /// <summary>
        /// Merges the property types that apply to the job, its targets and its samples into one
        /// container keyed by PropertyTypeId. A type listed under several entity types appears only
        /// once, with the label of its first occurrence.
        /// </summary>
        public SmallCustomPropertyTypeContainer CreateCustomPropertyContainerForColorQuality(IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> propertyTypes)
        {
            Check.ArgumentNullCheck(propertyTypes, nameof(propertyTypes), nameof(CreateCustomPropertyContainerForColorQuality));

            // Different entity types for different parts, but we want to combine them into one set depending on the type of job'custom'
            var dictionary = new Dictionary<string, string>();

            foreach (var kv in GetMatchingPropertyTypesForColorQuality(propertyTypes))
            {
                foreach (var matchingPropType in kv.Value)
                {
                    // Skips duplicates that come from the same type appearing in several entity
                    // buckets.
                    if (!dictionary.ContainsKey(matchingPropType.PropertyTypeId))
                    {
                        dictionary.Add(matchingPropType.PropertyTypeId, matchingPropType.DisplayLabel());
                    }
                }
            }

            return new SmallCustomPropertyTypeContainer(dictionary.Select(i => new SmallCustomPropertyType(i.Key, i.Value)));
        }

        /// <summary>
        /// Applies the generic filter with the three color quality entity types: job, target and
        /// sample.
        /// </summary>
        public Dictionary<CustomPropertyEntityTypeEnum, List<CustomPropertyTypeReadOnlyModel>> GetMatchingPropertyTypesForColorQuality(
            IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> propertyTypes)
        {
            return GetMatchingPropertyTypes(propertyTypes, new CustomPropertiesType[]
            {
                CustomPropertiesType.ColorQualityJob, CustomPropertiesType.ColorQualityTarget, CustomPropertiesType.ColorQualitySample
            });
        }

        /// <summary>
        /// Groups property types by entity type. Each filter type is mapped to its entity type and
        /// gets a bucket, which stays empty when nothing matches. Two filter types mapping to the
        /// same entity type make Dictionary.Add throw. A property type attached to several matching
        /// entities lands in each of their buckets.
        /// </summary>
        public Dictionary<CustomPropertyEntityTypeEnum, List<CustomPropertyTypeReadOnlyModel>> GetMatchingPropertyTypes(
            IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> propertyTypes,
            CustomPropertiesType[] customPropertiesTypesForFiltering)
        {
            var entityTypeDictionary = new Dictionary<CustomPropertyEntityTypeEnum, List<CustomPropertyTypeReadOnlyModel>>();
            foreach (var t in customPropertiesTypesForFiltering)
            {
                var entityType = CustomPropertiesType.Map(t);
                entityTypeDictionary.Add(entityType, new List<CustomPropertyTypeReadOnlyModel>());
            }

            foreach (var propType in propertyTypes)
            {
                foreach (var entity in propType.Entities)
                {
                    foreach (var key in entityTypeDictionary.Keys)
                    {
                        if (entity == key)
                        {
                            entityTypeDictionary[key].Add(propType);
                        }
                    }
                }
            }

            return entityTypeDictionary;
        }

        /// <summary>
        /// Finds a measurement by Oid, returning null for Guid.Empty or when nothing matches.
        /// Target measurements are searched first, then the measurements of every sequence,
        /// including Target and load sequences, since no classification filter applies here. The
        /// first match wins.
        /// </summary>
        public INameable GetElement(ColorQuality colorQuality, Guid oid)
        {
            Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(GetElement));

            if (oid == Guid.Empty)
            {
                return null;
            }

            if (colorQuality.Target?.Measurements != null)
            {
                foreach (var measurement in colorQuality.Target.Measurements)
                {
                    if (measurement.Oid == oid)
                    {
                        return measurement;
                    }
                }
            }

            if (colorQuality.JobSequences != null)
            {
                foreach (var jobSequence in colorQuality.JobSequences)
                {
                    if (jobSequence.Measurements != null)
                    {
                        foreach (var measurement in jobSequence.Measurements)
                        {
                            if (measurement.Oid == oid)
                            {
                                return measurement;
                            }
                        }
                    }
                }
            }

            // Reached only after both searches fail, so this path returns null.
            log.DebugFormat("Could not find item '{0}' on job '{1}'.", oid, colorQuality.Name);
            return null;
        }

        /// <summary>
        /// Returns the target measurements whose CMYK print metadata fits the given group. Targets
        /// without such metadata are skipped, and a job without target measurements gives an empty
        /// list.
        /// </summary>
        public IList<JobMeasurement> GetCmykTargetsFittingGroup(ColorQuality colorQuality, JobLimitGroupType jobLimitGroupType)
        {
            Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(GetCmykTargetsFittingGroup));
            Check.ArgumentNullCheck(jobLimitGroupType, nameof(jobLimitGroupType), nameof(GetCmykTargetsFittingGroup));

            var cmykTargets = new List<JobMeasurement>();

            if (colorQuality.Target?.Measurements == null)
            {
                return cmykTargets;
            }

            foreach (var jobMeasurement in colorQuality.Target.Measurements)
            {
                var cmykTarget = jobMeasurement.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>();
                if (cmykTarget != null && cmykTarget.FitsGroup(jobLimitGroupType))
                {
                    cmykTargets.Add(jobMeasurement);
                }
            }

            return cmykTargets;
        }

        /// <summary>
        /// Null for targets without CMYK print metadata, which also returns null to callers that
        /// match group limits by this group's Oid.
        /// </summary>
        public JobLimitGroupType? GroupTypeOfCmykTarget(JobMeasurement targetMeasurement)
        {
            Check.ArgumentNullCheck(targetMeasurement, nameof(targetMeasurement), nameof(GroupTypeOfCmykTarget));

            return targetMeasurement.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>()?.JobLimitGroup();
        }

        /// <summary>
        /// Lists the target measurements that have a target-specific limit for the given attribute
        /// type under the condition. Unlike the other lookups in this class, the condition is
        /// matched by ConditionOid rather than Oid. A missing target list or an unknown condition
        /// gives an empty list.
        /// </summary>
        public IList<JobMeasurement> GetTargetsWithTargetLimitDefined(ColorQuality colorQuality, Guid conditionOid, Guid limitAttributeTypeOid)
        {
            Check.ArgumentNullCheck(colorQuality, nameof(colorQuality), nameof(GetTargetsWithTargetLimitDefined));
            Check.ArgumentNullCheck(conditionOid, nameof(conditionOid), nameof(GetTargetsWithTargetLimitDefined));
            Check.ArgumentNullCheck(limitAttributeTypeOid, nameof(limitAttributeTypeOid), nameof(GetTargetsWithTargetLimitDefined));

            var targets = new List<JobMeasurement>();
            if (colorQuality.Target?.Measurements == null)
            {
                return targets;
            }

            var jobCondition = colorQuality.Conditions.FirstOrDefault(c => c.ConditionOid == conditionOid);
            if (jobCondition == null)
            {
                return targets;
            }

            foreach (var jobMeasurement in colorQuality.Target.Measurements)
            {
                // True when any of this target's limits under the condition has the requested
                // attribute type.
                if (jobCondition.GetTargetJobLimits(jobMeasurement.Oid).Where(t => t.AttributeTypeOid == limitAttributeTypeOid).Any(t => t.AttributeTypeOid == limitAttributeTypeOid))
                {
                    targets.Add(jobMeasurement);
                }
            }

            return targets;
        }

        /// <summary>
        /// Collects the limit identifiers of every limit that applies, under the job's preference,
        /// to any target under any condition. The HashSet drops repeats according to
        /// LimitIdentifier's equality. A job without target measurements gives an empty set.
        /// </summary>
        public IEnumerable<LimitIdentifier> GetAllAttributeLimitTypesInUse(ColorQuality colorQuality)
        {
            var allAttributes = new HashSet<LimitIdentifier>();
            if (colorQuality.Target?.Measurements == null)
            {
                return allAttributes;
            }

            foreach (var jobCondition in colorQuality.Conditions)
            {
                foreach (var measurement in colorQuality.Target.Measurements)
                {
                    var limits = GetTargetAndJobLimits(colorQuality.Settings.TemplateData.GetLimitPreference(), jobCondition, measurement);
                    foreach (var limit in limits)
                    {
                        LimitIdentifier? limitIdentifier = LimitIdentifier.FromAttributeType(limit.AttributeTypeOid);
                        if (limitIdentifier == null)
                        {
                            // Limits whose attribute type has no identifier are logged and left
                            // out of the result.
                            log.ErrorFormat("Could not find limit for attribute '{0}'.", limit.AttributeTypeOid);
                        }
                        else
                        {
                            allAttributes.Add(limitIdentifier);
                        }
                    }
                }
            }

            return allAttributes;
        }
    }
}
