/*
 * Builds recipe Result entities: first sequences from a template, colorant set, standard and
 * samples, and follow-up sequences derived from a previous Result. The public first-sequence entry
 * points either build CombinatoricsParameters through combinatoricsParametersFactory or take them
 * as given. They then validate their inputs, or for the template-driven path take thickness and
 * substrate from the template's target sample, before one private builder fills in every field.
 * CreateNextSequence stands apart from that chain: it copies most values from the previous Result,
 * keeps its Oid and increments Sequence. Failed checks throw ApplicationException, most with
 * messages prefixed "Recipe Factory Validation".
 */
namespace Selratia.Biz.Factories.JobAggregate
{
    using System;
    using System.Text;
    using Auth.Infrastructure.Extensions;
    using Selratia.Domain.Abstractions.Tracking;
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.ColorantSetAggregate;
    using Selratia.Domain.DbEntities.JobAggregate;
    using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
    using Selratia.Domain.DbEntities.SampleAggregate;
    using Ingredient = Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient;
    using Selratia.Domain.Interfaces.Biz.AppState;
    using Selratia.Domain.Interfaces.Factory;
    using Selratia.Domain.Interfaces.Services;
    using Domain.Computation;
    using Framework.Architecture;

    public class RecipeSequenceFactory : EntityFactoryBase<Result>, IRecipeSequenceFactory
    {
        /// <summary>
        /// dateTimeAdapter supplies the UTC timestamps and colibriClaimsPrincipalProvider the user
        /// for follow-up sequences; first sequences take the user id as an argument instead.
        /// </summary>
        private readonly IDateTimeAdapter dateTimeAdapter;
        private readonly IStandardFactory standardFactory;
        private readonly IReportSettingsRelationFactory reportSettingsRelationFactory;
        private readonly ICombinatoricsParametersFactory combinatoricsParametersFactory;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        public RecipeSequenceFactory(IDateTimeAdapter dateTimeAdapter, IStandardFactory standardFactory, IReportSettingsRelationFactory reportSettingsRelationFactory, ICombinatoricsParametersFactory combinatoricsParametersFactory, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            this.dateTimeAdapter = dateTimeAdapter;
            this.standardFactory = standardFactory;
            this.reportSettingsRelationFactory = reportSettingsRelationFactory;
            this.combinatoricsParametersFactory = combinatoricsParametersFactory;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        /// <summary>
        /// Derives combinatorics parameters from the template's parameters together with the given
        /// colorant set, then follows the template-target path, so the template must carry a target
        /// sample with a substrate and a thickness.
        /// </summary>
        public Result CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(string name, string memo, Result template, ColorantSet colorantSet, string userId, Standard standard, Sample predictedSample)
        {
            var combinatoricsParameters = combinatoricsParametersFactory.Create(template.CombinatoricsParameters, colorantSet);
            return CreateFirstSequence(name, memo, template, colorantSet, combinatoricsParameters, userId, standard, predictedSample);
        }
        
        /// <summary>
        /// Same path as the colorant-set variant, except that combinatorics parameters are built
        /// from the template's parameters alone; colorantSet is still validated and attached to the
        /// result.
        /// </summary>
        public Result CreateFirstSequenceWithCombinatoricsParametersFromTemplate(string name, string memo, Result template, ColorantSet colorantSet, string userId, Standard standard, Sample predictedSample)
        {
            var combinatoricsParameters = combinatoricsParametersFactory.Create(template.CombinatoricsParameters);
            return CreateFirstSequence(name, memo, template, colorantSet, combinatoricsParameters, userId, standard, predictedSample);
        }
        
        /// <summary>
        /// The caller supplies creation date, thickness, substrate, lifecycle status and recipe
        /// type, so the template's target sample is not consulted; combinatorics come from the
        /// template plus the colorant set, and everything passes the full predicted-sample
        /// validation.
        /// </summary>
        public Result CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(string name, string memo, DateTime creationDate, Result template, ColorantSet colorantSet, string userId, double absoluteThickness, Substrate substrate, Standard standard, Sample predictedSample, RESULT_LIFECYCLE_STATUS lifecycleStatus, RECIPE_TYPE recipeType, Sample physicalSample = null)
        {
            var combinatoricsParameters = combinatoricsParametersFactory.Create(template.CombinatoricsParameters, colorantSet);
            return CreateFirstSequenceWithPredictedSample(name, memo, creationDate, template, colorantSet, combinatoricsParameters, userId, absoluteThickness, substrate, standard, predictedSample, lifecycleStatus, recipeType, physicalSample);
        }

        /// <summary>
        /// Fills the explicit arguments from the template's target sample: its thickness becomes
        /// the absolute thickness and its substrate the result's substrate. It also passes the
        /// current UTC time as creation date, FORMULATION status, SYSTEM_GENERATED type and no
        /// physical sample.
        /// </summary>
        private Result CreateFirstSequence(string name, string memo, Result template, ColorantSet colorantSet, CombinatoricsParameters combinatoricsParameters, string userId, Standard standard, Sample predictedSample)
        {
            // These checks run before the shared validation because the values they guard are read
            // below; without the thickness check, a missing value would fail on .Value with a less
            // specific InvalidOperationException.
            if (template.TargetSample == null)
            {
                throw new ApplicationException("A target is required to initialize recipe if no substrate is provided.");
            }
            if (template.TargetSample.Substrate == null)
            {
                throw new ApplicationException("Missing substrate in target from template.");
            }
            if (!template.TargetSample.Thickness.HasValue)
            {
                throw new ApplicationException("Missing thickness in target of template.");
            }
            return CreateFirstSequenceWithPredictedSample(name, memo, dateTimeAdapter.UtcNow, template, colorantSet, combinatoricsParameters, userId, template.TargetSample.Thickness.Value, template.TargetSample.Substrate, standard, predictedSample, RESULT_LIFECYCLE_STATUS.FORMULATION, RECIPE_TYPE.SYSTEM_GENERATED, null);
        }
        
        public Result CreateFirstSequenceWithPredictedSample(string name, string memo, DateTime creationDate, Result template, ColorantSet colorantSet, CombinatoricsParameters combinatoricsParameters, string userId, double absoluteThickness, Substrate substrate, Standard standard, Sample predictedSample, RESULT_LIFECYCLE_STATUS lifecycleStatus, RECIPE_TYPE recipeType, Sample physicalSample = null, RESULT_TYPE? resultType = null)
        {
            // Order matters: the colorant set and predicted sample are null-checked before
            // ValidateIngredients, which enumerates both without checks of its own. Each check
            // throws at once, so a call reports only the first failing input.
            ValidateName(name);
            ValidateTemplate(template);
            ValidateColorantSet(colorantSet);
            // resultType only affects validation: COLORTOL_RELATED skips the substrate
            // requirement, while the default null still requires a substrate. The created Result's
            // ResultType is RECIPE in every case.
            if (resultType != RESULT_TYPE.COLORTOL_RELATED)
            {
                ValidateSubstrate(substrate);
            }
            ValidateStandard(standard);
            ValidateAbsoluteThickness(absoluteThickness);
            ValidatePredictedSample(predictedSample);

            ValidateIngredients(colorantSet, predictedSample, physicalSample);

            return CreateFirstSequence(name, memo, creationDate, template, colorantSet, combinatoricsParameters, userId, absoluteThickness, substrate, standard, lifecycleStatus, recipeType, predictedSample, physicalSample);
        }

        /// <summary>
        /// For recipes without a predicted sample: ingredient checks are skipped, a substrate is
        /// required, and both the predicted and physical samples are passed as null, so
        /// ColorPreview ends up null.
        /// </summary>
        public Result CreateFirstSequenceWithoutPredictedSample(string name, string memo, DateTime creationDate, Result template, ColorantSet colorantSet, CombinatoricsParameters combinatoricsParameters, string userId, double absoluteThickness, Substrate substrate, Standard standard, RESULT_LIFECYCLE_STATUS lifecycleStatus, RECIPE_TYPE recipeType)
        {
            ValidateName(name);
            ValidateTemplate(template);
            ValidateColorantSet(colorantSet);

            ValidateSubstrate(substrate);

            ValidateStandard(standard);
            ValidateAbsoluteThickness(absoluteThickness);

            return CreateFirstSequence(name, memo, creationDate, template, colorantSet, combinatoricsParameters, userId, absoluteThickness, substrate, standard, lifecycleStatus, recipeType, null, null);
        }

        /// <summary>
        /// Shared builder that expects its callers to have validated the inputs; it performs no
        /// checks of its own and assigns every field of a new Result.
        /// </summary>
        private Result CreateFirstSequence(string name, string memo, DateTime creationDate, Result template, ColorantSet colorantSet, CombinatoricsParameters combinatoricsParameters, string userId, double absoluteThickness, Substrate substrate, Standard standard, RESULT_LIFECYCLE_STATUS lifecycleStatus, RECIPE_TYPE recipeType, Sample predictedSample, Sample physicalSample)
        {
            var result = Create();

            result.SetStandardSample(standard);

            // The target sample is produced through standardFactory from the standard and then
            // overridden: it is marked SAMPLE_TYPE.Target and given the requested thickness and
            // substrate.
            result.SetTargetSample(standardFactory.Copy(standard));
            result.TargetSample.SampleType = (int)SAMPLE_TYPE.Target;
            result.TargetSample.Thickness = absoluteThickness;
            result.TargetSample.SetSubstrate(substrate);

            result.SetPredictedSample(predictedSample);
            result.SetPhysicalSample(physicalSample);

            // First sequences start at 1; CreateNextSequence counts up from the previous value.
            result.Sequence = 1;

            result.ResultType = (int)RESULT_TYPE.RECIPE;

            result.Name = name;
            // A null memo is stored as an empty string.
            result.Memo = string.IsNullOrEmpty(memo) ? "" : memo;

            result.IndustryOid = template.IndustryOid;
            result.SubIndustryOid = template.SubIndustryOid;
            result.SetColorantSet(colorantSet);

            // The light is the global illuminant, not a value taken from the template.
            result.LightBlob = ColorimetryGlobals.ILLUMINANT;

            result.LifecycleStatus = (int)lifecycleStatus;

            // Apart from combinatorics, which the entry points built, the parameter blobs are
            // assigned directly from the template.
            result.TemplateData = template.TemplateData;
            result.CombinatoricsParameters = combinatoricsParameters;
            result.FormulationParameters = template.FormulationParameters;
            result.CalculationParameters = template.CalculationParameters;
            result.ExpertSystemParameters = template.ExpertSystemParameters;

            reportSettingsRelationFactory.CreateOrUpdate(template.ReportSettingsRelation, result, nameof(Result));

            // CreationDate is caller-supplied and may lie in the past, while ModificationDate is
            // the current UTC time.
            result.CreationDate = creationDate;
            result.ModificationDate = dateTimeAdapter.UtcNow;
            result.ColibriUser = userId;

            // The physical sample's preview wins when both samples are present. With only a
            // predicted sample, its preview is used, and with neither the preview is null.
            result.ColorPreview = physicalSample != null ? physicalSample.ColorPreview : predictedSample?.ColorPreview;

            // Bookkeeping fields reset to empty or zero defaults, and UsePhysSampleInCorrection is
            // set to true even when no physical sample is attached.
            result.ResultCode = "";
            result.Category = "";
            result.SortOrder = 0;
            result.UsePhysSampleInCorrection = true;
            result.RecipeType = recipeType;

            return result;
        }

        /// <summary>
        /// Creates the next sequence of an existing recipe. The result shares the previous Oid and
        /// is told apart by Sequence, e.g. a previous Sequence of 3 yields 4. Standard, target,
        /// parameters and classification carry over, the physical sample is the new one, and
        /// timestamps and user are taken fresh.
        /// </summary>
        public Result CreateNextSequence(Result previousSequence, Sample physicalSample)
        {
            var result = Create();

            result.Oid = previousSequence.Oid;
            result.Sequence = previousSequence.Sequence + 1;

            result.SetStandardSample(previousSequence.StandardSample);

            // The target is rebuilt through standardFactory from the previous target, and its
            // substrate is reattached explicitly after a null check on the previous target's
            // substrate.
            result.SetTargetSample(standardFactory.Create(previousSequence.TargetSample));
            Check.ArgumentNullCheck(previousSequence.TargetSample.Substrate, $"{nameof(previousSequence.TargetSample)}.{nameof(previousSequence.TargetSample.Substrate)}", nameof(CreateNextSequence));
            result.TargetSample.SetSubstrate(previousSequence.TargetSample.Substrate);

            result.SetPhysicalSample(physicalSample);

            result.ResultType = (int)RESULT_TYPE.RECIPE;

            result.Name = previousSequence.Name;
            result.Memo = string.IsNullOrEmpty(previousSequence.Memo) ? "" : previousSequence.Memo;
            
            result.FolderOid = previousSequence.FolderOid;
            result.IndustryOid = previousSequence.IndustryOid;
            result.SubIndustryOid = previousSequence.SubIndustryOid;
            
            // When the colorant set navigation is not loaded, only its Oid is carried over, which
            // keeps the reference.
            if (previousSequence.ColorantSet != null)
            {
                result.SetColorantSet(previousSequence.ColorantSet);
            }
            else
            {
                result.ColorantSetOid = previousSequence.ColorantSetOid;
            }

            result.LightBlob = ColorimetryGlobals.ILLUMINANT;

            result.LifecycleStatus = previousSequence.LifecycleStatus;

            result.TemplateData = previousSequence.TemplateData;
            result.CombinatoricsParameters = previousSequence.CombinatoricsParameters;
            result.FormulationParameters = previousSequence.FormulationParameters;
            result.CalculationParameters = previousSequence.CalculationParameters;
            result.ExpertSystemParameters = previousSequence.ExpertSystemParameters;

            reportSettingsRelationFactory.CreateOrUpdate(previousSequence.ReportSettingsRelation, result, nameof(Result));

            // Both timestamps are the current UTC time, read in two separate calls.
            result.CreationDate = dateTimeAdapter.UtcNow;
            result.ModificationDate = dateTimeAdapter.UtcNow;
            // The user comes from the current claims principal supplied by
            // colibriClaimsPrincipalProvider, not from a parameter.
            result.ColibriUser = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();

            // Unlike the first-sequence builder, the preview comes only from the new physical
            // sample, with no fallback to a predicted sample.
            result.ColorPreview = physicalSample.ColorPreview;

            result.ResultCode = "";
            result.Category = "";
            result.SortOrder = 0;
            result.UsePhysSampleInCorrection = true;
            result.RecipeType = previousSequence.RecipeType;

            return result;
        }

        /// <summary>
        /// Collects every ingredient from the predicted sample, and from the physical sample when
        /// one is given, that is missing from the colorant set. It then throws once, with one line
        /// per offending ingredient. Solvent, AdditionalPigment and AdditionalBinder types are
        /// exempt. Example: a recipe with a set colorant, a solvent outside the set and colorant X
        /// outside the set yields a single line, for X.
        /// </summary>
        private static void ValidateIngredients(ColorantSet colorantSet, Sample? predictedSample, Sample? physicalSample)
        {
            var ingredientsDictionary = GetIngredientsDictionary(colorantSet);


            var foundError = false;
            var sb = new StringBuilder();
            foreach (var solidRecipe in predictedSample.SolidRecipes)
            {
                if (!ingredientsDictionary.ContainsKey(solidRecipe.IngredientOid))
                {
                    if (solidRecipe.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.Solvent &&
                        solidRecipe.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.AdditionalPigment &&
                        solidRecipe.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.AdditionalBinder)

                    {
                        sb.AppendLine($"Recipe Factory Validation: Ingredient '{solidRecipe.IngredientName}' from Predicted Sample cannot be found in Colorant Set referenced in template (hint: remove solvent and technical binder from recipe prior to save).");
                        foundError = true;
                    }
                }
            }

            // The physical sample is optional, so its ingredients are checked only when one is
            // passed.
            if (physicalSample != null)
            {
                foreach (var solidRecipe in physicalSample.SolidRecipes)
                {

                    if (!ingredientsDictionary.ContainsKey(solidRecipe.IngredientOid))
                    {
                        if (solidRecipe.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.Solvent &&
                            solidRecipe.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.AdditionalPigment &&
                            solidRecipe.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.AdditionalBinder)
                        {
                            sb.AppendLine($"Recipe Factory Validation: Ingredient '{solidRecipe.IngredientName}' from Physical Sample cannot be found in Colorant Set referenced in template (hint: remove solvent and technical binder from recipe prior to save).");
                            foundError = true;
                        }
                    }
                }
            }

            if (foundError)
            {
                throw new ApplicationException(sb.ToString());
            }
        }

        /// <summary>
        /// Indexes the colorant set's ingredients by Oid for lookup; Dictionary.Add throws
        /// ArgumentException if two entries share an ingredient Oid.
        /// </summary>
        private static System.Collections.Generic.Dictionary<Guid, Ingredient> GetIngredientsDictionary(ColorantSet colorantSet)
        {
            var ingredientsDictionary = new System.Collections.Generic.Dictionary<Guid, Ingredient>();
            foreach (var ingredient in colorantSet.ColorantSetIngredient)
            {
                ingredientsDictionary.Add(ingredient.Ingredient.Oid, ingredient.Ingredient);
            }

            return ingredientsDictionary;
        }


        private static void ValidatePredictedSample(Sample? predictedSample)
        {
            if (predictedSample == null)
            {
                throw new ApplicationException("Recipe Factory Validation: Predicted Sample is required to initialize recipe, it's where the recipe comes from.");
            }
        }

        private static void ValidateAbsoluteThickness(double absoluteThickness)
        {
            // The lower bound is inclusive: 0.0001 passes, while 0.00009, zero and any negative
            // thickness fail.
            if (absoluteThickness < 0.0001)
            {
                throw new ApplicationException("Recipe Factory Validation: Thickness must be >= 0.0001 .");
            }
        }

        private static void ValidateStandard(Standard? standard)
        {
            if (standard == null)
            {
                throw new ApplicationException("Recipe Factory Validation: Standard is required to initialize recipe.");
            }
        }

        private static void ValidateSubstrate(Substrate? substrate)
        {
            if (substrate == null)
            {
                throw new ApplicationException("Recipe Factory Validation: Substrate is required to initialize recipe.");
            }
        }

        private static void ValidateColorantSet(ColorantSet? colorantSet)
        {
            if (colorantSet == null)
            {
                throw new ApplicationException("Recipe Factory Validation: Colorant Set as part of template is required to initialize recipe.");
            }
        }

        private static void ValidateTemplate(Result? template)
        {
            if (template == null)
            {
                throw new ApplicationException("Recipe Factory Validation: Template is required to initialize recipe.");
            }
        }

        private static void ValidateName(string name)
        {
            // Null and empty names are rejected, but a whitespace-only name such as " " passes.
            if (string.IsNullOrEmpty(name))
            {
                throw new ApplicationException("Recipe Factory Validation: Recipe name must not be null or empty.");
            }
        }
    }
}
