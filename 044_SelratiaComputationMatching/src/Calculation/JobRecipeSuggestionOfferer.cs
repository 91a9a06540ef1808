/*
 * Runs a combinatorics recipe-suggestion calculation for a job. It resolves the sub-industry from
 * the colorant set and builds a colormatch template from the job recipe, with a thickness fallback
 * chain. It then turns the physical measurement into a sample and the target measurement into a
 * standard, both with the colorant set's amount type, and converts the job substrate. All of these
 * go to the recipe-suggestion service, whose awaited output is returned.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tuples;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Computation.Matching.Calculation
{
    public class JobRecipeSuggestionOfferer : IJobRecipeSuggestionOfferer
    {
        private readonly IColormatchTemplateFactory colormatchTemplateFactory;
        private readonly ISampleFactory sampleFactory;
        private readonly IStandardFactory standardFactory;
        private readonly ISubstrateFactory substrateFactory;
        private readonly IRecipeSuggestionBizService recipeSuggestionBizService;

        public JobRecipeSuggestionOfferer(IColormatchTemplateFactory colormatchTemplateFactory, ISampleFactory sampleFactory, IStandardFactory standardFactory, ISubstrateFactory substrateFactory, IRecipeSuggestionBizService recipeSuggestionBizService)
        {
            this.colormatchTemplateFactory = colormatchTemplateFactory;
            this.sampleFactory = sampleFactory;
            this.standardFactory = standardFactory;
            this.substrateFactory = substrateFactory;
            this.recipeSuggestionBizService = recipeSuggestionBizService;
        }

        public async Task<CombinatoricsOutputData> DoCombinatoricsCalculationsAsync(JobMeasurement target, JobMeasurement physical, JobSubstrate jobSubstrate, JobMeasurementRecipe template, ColorantSet colorantSet, bool keepZeroAmountIngredients, DELTA_TYPE deltaType, string recipeNamePrefix, string? recipeSavePathSchemaOverride, CancellationToken cancellationToken)
        {
            var subindustry = SubIndustryTypeSafe.FromGuid(colorantSet.SubIndustryOid);

            // The template takes its colorant set Oid from the job recipe, not from colorantSet.
            // Thickness falls back from the physical measurement to the colorant set default to
            // the sub-industry default, so a null at both earlier steps still yields a value.
            var resultTemplate = this.colormatchTemplateFactory.Create("", template.ColorantSetOid, subindustry, template, physical.Thickness ?? colorantSet.DefaultThickness ?? subindustry.DefaultThickness, template.CalculationParameters.TargetContrast);

            var sample = this.sampleFactory.Create(physical, colorantSet.GetAmountType().Enum);
            var statndard = this.standardFactory.Create(target, colorantSet.GetAmountType().Enum);

            var substrate = this.substrateFactory.CreateSubstrate(jobSubstrate);

            // A fixed 300 is passed to the service together with the caller's flags, the name
            // prefix, the optional save-path override and the cancellation token.
            // ConfigureAwait(false) lets the continuation run without returning to the captured
            // context.
            return await this.recipeSuggestionBizService.DoCombinatoricsCalculationsAsync(resultTemplate, sample, statndard, substrate, 300, keepZeroAmountIngredients, deltaType, recipeNamePrefix, recipeSavePathSchemaOverride, cancellationToken).ConfigureAwait(false);
        }
    }
}
