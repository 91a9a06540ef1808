/*
 * Builds job Result objects that serve as colormatch templates. Every public Create overload ends
 * in the ten-argument Create, which first calls CreateEmpty to build a fully defaulted Result and
 * then swaps in each parameter block that is not null. CreateEmpty gives that Result empty
 * parameter blocks, one shared UTC timestamp, the current user id, industry and sub-industry ids,
 * and a calculation-only target sample. The other overloads only gather the arguments: from an
 * existing Result, from a ColorantSet, or from a JobMeasurementRecipe mapped through the injected
 * combinatorics sub-factories. SetSubstrate attaches a substrate to a target sample that already
 * exists.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Produce.Cq.Integration.Mappers;
using System;

namespace Selratia.Biz.Factories.JobAggregate
{
    public class ColormatchTemplateFactory : EntityFactoryBase<Result>,
        IColormatchTemplateFactory
    {
        private readonly ICalculationParametersFactory calculationParametersFactory;
        private readonly IFormulationParametersFactory formulationParametersFactory;
        private readonly ICombinatoricsParametersFactory combinatoricsParametersFactory;
        private readonly IExpertSystemParametersFactory expertSystemParametersFactory;
        private readonly IColormatchTemplateDataFactory colormatchTemplateDataFactory;
        private readonly IDateTimeAdapter dateTimeAdapter;
        private readonly IStandardFactory standardFactory;
        private readonly ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory;
        private readonly ICombiParamIngredientFactory combiParamIngredientFactory;
        private readonly ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory;
        private readonly ISumLimitsFactory sumLimitsFactory;
        private readonly IIngredientCombiListDataFactory ingredientCombiListDataFactory;
        private readonly IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider;

        public ColormatchTemplateFactory(
            ICalculationParametersFactory calculationParametersFactory,
            IFormulationParametersFactory formulationParametersFactory,
            ICombinatoricsParametersFactory combinatoricsParametersFactory,
            IExpertSystemParametersFactory expertSystemParametersFactory,
            IColormatchTemplateDataFactory colormatchTemplateDataFactory,
            IDateTimeAdapter dateTimeAdapter,
            IStandardFactory standardFactory,
            ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory,
            ICombiParamIngredientFactory combiParamIngredientFactory,
            ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory,
            ISumLimitsFactory sumLimitsFactory,
            IIngredientCombiListDataFactory ingredientCombiListDataFactory,
            IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
        {
            this.calculationParametersFactory = calculationParametersFactory;
            this.formulationParametersFactory = formulationParametersFactory;
            this.combinatoricsParametersFactory = combinatoricsParametersFactory;
            this.expertSystemParametersFactory = expertSystemParametersFactory;
            this.colormatchTemplateDataFactory = colormatchTemplateDataFactory;
            this.dateTimeAdapter = dateTimeAdapter;
            this.standardFactory = standardFactory;
            this.combiParamIngredientGroupFactory = combiParamIngredientGroupFactory;
            this.combiParamIngredientFactory = combiParamIngredientFactory;
            this.combiParamAttachedIngredientFactory = combiParamAttachedIngredientFactory;
            this.sumLimitsFactory = sumLimitsFactory;
            this.ingredientCombiListDataFactory = ingredientCombiListDataFactory;
            this.selratiaClaimsPrincipalProvider = selratiaClaimsPrincipalProvider;
        }

        public Result Create(Result colormatchTemplate)
        {
            // Every argument below reads a property of the template, so a null template has to be
            // rejected before any of them runs.
            Check.ArgumentNullCheck(colormatchTemplate, nameof(colormatchTemplate), nameof(Create));
            // The parameter blocks and template data are passed on as the same object references,
            // so the new Result shares them with the source, and the contrast step in the
            // ten-argument Create writes into the shared CalculationParameters. A null
            // ColorantSetOid becomes Guid.Empty. A missing target sample gives the sub-industry's
            // default thickness and contrast 0. The source target sample's substrate is not
            // carried over.
            return Create(colormatchTemplate.Name,
                          colormatchTemplate.ColorantSetOid ?? Guid.Empty,
                          SubIndustryTypeSafe.FromGuid(colormatchTemplate.SubIndustryOid),
                          colormatchTemplate.CalculationParameters,
                          colormatchTemplate.FormulationParameters,
                          colormatchTemplate.CombinatoricsParameters,
                          colormatchTemplate.ExpertSystemParameters,
                          colormatchTemplate.TemplateData,
                          colormatchTemplate.TargetSample?.Thickness ?? SubIndustryTypeSafe.FromGuid(colormatchTemplate.SubIndustryOid).DefaultThickness,
                          colormatchTemplate.TargetSample?.Contrast ?? 0);
        }

        public Result CreateEmpty(string name, Guid colorantSetOid, SubIndustryTypeSafe subIndustry, double thicknessInMm, double contrast)
        {
            // The base Create supplies the bare Result, and every field that matters is then set
            // here.
            var newResult = Create();

            // One UtcNow read is used for the Result's creation and modification dates and for
            // both target-sample dates, so all four timestamps match exactly.
            var dateTimeNow = dateTimeAdapter.UtcNow;

            newResult.Name = name;
            // Every new template starts as a producible formulation at sequence 1 in the
            // Development lifecycle. Text fields get empty strings rather than null.
            newResult.ResultType = (int)RESULT_TYPE.ResultType_Producible;
            newResult.RecipeType = RECIPE_TYPE.Recipe_Formulation;
            newResult.Sequence = 1;
            newResult.Memo = "";
            newResult.LifecycleStatus = (int)SampleLifeCycleStatusEnum.Development;
            newResult.Category = "";
            newResult.ColorPreview = "";
            // The owning user is the id from whatever claims principal the provider holds when
            // this runs.
            newResult.ColibriUser = selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserId();
            newResult.CalculationParameters = calculationParametersFactory.CreateEmpty();
            // Contrast is stored twice, here as TargetContrast and again on the target sample
            // further down. The ten-argument Create repeats this assignment when it replaces the
            // calculation block.
            newResult.CalculationParameters.TargetContrast = contrast;
            newResult.FormulationParameters = formulationParametersFactory.CreateEmpty();
            newResult.CombinatoricsParameters = combinatoricsParametersFactory.CreateEmpty();
            newResult.ExpertSystemParameters = expertSystemParametersFactory.CreateEmpty();
            // This needs Name already set, since the template data is created with the Result's
            // name and with the Oid the Result holds at this point.
            newResult.TemplateData = colormatchTemplateDataFactory.CreateEmpty(newResult.Name, newResult.Oid);
            newResult.CreationDate = dateTimeNow;
            newResult.ModificationDate = dateTimeNow;
            // The industry id is derived from the sub-industry, so the two ids always describe the
            // same branch.
            newResult.IndustryOid = subIndustry.Industry().IndustryGuid;
            newResult.SubIndustryOid = subIndustry.SubIndustryGuid;
            newResult.ColorantSetOid = colorantSetOid;
            // The target sample is named after the Result, starts with an empty measurement list,
            // and is typed as calculation-only. The caller's thickness and contrast are the only
            // physical values it gets.
            var targetSample = standardFactory.Create("", newResult.Name, "", dateTimeNow, dateTimeNow,
                              SampleLifeCycleStatus.Development, new System.Collections.Generic.List<Measurement>(),
                              null, null, null, null,
                              COLORIMETRY_SAMPLE_TYPE.ColorimetricCalculationOnly, thicknessInMm,
                              null, null, null, null, null, null, null, null,
                              0, default(FORMULATION_TYPE), null, null, contrast, null, null, null, null, null, null, null, null, null, null);
            // The calculation-only type is also written to SampleType as an int, after the factory
            // call.
            targetSample.SampleType = (int)COLORIMETRY_SAMPLE_TYPE.ColorimetricCalculationOnly;
            // This attaches the target sample that SetSubstrate later requires, so any Result
            // built here can take a substrate.
            newResult.SetTargetSample(targetSample);

            return newResult;
        }

        /// <summary>
        /// Builds a template from a colorant set. The formulation and combinatorics blocks come
        /// from the set, with an empty visibility list, and the calculation and expert blocks are
        /// empty. Template data is null, so CreateEmpty's default is kept. Thickness is the set's
        /// DefaultThickness, or the sub-industry default when that is null. Contrast is 0.
        /// </summary>
        public Result Create(ColorantSet colorantSet)
        {
            return Create(colorantSet.Name,
                          colorantSet.Oid,
                          SubIndustryTypeSafe.FromGuid(colorantSet.SubIndustryOid),
                          calculationParametersFactory.CreateEmpty(),
                          formulationParametersFactory.Create(colorantSet),
                          combinatoricsParametersFactory.Create(colorantSet, Array.Empty<Ingredient_UserGroup_Price>()),
                          expertSystemParametersFactory.CreateEmpty(),
                          null,
                          colorantSet.DefaultThickness ?? SubIndustryTypeSafe.FromGuid(colorantSet.SubIndustryOid).DefaultThickness,
                          0);
        }

        /// <summary>
        /// This throws ArgumentNullException for either null argument. A Result without a target
        /// sample gets a NullReferenceException instead, because the substrate is stored on the
        /// sample and not on the Result.
        /// </summary>
        public void SetSubstrate(Result colormatchTemplate, Substrate substrate)
        {
            if (colormatchTemplate == null)
            {
                throw new ArgumentNullException(nameof(colormatchTemplate));
            }
            if (substrate == null)
            {
                throw new ArgumentNullException(nameof(substrate));
            }
            if (colormatchTemplate.TargetSample == null)
            {
                throw new NullReferenceException($"No target sample defined, cannot attach substrate!");
            }
            colormatchTemplate.TargetSample.SetSubstrate(substrate);
        }

        /// <summary>
        /// Each recipe block goes through its To… mapping extension. The combinatorics mapping
        /// receives the five sub-factories it uses to rebuild groups, ingredients, attached
        /// ingredients, sum limits and list data. Template data is null, so the default from
        /// CreateEmpty is kept.
        /// </summary>
        public Result Create(string name,
                             Guid colorantSetOid,
                             SubIndustryTypeSafe subIndustry,
                             JobMeasurementRecipe jobMeasurementRecipe,
                             double thicknessInMm,
                             double contrast)
        {
            NullCheck(jobMeasurementRecipe, nameof(jobMeasurementRecipe));

            return Create(name,
                          colorantSetOid,
                          subIndustry,
                          jobMeasurementRecipe.CalculationParameters.ToCalculationParameters(),
                          jobMeasurementRecipe.FormulationParameters.ToFormulationParameters(),
                          jobMeasurementRecipe.CombinatoricsParameters.ToCombinatoricsParameters(combiParamIngredientGroupFactory,
                                                                                                 combiParamIngredientFactory,
                                                                                                 combiParamAttachedIngredientFactory,
                                                                                                 sumLimitsFactory,
                                                                                                 ingredientCombiListDataFactory),
                          jobMeasurementRecipe.ExpertSystemParameters.ToExpertSystemParameters(),
                          null,
                          thicknessInMm,
                          contrast);
        }

        /// <summary>
        /// Every null block argument means keep the default that CreateEmpty built. A supplied
        /// block replaces that default as the same object, without copying.
        /// </summary>
        public Result Create(string name,
                             Guid colorantSetOid,
                             SubIndustryTypeSafe subIndustry,
                             CalculationParameters calculationParameters,
                             FormulationParameters formulationParameters,
                             CombinatoricsParameters combinatoricsParameters,
                             ExpertSystemParameters expertSystemParameters,
                             ColormatchTemplateData colormatchTemplateData,
                             double thicknessInMm,
                             double contrast)
        {
            // The caller's thickness and contrast go only into the target sample and the default
            // calculation block. A supplied calculation block needs the contrast reapplied below.
            var newJobResult = CreateEmpty(name, colorantSetOid, subIndustry, thicknessInMm, contrast);

            if (calculationParameters != null)
            {
                newJobResult.CalculationParameters = calculationParameters;
                // Replacing the block would drop the TargetContrast set in CreateEmpty, so it is
                // written again onto the supplied object itself. For example, contrast 0.5
                // overwrites whatever TargetContrast that object held before.
                newJobResult.CalculationParameters.TargetContrast = contrast;
            }
            if (formulationParameters != null)
            {
                newJobResult.FormulationParameters = formulationParameters;
            }
            if (combinatoricsParameters != null)
            {
                newJobResult.CombinatoricsParameters = combinatoricsParameters;
            }
            if (expertSystemParameters != null)
            {
                newJobResult.ExpertSystemParameters = expertSystemParameters;
            }
            // Supplied template data is used as given, so its name and Oid may differ from the
            // Result's. The default is tied to the Result's own name and Oid.
            if (colormatchTemplateData != null)
            {
                newJobResult.TemplateData = colormatchTemplateData;
            }

            return newJobResult;
        }
    }
}
