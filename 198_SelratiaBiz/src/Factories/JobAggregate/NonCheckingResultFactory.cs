/*
 * Copies a Result into a new entity. Scalar fields are assigned directly from the source, while
 * each parameter blob and the template data are rebuilt by their injected factories. The standard,
 * target, predicted and physical samples, plus the target's substrate, are copied only when
 * present. Standard and target samples go through the standard factory, and predicted and physical
 * ones through the sample factory's Clone. Each copied sample or substrate is then given its
 * source's Oid.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Biz.Factories;
using System;

namespace Selratia.Biz.Factories.JobAggregate
{
    public class NonCheckingResultFactory : EntityFactoryBase<Result>, INonCheckingResultFactory
    {
        /// <summary>
        /// Each nested factory below rebuilds one part of a copied Result, so the copy gets its own
        /// parameter objects and samples.
        /// </summary>
        private readonly ICombinatoricsParametersFactory combinatoricsParametersFactory;
        private readonly ICalculationParametersFactory calculationParametersFactory;
        private readonly IFormulationParametersFactory formulationParametersFactory;
        private readonly IExpertSystemParametersFactory expertSystemParametersFactory;
        private readonly IColormatchTemplateDataFactory colormatchTemplateDataFactory;
        private readonly IStandardFactory standardFactory;
        private readonly ISampleFactory sampleFactory;
        private readonly ISubstrateFactory substrateFactory;

        public NonCheckingResultFactory(ICombinatoricsParametersFactory combinatoricsParametersFactory,
            ICalculationParametersFactory calculationParametersFactory,
            IFormulationParametersFactory formulationParametersFactory,
            IExpertSystemParametersFactory expertSystemParametersFactory,
            IColormatchTemplateDataFactory colormatchTemplateDataFactory,
            IStandardFactory standardFactory,
            ISubstrateFactory substrateFactory,
            ISampleFactory sampleFactory)
        {
            this.combinatoricsParametersFactory = combinatoricsParametersFactory;
            this.calculationParametersFactory = calculationParametersFactory;
            this.formulationParametersFactory = formulationParametersFactory;
            this.expertSystemParametersFactory = expertSystemParametersFactory;
            this.colormatchTemplateDataFactory = colormatchTemplateDataFactory;
            this.standardFactory = standardFactory;
            this.substrateFactory = substrateFactory;
            this.sampleFactory = sampleFactory;
        }

        public Result Create(Result result)
        {
            Check.ArgumentNullCheck(result, nameof(result), nameof(Create));

            // A new entity from EntityFactoryBase; the scalar fields below are copied as they are,
            // so reference-typed values such as LightBlob and SelratiaUser end up shared by both
            // results.
            var r = this.Create();

            r.Sequence = result.Sequence;
            r.ResultOidRep = result.ResultOidRep;
            r.ResultType = result.ResultType;
            r.Name = result.Name;
            r.Memo = result.Memo;
            r.FolderOid = result.FolderOid;
            r.IndustryOid = result.IndustryOid;
            r.SubIndustryOid = result.SubIndustryOid;
            r.ColorantSetOid = result.ColorantSetOid;
            r.LightBlob = result.LightBlob;
            r.LifecycleStatus = result.LifecycleStatus;
            r.ReportSettingsRelation = result.ReportSettingsRelation;
            r.CreationDate = result.CreationDate;
            r.ModificationDate = result.ModificationDate;
            r.ColibriUser = result.ColibriUser;
            r.ColorPreview = result.ColorPreview;
            r.ResultCode = result.ResultCode;
            r.Category = result.Category;
            r.SortOrder = result.SortOrder;
            r.UsePhysSampleInCorrection = result.UsePhysSampleInCorrection;
            r.RecipeType = result.RecipeType;

            // The parameter blobs are rebuilt rather than assigned, so the copy holds new
            // parameter objects. The casts select the overloads that take read-only interfaces,
            // and they throw InvalidCastException if the stored object does not implement them.
            r.CombinatoricsParameters = this.combinatoricsParametersFactory.Create(result.CombinatoricsParameters);
            r.CalculationParameters = this.calculationParametersFactory.Create((IReadOnlyCalculationParameters)result.CalculationParameters);
            r.FormulationParameters = this.formulationParametersFactory.Create((IReadOnlyFormulationParameters)result.FormulationParameters);
            r.ExpertSystemParameters = this.expertSystemParametersFactory.Create(result.ExpertSystemParameters);
            // A missing template is replaced by an empty one with an empty name and Guid.Empty, so
            // the copy carries TemplateData even when the source has none.
            r.TemplateData = result.TemplateData is null
                ? this.colormatchTemplateDataFactory.CreateEmpty("", Guid.Empty)
                : this.colormatchTemplateDataFactory.Create(result.TemplateData);

            // A sample that is null on the source is skipped, which leaves the copy's slot as the
            // fresh entity had it.
            if (result.StandardSample != null)
            {
                var standardCopy = this.standardFactory.Create((Sample)result.StandardSample);
                // The copy takes the source sample's Oid, so both results point at the same sample
                // identity while holding separate objects.
                standardCopy.Oid = result.StandardSample.Oid;

                r.SetStandardSample(standardCopy);
            }

            if (result.TargetSample != null)
            {
                // The target sample is also copied through the standard factory, from its Sample
                // form.
                var targetStandard = this.standardFactory.Create((Sample)result.TargetSample);
                targetStandard.Oid = result.TargetSample.Oid;

                r.SetTargetSample(targetStandard);

                // The substrate is attached through r.TargetSample, so this has to run after
                // SetTargetSample. It is copied with CreateSubstrate and keeps the source
                // substrate's Oid.
                if (result.TargetSample.Substrate != null)
                {
                    var substrateCopy = this.substrateFactory.CreateSubstrate(result.TargetSample.Substrate);
                    substrateCopy.Oid = result.TargetSample.Substrate.Oid;
                    r.TargetSample.SetSubstrate(substrateCopy);
                }
            }

            if (result.PredictedSample != null)
            {
                // Predicted and physical samples go through sampleFactory.Clone instead of the
                // standard factory, then keep their source Oid like the others.
                var predictedCopy = this.sampleFactory.Clone(result.PredictedSample);
                predictedCopy.Oid = result.PredictedSample.Oid;
                r.SetPredictedSample(predictedCopy);
            }

            if (result.PhysicalSample != null)
            {
                var physicalCopy = this.sampleFactory.Clone(result.PhysicalSample);
                physicalCopy.Oid = result.PhysicalSample.Oid;
                r.SetPhysicalSample(physicalCopy);
            }

            return r;
        }
    }
}
