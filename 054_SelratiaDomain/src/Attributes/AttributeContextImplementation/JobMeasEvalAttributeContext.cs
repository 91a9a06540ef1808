/*
 * Binds the attribute machinery to one job measurement evaluation and exposes its data, spectra,
 * limits, names and related contexts (target, average, substrate, fulltone, sequence, job) to
 * attributes. Initialize must run after construction: it stores the evaluation, forwards entity
 * property changes as changes of this context's own properties, creates the scoring attribute and
 * the limit-driven attributes, and subscribes to limit collection changes. Dispose detaches those
 * subscriptions and disposes the average context if it was built. Attribute creation is filtered
 * so that statistics attributes only exist on a target measurement. Most getters that reach
 * sibling contexts resolve the job condition matching this evaluation and throw
 * InvalidOperationException when none fits.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes.AttributeImplementation.CustomProperties;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Notification;
using Selratia.Domain.Tracking;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.SampleAggregate;
// ReSharper disable CheckNamespace

namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public class JobMeasEvalAttributeContext
        : ColorQualityCollectionAttributeContext,
            IJobMeasEvalContext
    {
        private readonly IObjectFactory factory;
        private readonly IColibriLogger logger;
        private readonly IColorQualityService colorQualityService;
        /// <summary>
        /// Built on the first read of AverageContext and initialized with this instance as its
        /// source, so it exists at most once per context; Dispose only disposes it when
        /// IsValueCreated is true.
        /// </summary>
        private readonly Lazy<AverageSampleJobMeasEvalContext> averageContextLazy;

        /// <summary>
        /// Owns the handlers added in RegisterForPropertyChanges; disposing it in Dispose detaches
        /// them from the entities.
        /// </summary>
        private readonly PropertyChangedHandlerManager eventManager = new PropertyChangedHandlerManager();

        public JobMeasEvalAttributeContext(IObjectFactory factory, IColibriLogger logger, IColorQualityService colorQualityService)
            : base(factory)
        {
            this.factory = factory;
            this.logger = logger;
            this.colorQualityService = colorQualityService;
            // The lambda captures this, so the average context is initialized against a fully
            // constructed context when it is first requested, not during construction.
            averageContextLazy = new Lazy<AverageSampleJobMeasEvalContext>(() =>
            {
                AverageSampleJobMeasEvalContext context = new AverageSampleJobMeasEvalContext(factory);

                context.Initialize(this);

                return context;
            });

            // The context starts out dirty before any evaluation is attached.
            SetDirty();
        }

        /// <summary>
        /// Null until Initialize runs; members read it with null-conditional access, so most return
        /// null before that, while the condition-based getters throw instead.
        /// </summary>
        private JobMeasurementEvaluation JobMeasurementEvaluation { get; set; }

        /// <summary>
        /// Call once after construction. The evaluation is stored first because every later step
        /// reads it, and the limit attributes are created before subscribing to limit changes, so
        /// existing limits come from the service query and later ones from the collection events.
        /// </summary>
        public virtual void Initialize(JobMeasurementEvaluation jobMeasurementEvaluation)
        {
            JobMeasurementEvaluation = jobMeasurementEvaluation;
            // A missing ColorQuality is only logged: Initialize continues, no Substrate handler is
            // registered, Settings is null so the scoring attribute is skipped, and
            // TryCreateLimitAttributesFromCondition returns early.
            if (JobMeasurementEvaluation.ColorQuality == null)
            {
                logger.Error("No Job defined! Cannot add event listeners!");
            }

            RegisterForPropertyChanges();

            if (Settings?.JobAttributeSettings != null)
            {
                CreateAttributeIfExists(Settings.JobAttributeSettings.JobMeasurementEvaluationScoringAttributeTypeOid);
            }

            TryCreateLimitAttributesFromCondition();
            RegisterForLimitChanges();
        }

        /// <summary>
        /// Each handler re-raises the change under this context's own property name, so listeners
        /// bound to TargetContext, SubstrateContext, Measurement or Settings refresh when the
        /// underlying entity changes; a source that is null at this moment is never registered
        /// later.
        /// </summary>
        private void RegisterForPropertyChanges()
        {
            if (JobMeasurementEvaluation?.Condition != null)
            {
                // The property is named by string literal here, unlike the nameof calls below, so
                // a rename of the condition's Target property would silently stop this
                // notification.
                eventManager.AddPropertyChangedHandler(JobMeasurementEvaluation.Condition, "Target", () => OnPropertyChanged(nameof(TargetContext)));
            }

            if (JobMeasurementEvaluation?.ColorQuality != null)
            {
                eventManager.AddPropertyChangedHandler(JobMeasurementEvaluation.ColorQuality, nameof(JobMeasurementEvaluation.ColorQuality.Substrate), () => OnPropertyChanged(nameof(SubstrateContext)));
            }

            if (JobMeasurementEvaluation?.JobMeasurement != null)
            {
                eventManager.AddPropertyChangedHandler(JobMeasurementEvaluation.JobMeasurement, nameof(JobMeasurementEvaluation.JobMeasurement.Name), () => OnPropertyChanged(nameof(Measurement)));
            }

            if (Settings != null)
            {
                eventManager.AddPropertyChangedHandler(Settings, nameof(Settings.JobAttributeSettings), () => OnPropertyChanged(nameof(Settings)));
            }
        }

        /// <summary>
        /// Statistics attributes are refused when the measurement is not the target, e.g. a sample
        /// measurement requesting a type implementing IJobMeasEvalStatisticsAttr throws; other
        /// types go to the base, whose creation path still runs the type check in CreateAttribute.
        /// </summary>
        public override T GetOrCreateAttribute<T>()
        {
            if (!IsOnTarget && typeof(IJobMeasEvalStatisticsAttr).IsAssignableFrom(typeof(T)))
            {
                throw new InvalidOperationException($"{typeof(T)} is not allowed on not-target! It is a statistical attribute.");
            }

            return base.GetOrCreateAttribute<T>();
        }

        /// <summary>
        /// Same guard for the runtime-type overload, which AddOrCreateAttributeWithCheck uses.
        /// </summary>
        public override IAttributeCore GetOrCreateAttribute(Type targetType)
        {
            if (!IsOnTarget && typeof(IJobMeasEvalStatisticsAttr).IsAssignableFrom(targetType))
            {
                throw new InvalidOperationException($"{targetType} is not allowed on not-target! It is a statistical attribute.");
            }

            return base.GetOrCreateAttribute(targetType);
        }

        /// <summary>
        /// Falls back to treating the name as a custom property type id: first the measurement's
        /// own custom properties, then those of the color quality reached through its job sequence,
        /// and finally an empty-valued attribute, so this override never returns null.
        /// </summary>
        public override IAttributeCore GetAttributeByName(string name)
        {
            IAttributeCore attributeCore = base.GetAttributeByName(name);
            if (attributeCore != null)
            {
                // default implementation got attribute
                return attributeCore;
            }

            // it was not"our" attribute - maybe we got a custom Property type?
            string propertyTypeId = name;
            ColorQualityJobMeasurementDomainCustomProperty jobMeasuermentCustomProperty = JobMeasurementEvaluation?.JobMeasurement?.DomainCustomProperties?.FirstOrDefault(p => p.PropertyTypeId == propertyTypeId);
            if (jobMeasuermentCustomProperty != null)
            {
                // The value is the property's display value taken at lookup time; the attribute is
                // added to the context before being returned.
                AttrCustomProperty attrCustomProperty = new AttrCustomProperty(propertyTypeId, jobMeasuermentCustomProperty.DisplayValue());
                TryAddAttribute(attrCustomProperty);

                return attrCustomProperty;
            }

            ColorQualityDomainCustomProperty jobCustomProperty = JobMeasurementEvaluation?.JobMeasurement?.JobSequence?.ColorQuality?.DomainCustomProperties?.FirstOrDefault(p => p.PropertyTypeId == propertyTypeId);
            if (jobCustomProperty != null)
            {
                AttrCustomProperty attrCustomProperty = new AttrCustomProperty(propertyTypeId, jobCustomProperty.DisplayValue() ?? "");
                TryAddAttribute(attrCustomProperty);

                return attrCustomProperty;
            }

            logger.DebugFormat("Could not find property '{0}' on job measurement '{1}'.", propertyTypeId, JobMeasurementEvaluation?.JobMeasurement?.DerivedName);

            // Unknown names still yield an attribute with an empty value, logged at debug level
            // only.
            AttrCustomProperty notFoundProperty = new AttrCustomProperty(propertyTypeId, "");
            TryAddAttribute(notFoundProperty);

            return notFoundProperty;
        }

        /// <summary>
        /// Public entry point to the protected SetDirty of the base context.
        /// </summary>
        public void TriggerSetDirty()
        {
            SetDirty();
        }

        public double[] SpectralData => JobMeasurementEvaluation?.SpectralData;

        /// <summary>
        /// SCI and SCE spectra are read from the measurement data only when it is an
        /// AbstractJobMeasurementData; otherwise the result is null.
        /// </summary>
        public double[] SciSpectralData => JobMeasurementEvaluation?.JobMeasurement?.GetDataAs<AbstractJobMeasurementData>()?.GetSciSpectrum();

        public double[] SceSpectralData => JobMeasurementEvaluation?.JobMeasurement?.GetDataAs<AbstractJobMeasurementData>()?.GetSceSpectrum();

        /// <summary>
        /// Limits are taken from the target evaluation, not from this one, so every sample
        /// evaluation under a target sees that target's limits.
        /// </summary>
        public Domain.Abstractions.Interfaces.IJobLimit GetLimit(Guid attributeTypeOid) => JobMeasurementEvaluation?.TargetJobMeasurementEvaluation?.GetLimit(attributeTypeOid);

        public IReadOnlyCollection<Domain.Abstractions.Interfaces.IJobLimit> GetActiveLimits() => JobMeasurementEvaluation?.TargetJobMeasurementEvaluation?.GetActiveLimits();

        /// <summary>
        /// False whenever the evaluation or measurement is missing, which makes the statistics
        /// guards throw in that state.
        /// </summary>
        public bool IsOnTarget => JobMeasurementEvaluation?.JobMeasurement?.Classification == MeasurementClassification.Target;

        /// <summary>
        /// Whether the evaluation passed all its active limits (its Passed value); null while undecided.
        /// </summary>
        public bool? AllActiveLimitsPassed => JobMeasurementEvaluation?.Passed;

        [DoNotSerializeToUi]
        public IEvaluationCondition EvaluationCondition => JobMeasurementEvaluation;

        /// <summary>
        /// Without a measurement the evaluation itself supplies the facts; with one, its data does,
        /// which is null if the data is not an AbstractJobMeasurementData.
        /// </summary>
        [DoNotSerializeToUi]
        public IFactsCondition FactsCondition => JobMeasurementEvaluation?.JobMeasurement == null ? JobMeasurementEvaluation : JobMeasurementEvaluation.JobMeasurement?.GetDataAs<AbstractJobMeasurementData>();

        /// <summary>
        /// A new read-only spectrum wrapper is built on every read from the overblack data and
        /// specular type.
        /// </summary>
        public Computation.ReadOnlyColibriSpectrum OverblackSpectralData => JobMeasurementEvaluation?.OverblackSpectralData == null
            ? null
            : new Computation.ReadOnlyColibriSpectrum(
                JobMeasurementEvaluation.OverblackSpectralData,
                JobMeasurementEvaluation.SpecularType,
                false,
                false);

        [DoNotSerializeToUi]
        public IJobMeasEvalContext TargetContext => JobMeasurementEvaluation?.TargetJobMeasurementEvaluation?.AttributeContext;

        /// <summary>
        /// Only valid on a target context; any other measurement throws. Repeated reads return the
        /// same lazily built instance.
        /// </summary>
        [DoNotSerializeToUi]
        public IJobMeasEvalContext AverageContext
        {
            get
            {
                if (!IsOnTarget)
                {
                    throw new InvalidOperationException("Average context must only be retrieved from a target context");
                }

                return averageContextLazy.Value;
            }
        }

        /// <summary>
        /// Returns null when this measurement is itself the substrate. Otherwise the color quality
        /// comes from the job sequence, or from the job substrate's transient color quality, and
        /// the substrate measurement's evaluation for the matching condition is fetched or created.
        /// </summary>
        [DoNotSerializeToUi]
        public IJobMeasEvalContext SubstrateContext
        {
            get
            {
                JobMeasurement jobMeasurement = JobMeasurementEvaluation?.JobMeasurement;
                if (jobMeasurement?.Classification == MeasurementClassification.Substrate)
                {
                    // no substrate on substrate
                    return null;
                }

                ColorQuality colorQuality = jobMeasurement?.JobSequence?.ColorQuality ?? jobMeasurement?.JobSubstrate?.TransientColorQuality;
                // Neither path gave a color quality, so no substrate can be located.
                if (colorQuality == null)
                {
                    throw new InvalidOperationException("Could not find ColorQuality entity!");
                }

                JobCondition jobCondition = colorQuality.Conditions?.FirstOrDefault(q => q.FitsEvaluationFilter(JobMeasurementEvaluation));
                if (jobCondition == null)
                {
                    throw new InvalidOperationException($"No condition found for '{JobMeasurementEvaluation?.ConditionOid}'.");
                }

                return colorQuality.Substrate?.Measurement?.GetOrCreateEvaluation(jobCondition)
                    .AttributeContext;
            }
        }

        /// <summary>
        /// Follows the print meta data's FulltoneId to a measurement in the same job sequence and
        /// returns that measurement's evaluation context under the matching condition. A missing
        /// meta data, an id of -1 or an unresolved context give null with a log entry; only a
        /// missing condition throws.
        /// </summary>
        [DoNotSerializeToUi]
        public IJobMeasEvalContext FulltoneContext
        {
            get
            {
                JobMeasurement measurement = JobMeasurementEvaluation?.JobMeasurement;

                JobMeasurementMetaDataPrint metaData = measurement?.GetMetaData<JobMeasurementMetaDataPrint>();
                if (metaData == null)
                {
                    logger.Warn("Not in printing industry - or meta data missing..");

                    return null;
                }

                int fulltoneId = metaData.FulltoneId;
                if (fulltoneId == -1)
                {
                    logger.DebugFormat("No fulltone defined for {0}.", metaData.GenericDisplayName);

                    return null;
                }

                JobMeasurement fulltoneMeasurement = measurement?.JobSequence?.GetById(fulltoneId);
                JobCondition jobCondition = JobMeasurementEvaluation?.ColorQuality.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(JobMeasurementEvaluation));
                if (jobCondition == null)
                {
                    throw new InvalidOperationException($"No condition found for '{JobMeasurementEvaluation?.ConditionOid}'.");
                }

                JobMeasEvalAttributeContext fulltoneMeasurementContext = fulltoneMeasurement?.GetOrCreateEvaluation(jobCondition)
                    ?.AttributeContext;

                if (fulltoneMeasurementContext == null)
                {
                    logger.Warn("No fulltone AttributeContext found.");

                    return null;
                }

                return fulltoneMeasurementContext;
            }
        }

        /// <summary>
        /// Returns the job sequence's evaluation context for the condition matching this
        /// evaluation, getting or creating that evaluation; throws when no condition fits.
        /// </summary>
        public JobSequenceEvaluationAttributeContext JobSequenceEvaluationContext
        {
            get
            {
                JobCondition jobCondition = JobMeasurementEvaluation?.ColorQuality.Conditions.FirstOrDefault(c => c.FitsEvaluationFilter(JobMeasurementEvaluation));
                if (jobCondition == null)
                {
                    throw new InvalidOperationException($"No condition found for '{JobMeasurementEvaluation?.ConditionOid}'.");
                }

                return JobMeasurementEvaluation?.JobMeasurement?.JobSequence?
               .GetOrCreateEvaluation(jobCondition, true)
               ?.AttributeContext;
            }
        }

        /// <summary>
        /// Uses the target measurement's name, and when that is null or empty falls back to its
        /// color standard's name, e.g. a target named "" yields the color standard name.
        /// </summary>
        public string StandardName
        {
            get
            {
                string name = JobMeasurementEvaluation?.TargetJobMeasurementEvaluation?.JobMeasurement?.Name;
                if (string.IsNullOrEmpty(name))
                {
                    return JobMeasurementEvaluation?.TargetJobMeasurementEvaluation?.JobMeasurement?.ColorStandard?.Name;
                }

                return name;
            }
        }

        /// <summary>
        /// Same fallback as StandardName, applied to this evaluation's own measurement.
        /// </summary>
        public string SampleName
        {
            get
            {
                string name = JobMeasurementEvaluation?.JobMeasurement?.Name;
                if (string.IsNullOrEmpty(name))
                {
                    return JobMeasurementEvaluation?.JobMeasurement?.ColorStandard?.Name;
                }

                return name;
            }
        }

        /// <summary>
        /// Detaches property handlers, disposes the average context only if it was ever built, and
        /// removes the limit collection handler.
        /// </summary>
        public void Dispose()
        {
            eventManager.Dispose();
            if (averageContextLazy.IsValueCreated)
            {
                averageContextLazy.Value.Dispose();
            }

            UnRegisterForLimitChanges();
        }

        /// <summary>
        /// Builds a new list on each read holding the evaluation context of every measurement in
        /// this measurement's sequence, including this one, creating evaluations as needed.
        /// </summary>
        [DoNotSerializeToUi]
        public IReadOnlyCollection<IJobMeasEvalContext> AllMeasurementContextsOfThisSequence
        {
            get
            {
                List<IJobMeasEvalContext> list = new List<IJobMeasEvalContext>();

                // Unlike the other getters, the condition is matched by Oid equality with
                // ConditionOid rather than by the evaluation filter.
                JobCondition jobCondition = JobMeasurementEvaluation?.ColorQuality.Conditions.FirstOrDefault(c => c.Oid == JobMeasurementEvaluation.ConditionOid);
                if (jobCondition == null)
                {
                    throw new InvalidOperationException($"No condition found for '{JobMeasurementEvaluation?.ConditionOid}'.");
                }

                ManualTrackingCollection<JobMeasurement> manualTrackingCollection = JobMeasurementEvaluation?.JobMeasurement.JobSequence?.Measurements;
                if (manualTrackingCollection == null)
                {
                    throw new NullReferenceException($"No manualTrackingCollection for '{JobMeasurementEvaluation?.ConditionOid}'.");
                }

                foreach (JobMeasurement measurement in manualTrackingCollection)
                {
                    JobMeasurementEvaluation jme = measurement.GetOrCreateEvaluation(jobCondition);
                    list.Add(jme.AttributeContext);
                }

                return list;
            }
        }

        [DoNotSerializeToUi]
        public IJobContext JobContext => JobMeasurementEvaluation?.JobMeasurement?.JobSequence?.ColorQuality?.AttributeContext;

        /// <summary>
        /// Only evaluation-level or statistics attribute types may be created here; any other type
        /// throws before the base creates it.
        /// </summary>
        protected override T CreateAttribute<T>()
        {
            if (!typeof(IJobMeasEvalAttr).IsAssignableFrom(typeof(T)) && !typeof(IJobMeasEvalStatisticsAttr).IsAssignableFrom(typeof(T)))
            {
                string nameOfAttribute = typeof(T).ToString();

                throw new InvalidOperationException(
                    $"Desired attribute {nameOfAttribute} does not implement '{nameof(IJobMeasEvalAttr)}'! " +
                    "You may only use MeasurementEvaluation-Level attributes on this AttributeContext.");
            }

            return base.CreateAttribute<T>();
        }

        /// <summary>
        /// Collects, across every job sequence of the color quality, the evaluation context of the
        /// measurement having this measurement's Id under the matching condition. Sequences without
        /// that Id are skipped, e.g. three sequences of which two contain the Id give two contexts.
        /// </summary>
        protected override IList<AttributeContext> CreateContextCollection()
        {
            IList<AttributeContext> list = new List<AttributeContext>();

            JobCondition jobCondition = JobMeasurementEvaluation?.ColorQuality?.Conditions?.FirstOrDefault(
                c => c.FitsEvaluationFilter(JobMeasurementEvaluation));
            if (jobCondition == null)
            {
                throw new InvalidOperationException($"No condition found for '{JobMeasurementEvaluation?.ConditionOid}' ({JobMeasurementEvaluation.EvaluationDisplayString()}).");
            }

            ManualTrackingCollection<JobSequence> manualTrackingCollection = JobMeasurementEvaluation?.ColorQuality?.JobSequences;
            if (manualTrackingCollection == null)
            {
                throw new NullReferenceException($"No manualTrackingCollection for '{JobMeasurementEvaluation?.ConditionOid}'.");
            }

            foreach (JobSequence jobSequece in manualTrackingCollection)
            {
                // Measurements are matched by Id, so the same logical measurement is found in each
                // sequence.
                JobMeasurement jobMeasurement = jobSequece.GetById(JobMeasurementEvaluation.JobMeasurement.Id);
                JobMeasurementEvaluation jobMeasurementEvaluation = jobMeasurement?.GetOrCreateEvaluation(jobCondition);

                if (jobMeasurementEvaluation != null)
                {
                    list.Add(jobMeasurementEvaluation.AttributeContext);
                }
            }

            return list;
        }

        public JobSettings Settings => JobMeasurementEvaluation?.ColorQuality?.Settings;

        /// <summary>
        /// Fixed number of decimals; no setting is consulted.
        /// </summary>
        public int Decimals => 2;

        public double? Concentration => Measurement?.Concentration;

        public double? Thickness => Measurement?.Thickness;

        public string Username => JobMeasurementEvaluation?.JobMeasurement?.JobSequence?.ColibriUser;

        /// <summary>
        /// Throws rather than returning null when no condition fits the evaluation.
        /// </summary>
        [DoNotSerializeToUi]
        public string ConditionName => (JobMeasurementEvaluation?.ColorQuality.Conditions?.FirstOrDefault(q => q.FitsEvaluationFilter(JobMeasurementEvaluation))
                    ?? throw new InvalidOperationException($"No condition found for '{JobMeasurementEvaluation?.ConditionOid}'.")).Name;

        [DoNotSerializeToUi]
        public AbstractJobMeasurementMetaData MetaData => Measurement?.GetMetaData<AbstractJobMeasurementMetaData>();

        [DoNotSerializeToUi]
        public JobMeasurement Measurement => JobMeasurementEvaluation?.JobMeasurement;

        [DoNotSerializeToUi]
        public IJobSequenceContext JobSequenceContext => JobMeasurementEvaluation?.JobMeasurement?.JobSequence?.AttributeContext;

        /// <summary>
        /// Creates one attribute per active limit returned by the color quality service for the
        /// limit preference, condition and target measurement. Missing condition or color quality
        /// ends it early; a target measurement not classified as Target only logs a warning and
        /// continues.
        /// </summary>
        private void TryCreateLimitAttributesFromCondition()
        {
            if (JobMeasurementEvaluation?.Condition == null)
            {
                logger.Debug("No condition available to get limits from.");

                return;
            }

            if (JobMeasurementEvaluation.ColorQuality == null)
            {
                logger.Warn("Could not get the reference to ColorQuality on the JobMeasurementEvaluation.");

                return;
            }

            JobMeasurement targetMeasurement = JobMeasurementEvaluation.TargetJobMeasurementEvaluation?.JobMeasurement;
            if (targetMeasurement != null && targetMeasurement.Classification != Constants.MeasurementClassification.Target)
            {
                logger.Warn("Could not get the reference to the Target-JobMeasurement on the JobMeasurementEvaluation.");
            }

            IReadOnlyCollection<Domain.Abstractions.Interfaces.IJobLimit> activeJobLimits = colorQualityService.GetTargetAndJobLimits(
                JobMeasurementEvaluation.ColorQuality.Settings.TemplateData.GetLimitPreference(),
                JobMeasurementEvaluation.Condition,
                targetMeasurement);

            // Limits whose attribute type oid is unknown are logged and skipped; the rest pass
            // through the level check in AddOrCreateAttributeWithCheck.
            foreach (var jobLimit in activeJobLimits)
            {
                AttributeType attributeType = AttributeType.GetAttributeType(jobLimit.AttributeTypeOid);
                if (attributeType == null)
                {
                    logger.WarnFormat("attributeType {0} not found", jobLimit.AttributeTypeOid);

                    continue;
                }

                AddOrCreateAttributeWithCheck(attributeType);
            }
        }

        [DoNotSerializeToUi]
        public AbstractJobMeasurementData Data => JobMeasurementEvaluation?.JobMeasurement?.GetDataAs<AbstractJobMeasurementData>();

        /// <summary>
        /// Gloss is only available for single and SCI/SCE data; any other data type, or no data,
        /// gives null.
        /// </summary>
        [DoNotSerializeToUi]
        public double? Gloss => Data is JobMeasurementDataSingle dataSingle
            ? dataSingle.Gloss
            : Data is JobMeasurementDataSciSce dataSciSce
                ? dataSciSce.Gloss
                : null;

        /// <summary>
        /// The getter wraps the stored value with a unit resolved through GetUserDefinedUnit,
        /// passed as a delegate; the setter writes the value in database format straight to Data,
        /// so Data must be present.
        /// </summary>
        [DoNotSerializeToUi]
        public Temperature SurfaceTemperature
        {
            get => new Temperature(Data?.SurfaceTemperature, GetUserDefinedUnit);
            set => Data.SurfaceTemperature = value.GetValueInDbFormat();
        }

        /// <summary>
        /// Uses the current user's UI temperature unit, falling back to Temperature.DefaultEnum
        /// when the user state, its UI settings or the unit is missing.
        /// </summary>
        private TemperatureUnitsEnum GetUserDefinedUnit()
        {
            IUserState userState = factory.Create<IUserState>();
            TemperatureUnitsEnum? uiEnum = userState?.UiSettings?.TemperatureUnit;

            return !uiEnum.HasValue ? Temperature.DefaultEnum() : uiEnum.Value;
        }

        [DoNotSerializeToUi]
        public Temperature AmbientTemperature
        {
            get => new Temperature(Data?.AmbientTemperature, GetUserDefinedUnit);
            set => Data.AmbientTemperature = value.GetValueInDbFormat();
        }

        /// <summary>
        /// The condition's limit collection holds a reference to this handler, so the matching
        /// UnRegisterForLimitChanges in Dispose is needed to stop this context from receiving
        /// events and staying reachable.
        /// </summary>
        private void RegisterForLimitChanges()
        {
            if (JobMeasurementEvaluation?.Condition != null)
            {
                JobMeasurementEvaluation.Condition.QcColorQualityLimits.CollectionChanged += LimitsCollectionChangedHandler;
            }
        }

        private void UnRegisterForLimitChanges()
        {
            if (JobMeasurementEvaluation?.Condition != null)
            {
                JobMeasurementEvaluation.Condition.QcColorQualityLimits.CollectionChanged -= LimitsCollectionChangedHandler;
            }
        }

        /// <summary>
        /// Removed limits remove the attribute of their type and added limits create one through
        /// the level check; a replace event carries both lists, so it removes and then adds, and an
        /// event with neither list changes nothing.
        /// </summary>
        private void LimitsCollectionChangedHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (object oldItem in e.OldItems)
                {
                    if (oldItem is JobLimit jobLimit)
                    {
                        AttributeType attributeType = AttributeType.GetAttributeType(jobLimit.AttributeTypeOid);
                        if (attributeType == null)
                        {
                            logger.WarnFormat("attributeType {0} not found", jobLimit.AttributeTypeOid);

                            continue;
                        }

                        // Removal goes by implementation type, so every attribute of that type is
                        // affected regardless of which limit was removed.
                        RemoveAttribute(attributeType.AttributeImplementationType);
                    }
                }
            }

            if (e.NewItems != null)
            {
                foreach (object newItem in e.NewItems)
                {
                    if (newItem is JobLimit jobLimit)
                    {
                        AttributeType attributeType = AttributeType.GetAttributeType(jobLimit.AttributeTypeOid);
                        if (attributeType == null)
                        {
                            logger.WarnFormat("attributeType {0} not found", jobLimit.AttributeTypeOid);

                            continue;
                        }

                        AddOrCreateAttributeWithCheck(attributeType);
                    }
                }
            }
        }

        /// <summary>
        /// On a non-target measurement only evaluation-level attributes pass; other levels are
        /// logged and skipped instead of throwing. On a target every level is passed on, and
        /// GetOrCreateAttribute still applies its own checks.
        /// </summary>
        private void AddOrCreateAttributeWithCheck(AttributeType attributeType)
        {
            if (attributeType.AttributeLevel != LimitLevelTypeEnum.JobMeasurementEvaluation && !IsOnTarget)
            {
                logger.DebugFormat(
                    "On a physical sample, in '{0}', attribute '{1}' with a level of '{2}' is not allowed.",
                    nameof(AddOrCreateAttributeWithCheck),
                    attributeType.DisplayName,
                    attributeType.AttributeLevel);

                return;
            }

            GetOrCreateAttribute(attributeType.AttributeImplementationType);
        }

        [DoNotSerializeToUi]
        public AbstractJobSequenceMetaData JobSequenceMetaData => JobMeasurementEvaluation?.JobMeasurement?.JobSequence?.GetMetaDataAs<AbstractJobSequenceMetaData>();

        /// <summary>
        /// Returns the measurement oid, or an empty Guid when no evaluation is attached.
        /// </summary>
        public Guid GetSelectionOid()
        {
            return JobMeasurementEvaluation?.JobMeasurementOid ?? Guid.Empty;
        }

        /// <summary>
        /// Falls back to JobType.Undefined when any link up to the color quality is missing.
        /// </summary>
        [DoNotSerializeToUi]
        public JobType JobType => JobMeasurementEvaluation?.JobMeasurement?.JobSequence?.ColorQuality?.JobType ?? JobType.Undefined;

        public string Memo => JobMeasurementEvaluation?.JobMeasurement?.Memo;

        /// <summary>
        /// Reads the template's default Kubelka-Munk boundary condition; null when any link in the
        /// chain is missing.
        /// </summary>
        public SeSampleKind? SeSampleKind => JobMeasurementEvaluation?.JobMeasurement?.JobSequence?.ColorQuality?.Settings?.TemplateData?.GetDefaultKubelkaMunkBoundaryConditionOrNull();
    }
}
