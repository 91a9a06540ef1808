/*
 * Rescales a sample's solid recipe amounts for a relative ink film thickness and records that
 * thickness on the sample. AdjustInkFilmThickness and RevertInkFilmThicknessAdjustment each turn
 * the thickness definition into a scaling factor. They pass it to ScaleNewAmounts, which
 * multiplies every ingredient that is neither a colorant nor a solid filler by that factor. The
 * amount this frees or consumes is handed back to the colorants and fillers, so their combined
 * share absorbs the change. Ratios within each of those two groups come from the sub-formulation
 * service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Computation.Formulation
{
    public class ColibriInkFilmThicknessSubroutine : IInkFilmThicknessSubroutine
    {
        /// <summary>
        /// Smallest accepted scaling factor, and the threshold below which the combined colorant
        /// and filler amount counts as zero.
        /// </summary>
        private const double Tolerance = 1e-07;

        private readonly IColibriLoggerSingleton log;

        private readonly ISubFormulationService subFormulationService;

        public ColibriInkFilmThicknessSubroutine(
            IColibriLoggerSingleton log,
            ISubFormulationService subFormulationService)
        {
            this.log = log;
            this.subFormulationService = subFormulationService;
        }

        public void RevertInkFilmThicknessAdjustment(ISamplePoco sample, AmountTypeEnum amountTypeEnum, CoatingTypeEnum coatingTypeEnum, ThicknessDefinition thicknessDefinition)
        {
            var amountType = AmountType.FromEnum(amountTypeEnum);
            // A missing RelativeThickness counts as 1, giving factor 1. The factor here works out
            // to the thickness itself (1 / (1 / t)), so t = 2 doubles the scaled amounts. t = 0
            // gives 1 / infinity = 0, which ScaleNewAmounts rejects.
            var newThickness = thicknessDefinition.RelativeThickness.GetValueOrDefault(1);
            var oldThickness = 1 / newThickness;
            var factor = 1 / oldThickness;
            ScaleNewAmounts(((ISampleWithSolidRecipes)sample).GetOrderedSolidRecipes(), factor, amountType.Enum);
            sample.TransientInkFilmThickness = newThickness;
            log.DebugFormat("Reverted the ink film thickness adjustment of Sample to new value of {0} by using a factor of {1}.", sample.TransientInkFilmThickness, factor);
        }

        public void AdjustInkFilmThickness(ISamplePoco sample, AmountTypeEnum amountTypeEnum, CoatingTypeEnum coatingTypeEnum, ThicknessDefinition thicknessDefinition)
        {
            var amountType = AmountType.FromEnum(amountTypeEnum);
            var newThickness = thicknessDefinition.RelativeThickness.GetValueOrDefault(1);
            var oldThickness = 1 / newThickness;
            // The adjust direction uses the reciprocal of the thickness: t = 2 gives factor 0.5. t
            // = 0 gives infinity, which ScaleNewAmounts rejects.
            var factor = oldThickness;
            ScaleNewAmounts(((ISampleWithSolidRecipes)sample).GetOrderedSolidRecipes(), factor, amountType.Enum);
            sample.TransientInkFilmThickness = newThickness;
            log.DebugFormat("Adjusted ink film thickness of Sample to new value of {0} by using a factor of {1}.", sample.TransientInkFilmThickness, factor);
        }

        public void ScaleNewAmounts(IReadOnlyCollection<ISolidRecipe> solidRecipes, double factor, AmountTypeEnum amountType)
        {
            // Validation runs before any recipe is modified, so an invalid factor leaves every
            // amount unchanged.
            if (factor < Tolerance || double.IsNaN(factor) || double.IsInfinity(factor))
            {
                throw new ArgumentException("Invalid factor: " + factor);
            }

            var pigments = new List<ISolidRecipe>();
            var fillers = new List<ISolidRecipe>();
            var totalAmount = 0.0;
            var captivatedAmount = 0.0;
            var totalPigments = 0.0;
            var totalFillers = 0.0;

            foreach (var recipe in solidRecipes)
            {
                var amount = recipe.GetAmount(amountType);
                totalAmount += amount;

                if (recipe.GetIngredientType() == IngredientType.Colorant)
                {
                    totalPigments += amount;
                    pigments.Add(recipe);
                }
                else if (recipe.GetIngredientType() == IngredientType.FillerSolid)
                {
                    totalFillers += amount;
                    fillers.Add(recipe);
                }
                else
                {
                    // Only ingredients outside the colorant and filler groups are scaled directly.
                    // Their new total is what is subtracted from the original total below.
                    var newAmount = amount * factor;
                    captivatedAmount += newAmount;
                    recipe.SetAmount(newAmount, amountType);
                }
            }

            // Ratios are read after the loop, but colorants and fillers were not modified in it,
            // so the ratios reflect their original amounts.
            var pigmentsRatios = GetRatios(amountType, pigments);
            var fillersRatio = GetRatios(amountType, fillers);

            var remainingAmount = totalAmount - captivatedAmount;
            var solidPigmentsAmount = totalPigments + totalFillers;

            // Colorants and fillers split the remaining amount by their prior share. For example,
            // with binder 50, colorant 30, filler 20 and factor 0.5: binder becomes 25, remaining
            // is 75, the ratio is 0.6, so colorants share 45 and fillers 30. With no colorant or
            // filler amount, everything goes to colorants.
            var pigmentRatio = solidPigmentsAmount < Tolerance ? 1 : totalPigments / solidPigmentsAmount;

            var remainingPigmentAmount = remainingAmount * pigmentRatio;
            var remainingFillerAmount = remainingAmount - remainingPigmentAmount;

            for (var i = 0; i < pigments.Count; i++)
            {
                pigments[i].SetAmount(remainingPigmentAmount * pigmentsRatios[i], amountType);
            }

            for (var i = 0; i < fillers.Count; i++)
            {
                fillers[i].SetAmount(remainingFillerAmount * fillersRatio[i], amountType);
            }
        }

        private List<double> GetRatios(AmountTypeEnum amountType, IReadOnlyCollection<ISolidRecipe> filler)
        {
            var amounts = filler.Select(i => i.GetAmount(amountType)).ToList();
            return subFormulationService.GetRatiosInternal(filler, amounts);
        }
    }
}
