/*
 * Applies and reverts an ink film thickness adjustment on a sample through an injected subroutine,
 * and does nothing unless the formulation parameters enable a thickness definition. Adjusting
 * first stores on the sample a minimum relative thickness: the non-binder share of the solid
 * amounts. It then fills in a missing relative thickness in the definition and hands the work to
 * the subroutine. Last, it rebuilds the sample's warning string so that a thickness warning
 * appears only when a binder amount has gone negative. Reverting makes the same enable check and
 * default fill, then calls the subroutine's revert method. The public methods take the coating
 * type from the partial formulation and pass it to private overloads.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System.Linq;

namespace Selratia.Computation.Formulation
{
    public class InkFilmThicknessService : IInkFilmThicknessService
    {
        private readonly IInkFilmThicknessSubroutine inkFilmThicknessSubroutine;
        private readonly IColibriLoggerSingleton log;

        public InkFilmThicknessService(
            IColibriLoggerSingleton log,
            IInkFilmThicknessSubroutine inkFilmThicknessSubroutine
        )
        {
            this.log = log;
            this.inkFilmThicknessSubroutine = inkFilmThicknessSubroutine;
        }

        public void AdjustThickness(
            IPartialFormulation formulation,
            ISamplePoco sample,
            IFormulationParameters formulationParameters,
            AmountTypeEnum amountTypeEnum
        )
        {
            AdjustThickness(formulation.CoatingTypeEnum, sample, formulationParameters, amountTypeEnum);
        }

        private void AdjustThickness(
            CoatingTypeEnum coatingTypeEnum,
            ISamplePoco sample,
            IFormulationParameters formulationParameters,
            AmountTypeEnum amountTypeEnum
        )
        {
            if (!formulationParameters.GetUseThicknessDefinitionOrDefault())
                return;

            var thicknessDefinition = formulationParameters.GetThicknessDefinition();

            // A missing relative thickness counts as 1, meaning no change in thickness.
            var defaultRelativeThickness = thicknessDefinition.RelativeThickness ?? 1;
            double requestedRelativeThickness = defaultRelativeThickness;

            // This is computed before the subroutine runs, so it reflects the amounts before
            // adjustment.
            sample.TransientInkFilmThicknessMinimum = GetInkFilmThicknessMinimum(sample, amountTypeEnum);

            // The defaulted value is written back so the definition handed to the subroutine
            // always has a relative thickness.
            thicknessDefinition.RelativeThickness = requestedRelativeThickness;

            inkFilmThicknessSubroutine.AdjustInkFilmThickness(
                sample,
                amountTypeEnum,
                coatingTypeEnum,
                thicknessDefinition
            );

            // This stores the requested relative thickness from the definition, not a value read
            // back from the subroutine.
            sample.TransientInkFilmThickness = defaultRelativeThickness;

            // Any earlier thickness warning is deleted first, so a warning from a previous
            // adjustment does not remain once the binders are non-negative again.
            var kvp = KeyValuePairs.FromSerialString(sample.SeWarning);
            kvp.Delete("InkFilmThicknessWarning");
            sample.SeWarning = kvp.ToSerialString();

            foreach (var ingredient in sample
                .GetOrderedSolidRecipes()
                .Where(i => i.GetIngredientType() == IngredientType.Binder)
            )
            {
                if (ingredient.GetAmount(amountTypeEnum) < 0)
                {
                    // The message reports the minimum relative thickness rounded to four decimals,
                    // so the user can see how low the thickness may go.
                    string msg = $"{LiteralsResx.InkFilmThicknessAdjustmentCausedNegativeBinder} " +
                        string.Format(LiteralsResx.MinimumInkFilmThickness0Percent,
                        System.Math.Round(sample.TransientInkFilmThicknessMinimum,4));
                    log.Debug(msg);

                    kvp.Put("InkFilmThicknessWarning", LiteralsResx.WARNING, msg);
                    // The warning string is serialized again after each put, so the sample
                    // reflects every negative binder found.
                    sample.SeWarning = kvp.ToSerialString();
                }
            }
        }

        private static double GetInkFilmThicknessMinimum(
            ISamplePoco sample,
            AmountTypeEnum amountTypeEnum
        )
        {
            // Worked example: binder 30, pigment 50 and filler 20 give (50 + 20) / 100 = 0.7.
            double relativeInkFilmThicknessMinimum = sample
                .GetOrderedSolidRecipes()
                .Where(i => i.GetIngredientType() != IngredientType.Binder)
                .Sum(i => i.GetAmount(amountTypeEnum))
            /
            sample
                .GetOrderedSolidRecipes()
                .Sum(i => i.GetAmount(amountTypeEnum));

            return relativeInkFilmThicknessMinimum;
        }

        public void RevertThicknessAdjustment(
            IPartialFormulation formulation,
            ISamplePoco sample,
            IFormulationParameters formulationParameters,
            AmountTypeEnum amountTypeEnum
        )
        {
            RevertThicknessAdjustment(formulation.CoatingTypeEnum, sample, formulationParameters, amountTypeEnum);
        }

        private void RevertThicknessAdjustment(
            CoatingTypeEnum coatingTypeEnum,
            ISamplePoco sample,
            IFormulationParameters formulationParameters,
            AmountTypeEnum amountTypeEnum
        )
        {
            if (!formulationParameters.GetUseThicknessDefinitionOrDefault())
                return;
            
            var thicknessDefinition = formulationParameters.GetThicknessDefinition();

            // The same default of 1 and write-back as in the adjust path, so the revert call sees
            // the same definition value.
            var defaultRelativeThickness = thicknessDefinition.RelativeThickness ?? 1;
            double requestedRelativeThickness = defaultRelativeThickness;

            thicknessDefinition.RelativeThickness = requestedRelativeThickness;

            inkFilmThicknessSubroutine.RevertInkFilmThicknessAdjustment(
                sample,
                amountTypeEnum,
                coatingTypeEnum,
                thicknessDefinition
            );
        }
    }
}
