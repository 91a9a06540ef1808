/*
 * Stores a job's attribute configurations keyed by attribute type id, plus seven chosen attribute
 * type ids for the passed/failed and scoring options. AddConfiguration and
 * AddOrOverrideConfiguration both run CheckDependencies first, so a configuration whose attribute
 * type names a parameter parent can be stored only after the parent's configuration is present.
 * Each successful add raises SettingsChanged. GetParameter looks a configuration up and, when it
 * is missing, builds a default through the service locator, stores it with AddConfiguration and
 * returns its Parameters cast to the requested type. The Set...Option methods accept an attribute
 * type only if it appears in the matching static list on AttributeType, then store its id.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Architecture;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobAttributeSettings
    {
        /// <summary>
        /// Raised only after a configuration is added or replaced; the option setters and Guid
        /// properties change state without raising it.
        /// </summary>
        public event Action SettingsChanged;
        private void OnSettingsChanged()
        {
            // The null-conditional call lets changes happen when nothing is subscribed.
            SettingsChanged?.Invoke();
        }
        /// <summary>
        /// JsonProperty makes Newtonsoft serialize this private field; each key is the
        /// AttributeTypeOid of the configuration stored under it.
        /// </summary>
        [JsonProperty]
        private Dictionary<Guid, JobAttributeConfiguration> attributeConfigurations = new Dictionary<Guid, JobAttributeConfiguration>();

        /// <summary>
        /// Stays Guid.Empty until assigned; the public setter stores any Guid, while
        /// SetSequencePassedFailedOption first checks the value against the allowed list.
        /// </summary>
        private Guid jobSequenceEvaluationPassedAttributeTypeOid;
        public Guid JobSequenceEvaluationPassedAttributeTypeOid
        {
            get { return this.jobSequenceEvaluationPassedAttributeTypeOid; }
            set { this.jobSequenceEvaluationPassedAttributeTypeOid = value; }
        }

        private Guid jobEvaluationPassedAttributeTypeOid;
        public Guid JobEvaluationPassedAttributeTypeOid
        {
            get { return this.jobEvaluationPassedAttributeTypeOid; }
            set { this.jobEvaluationPassedAttributeTypeOid = value; }
        }

        private Guid jobPassedAttributeTypeOid;
        public Guid JobPassedAttributeTypeOid
        {
            get { return this.jobPassedAttributeTypeOid; }
            set { this.jobPassedAttributeTypeOid = value; }
        }

        private Guid jobMeasurementEvaluationScoringAttributeTypeOid;
        public Guid JobMeasurementEvaluationScoringAttributeTypeOid
        {
            get { return this.jobMeasurementEvaluationScoringAttributeTypeOid; }
            set { this.jobMeasurementEvaluationScoringAttributeTypeOid = value; }
        }

        private Guid jobSequenceEvaluationScoringAttributeTypeOid;
        public Guid JobSequenceEvaluationScoringAttributeTypeOid
        {
            get { return this.jobSequenceEvaluationScoringAttributeTypeOid; }
            set { this.jobSequenceEvaluationScoringAttributeTypeOid = value; }
        }

        private Guid jobEvaluationScoringAttributeTypeOid;
        public Guid JobEvaluationScoringAttributeTypeOid
        {
            get { return this.jobEvaluationScoringAttributeTypeOid; }
            set { this.jobEvaluationScoringAttributeTypeOid = value; }
        }

        private Guid jobScoringAttributeTypeOid;
        public Guid JobScoringAttributeTypeOid
        {
            get { return this.jobScoringAttributeTypeOid; }
            set { this.jobScoringAttributeTypeOid = value; }
        }

        public void AddConfiguration(JobAttributeConfiguration attributeConfiguration)
        {
            Check.ArgumentNullCheck(attributeConfiguration, nameof(attributeConfiguration), nameof(AddConfiguration));

            // The dependency check runs before insertion, so a failing check leaves the dictionary
            // unchanged and raises no event.
            CheckDependencies(attributeConfiguration);
            // Dictionary.Add throws ArgumentException when a configuration for this attribute type
            // id is already stored; use AddOrOverrideConfiguration to replace one.
            attributeConfigurations.Add(attributeConfiguration.AttributeTypeOid, attributeConfiguration);

            OnSettingsChanged();
        }

        public void AddOrOverrideConfiguration(JobAttributeConfiguration attributeConfiguration)
        {
            // There is no separate null check here; CheckDependencies rejects a null argument
            // before AttributeTypeOid is read.
            CheckDependencies(attributeConfiguration);
            Guid attributeTypeOid = attributeConfiguration.AttributeTypeOid;

            // An existing entry is replaced in place; configurations already stored that name this
            // type as their parent remain stored.
            if (attributeConfigurations.ContainsKey(attributeTypeOid))
            {
                attributeConfigurations[attributeTypeOid] = attributeConfiguration;
            }
            else
            {
                 attributeConfigurations.Add(attributeTypeOid, attributeConfiguration);
            }

            OnSettingsChanged();
        }

        public JobAttributeConfiguration GetConfiguration(AttributeType attributeType)
        {
            Check.ArgumentNullCheck(attributeType, nameof(attributeType), nameof(GetConfiguration));
            
            // Delegates to the Guid overload using the attribute type's AttributeOid.
            return GetConfiguration(attributeType.AttributeOid);
        }

        public JobAttributeConfiguration GetConfiguration(Guid attributeTypeOid)
        {
            JobAttributeConfiguration attributeConfiguration;

            // An unknown id yields null instead of throwing; GetParameter relies on this to detect
            // a missing configuration.
            if (attributeConfigurations.TryGetValue(attributeTypeOid, out attributeConfiguration))
            {
                return attributeConfiguration;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates and stores a default configuration when none exists, so only the first call for
        /// an id logs the warning and later calls find the stored entry.
        /// </summary>
        public TParamAlt GetParameter<TParamAlt>(Guid attributeOid) where TParamAlt : class, IAttributeParameters
        {
            JobAttributeConfiguration attributeConfiguration = GetConfiguration(attributeOid);

            if (attributeConfiguration == null)
            {
                Abstractions.Factory.ServiceLocator.ObjectFactory.CreateLogger<JobAttributeSettings>().Warn(
                    $"Could not find parameters for Attribute type {this.GetType()} with id {attributeOid}. Most probably did not exist in the template. " +
                    $"Will add default values on the fly.");

                // The default comes from the IJobAttributeConfigurationFactory resolved through
                // the service locator for this attribute id.
                attributeConfiguration = Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Interfaces.Factory.IJobAttributeConfigurationFactory>().CreateDefaultConfiguration(attributeOid);

                // Storing goes through AddConfiguration, so the default must pass the dependency
                // check and SettingsChanged fires; if its parent configuration is absent,
                // MissingDependentParentAttributeException propagates from here.
                AddConfiguration(attributeConfiguration);

                if (attributeConfiguration == null)
                {
                    throw new Exceptions.MissingAttributeParametersException(
                        $"Could not find parameters for Attribute type {this.GetType()} with id {attributeOid}");
                }
            }

            // The as cast returns null instead of throwing when the stored Parameters are not of
            // type TParamAlt, so callers must handle a null result.
            return attributeConfiguration.Parameters as TParamAlt;
        }

        public IList<JobAttributeConfiguration> GetConfigurations()
        {
            // Returns a new list, so changing it does not touch the stored configurations; the
            // order follows dictionary enumeration.
            return attributeConfigurations.Values.ToList();
        }


        /// <summary>
        /// Enforces that a configuration can be stored only when its attribute type's parameter
        /// parent already has a configuration here.
        /// </summary>
        private void CheckDependencies(JobAttributeConfiguration attributeConfiguration)
        {
            Check.ArgumentNullCheck(attributeConfiguration, nameof(attributeConfiguration), nameof(CheckDependencies));

            // The attribute type is resolved from the configuration's id so that its
            // ParameterParentAttributeType can be inspected.
            AttributeType attributeType = AttributeType.GetAttributeType(attributeConfiguration.AttributeTypeOid);

            // Only the direct parent is checked, because the parent's own parent was checked when
            // the parent was added. For example, with type B declaring parent A, adding B first
            // throws, while adding A and then B succeeds.
            if (attributeType.ParameterParentAttributeType != null)
            {
                if (!attributeConfigurations.ContainsKey(attributeType.ParameterParentAttributeType.AttributeOid))
                {
                    // The parent's implementation type goes into the message to help identify the
                    // missing configuration.
                    string concernedConfigType = attributeType.ParameterParentAttributeType.AttributeImplementationType.ToString();
                    throw new Exceptions.MissingDependentParentAttributeException(
                        $"Missing required dependency '{attributeType.ParameterParentAttributeType.AttributeOid}' ({concernedConfigType}). Business logic should ensure that this cannot happen.");
                }
            }
        }

        public void SetSequencePassedFailedOption(AttributeType attributeType)
        {
            Check.ArgumentNullCheck(attributeType, nameof(attributeType), nameof(SetSequencePassedFailedOption));
            // FirstOrDefault returns null when no list entry equals the given type under
            // AttributeType's == operator, which means the type is not an allowed option.
            if (AttributeType.SequencePassedFailedOptions.FirstOrDefault(i => i == attributeType) == null)
            {
                throw new InvalidOperationException($"Attribute type '{attributeType}' is not in the list of valid attribute types for the sequence passed failed option.");
            }

            // Only the id is stored; no SettingsChanged event is raised for option changes.
            this.JobSequenceEvaluationPassedAttributeTypeOid = attributeType.AttributeOid;
        }

        public void SetJobEvalPassedFailedOption(AttributeType attributeType)
        {
            Check.ArgumentNullCheck(attributeType, nameof(attributeType), nameof(SetJobEvalPassedFailedOption));
            // Uses the same list-membership check, here against JobEvalPassedFailedOptions.
            if (AttributeType.JobEvalPassedFailedOptions.FirstOrDefault(i => i == attributeType) == null)
            {
                throw new InvalidOperationException($"Attribute type '{attributeType}' is not in the list of valid attribute types for the job evaluation passed failed option.");
            }

            this.JobEvaluationPassedAttributeTypeOid = attributeType.AttributeOid;
        }

        public void SetJobPassedFailedOption(AttributeType attributeType)
        {
            Check.ArgumentNullCheck(attributeType, nameof(attributeType), nameof(SetJobPassedFailedOption));
            // Checks membership in JobPassedFailedOptions before storing the id in
            // JobPassedAttributeTypeOid.
            if (AttributeType.JobPassedFailedOptions.FirstOrDefault(i => i == attributeType) == null)
            {
                throw new InvalidOperationException($"Attribute type '{attributeType}' is not in the list of valid attribute types for the job passed failed option.");
            }

            this.JobPassedAttributeTypeOid = attributeType.AttributeOid;
        }

        public void SetMeasurementEvalScoringOption(AttributeType attributeType)
        {
            Check.ArgumentNullCheck(attributeType, nameof(attributeType), nameof(SetMeasurementEvalScoringOption));
            // Checks membership in MeasurementEvalScoringOptions; the accepted id goes to
            // JobMeasurementEvaluationScoringAttributeTypeOid.
            if (AttributeType.MeasurementEvalScoringOptions.FirstOrDefault(i => i == attributeType) == null)
            {
                throw new InvalidOperationException($"Attribute type '{attributeType}' is not in the list of valid attribute types for the measurement evaluation scoring option.");
            }

            this.JobMeasurementEvaluationScoringAttributeTypeOid = attributeType.AttributeOid;
        }

        public void SetSequenceEvalScoringOption(AttributeType attributeType)
        {
            Check.ArgumentNullCheck(attributeType, nameof(attributeType), nameof(SetSequenceEvalScoringOption));
            // Checks membership in SequenceEvalScoringOptions before storing the sequence
            // evaluation scoring id.
            if (AttributeType.SequenceEvalScoringOptions.FirstOrDefault(i => i == attributeType) == null)
            {
                throw new InvalidOperationException($"Attribute type '{attributeType}' is not in the list of valid attribute types for the sequence evaluation scoring option.");
            }

            this.JobSequenceEvaluationScoringAttributeTypeOid = attributeType.AttributeOid;
        }

        public void SetJobEvalScoringOption(AttributeType attributeType)
        {
            Check.ArgumentNullCheck(attributeType, nameof(attributeType), nameof(SetJobEvalScoringOption));
            // Checks membership in JobEvalScoringOptions before storing the job evaluation scoring
            // id.
            if (AttributeType.JobEvalScoringOptions.FirstOrDefault(i => i == attributeType) == null)
            {
                throw new InvalidOperationException($"Attribute type '{attributeType}' is not in the list of valid attribute types for the job evaluation scoring option.");
            }

            this.JobEvaluationScoringAttributeTypeOid = attributeType.AttributeOid;
        }

        public void SetJobScoringOption(AttributeType attributeType)
        {
            Check.ArgumentNullCheck(attributeType, nameof(attributeType), nameof(SetJobScoringOption));
            // Checks membership in JobScoringOptions; a rejected type leaves
            // JobScoringAttributeTypeOid unchanged.
            if (AttributeType.JobScoringOptions.FirstOrDefault(i => i == attributeType) == null)
            {
                throw new InvalidOperationException($"Attribute type '{attributeType}' is not in the list of valid attribute types for the job scoring option.");
            }

            this.JobScoringAttributeTypeOid = attributeType.AttributeOid;
        }
    }
}
