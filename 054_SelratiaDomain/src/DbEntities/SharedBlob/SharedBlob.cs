/*
 * Stores a shared blob as three strings (type, hashkey and data) and exposes eight read-only
 * collections of entities that point back to it: abstract samples, jobs, five separate Result
 * relations and formulation-parameter samples. The three scalars are written through
 * SetValuePersistent, each with its own property name. Each collection is marked as a reverse
 * navigation and is created empty on first read, so callers can add to it or read from it without
 * a null check.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using System;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.DbEntities.SharedBlob
{
    public class SharedBlob : ModelBase
    {
        private string type;
        private string hashkey;
        private string data;

        /// <summary>
        /// These backing fields stay null until their property is first read; the getters below
        /// fill them.
        /// </summary>
        private ManualTrackingCollection<AbstractSample> abstractSamples;
        private ManualTrackingCollection<JobBase> jobBases;
        private ManualTrackingCollection<Result> templateDataResults;
        private ManualTrackingCollection<Result> combinatoricsParametersResults;
        private ManualTrackingCollection<Result> formulationParametersResults;
        private ManualTrackingCollection<Result> calculationParametersResults;
        private ManualTrackingCollection<Result> expertSystemParametersResults;
        private ManualTrackingCollection<Sample> formulationParametersSamples;

        /// <summary>
        /// Each scalar setter passes the backing field by reference and the property name to
        /// SetValuePersistent. The ModelProperty attribute gives the property its short alias
        /// string.
        /// </summary>
        [ModelProperty(PropertyAlias = "Ty")]
        public string Type
        {
            get { return type; }
            set { SetValuePersistent(ref type, value, nameof(Type)); }
        }

        [ModelProperty(PropertyAlias = "Ha")]
        public string Hashkey
        {
            get { return hashkey; }
            set { SetValuePersistent(ref hashkey, value, nameof(Hashkey)); }
        }

        [ModelProperty(PropertyAlias = "Da")]
        public string Data
        {
            get { return data; }
            set { SetValuePersistent(ref data, value, nameof(Data)); }
        }

        /// <summary>
        /// There is no setter, so the collection can't be replaced. The getter creates an empty
        /// collection on the first read, stores it, and returns that same instance on every later
        /// read.
        /// </summary>
        [ReverseNavigationProperty(PropertyAlias = "AbSa")]
        public virtual ManualTrackingCollection<AbstractSample> AbstractSamples
        {
            get { return abstractSamples == null ? abstractSamples = new ManualTrackingCollection<AbstractSample>() : abstractSamples; }
        }

        [ReverseNavigationProperty(PropertyAlias = "JoBa")]
        public virtual ManualTrackingCollection<JobBase> JobBases
        {
            get { return jobBases == null ? jobBases = new ManualTrackingCollection<JobBase>() : jobBases; }
        }

        /// <summary>
        /// Five collections share the Result type, each as its own relation with its own alias. A
        /// Result added to one of them does not appear in the other four, so pick the collection
        /// that matches the role being changed.
        /// </summary>
        [ReverseNavigationProperty(PropertyAlias = "TeDaRe")]
        public virtual ManualTrackingCollection<Result> TemplateDataResults
        {
            get { return templateDataResults == null ? templateDataResults = new ManualTrackingCollection<Result>() : templateDataResults; }
        }

        [ReverseNavigationProperty(PropertyAlias = "CoPaRe")]
        public virtual ManualTrackingCollection<Result> CombinatoricsParametersResults
        {
            get { return combinatoricsParametersResults == null ? combinatoricsParametersResults = new ManualTrackingCollection<Result>() : combinatoricsParametersResults; }
        }

        [ReverseNavigationProperty(PropertyAlias = "FoPaRe")]
        public virtual ManualTrackingCollection<Result> FormulationParametersResults
        {
            get { return formulationParametersResults == null ? formulationParametersResults = new ManualTrackingCollection<Result>() : formulationParametersResults; }
        }

        [ReverseNavigationProperty(PropertyAlias = "CaPaRe")]
        public virtual ManualTrackingCollection<Result> CalculationParametersResults
        {
            get { return calculationParametersResults == null ? calculationParametersResults = new ManualTrackingCollection<Result>() : calculationParametersResults; }
        }

        [ReverseNavigationProperty(PropertyAlias = "ExSyPaRe")]
        public virtual ManualTrackingCollection<Result> ExpertSystemParametersResults
        {
            get { return expertSystemParametersResults == null ? expertSystemParametersResults = new ManualTrackingCollection<Result>() : expertSystemParametersResults; }
        }

        /// <summary>
        /// Typed to Sample rather than AbstractSample, unlike the first collection, so only Sample
        /// instances can be added here.
        /// </summary>
        [ReverseNavigationProperty(PropertyAlias = "FoPaSa")]
        public virtual ManualTrackingCollection<Sample> FormulationParametersSamples
        {
            get { return formulationParametersSamples == null ? formulationParametersSamples = new ManualTrackingCollection<Sample>() : formulationParametersSamples; }
        }
    }
}
