/*
 * Converts sample recipes between solid amounts and batch amounts, works out batch additions
 * against a physical sample, turns amounts into multi-part user-unit strings, and prices predicted
 * recipes. The solids and batch methods take a sample, result, recipe or list, skip missing
 * entries and pass each sample to a single-sample method. That method hands inks to the ink
 * service, and sends paints and plastics through the wrapper and then the sub-formulation service.
 * The class keeps no mutable state of its own: calculation methods change the samples, recipes and
 * results they are given. Priced rows must already carry VolumetricContent when cost is asked for
 * volumetrically.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Specify.Domain.Models.ColorantSetAggregate; // muss rein, wegen IngredientType
using Selratia.Domain;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;

namespace Selratia.Computation.Formulation
{
    /// <summary>
    /// Holds only the four injected services. Results are written into the passed-in objects rather
    /// than returned, except for the two unit-conversion methods.
    /// </summary>
    public class FormulationService : IFormulationService
    {
        /// <summary>
        /// Used only at the end of the solids direction, after the industry-specific conversion,
        /// for every industry.
        /// </summary>
        private readonly IVolumetricGravimetricService volumetricGravimetricService;
        /// <summary>
        /// Does the post-processing steps for paints and plastics: PHR, percentage, shots, pigment
        /// ratio and tint strength.
        /// </summary>
        private readonly ISubFormulationService subFormulationService;
        /// <summary>
        /// Handles inks completely in both directions; the paints and plastics steps are never
        /// applied to ink samples.
        /// </summary>
        private readonly IInkFormulationService inkFormulationService;
        /// <summary>
        /// Performs the core solids/batch conversion for paints and plastics, in the direction
        /// given by its CalcMode argument.
        /// </summary>
        private readonly ISeFormulationWrapper seFormulationWrapper;

        public FormulationService(IVolumetricGravimetricService volumetricGravimetricService, ISubFormulationService subFormulationService, IInkFormulationService inkFormulationService, ISeFormulationWrapper seFormulationWrapper)
        {
            this.volumetricGravimetricService = volumetricGravimetricService;
            this.subFormulationService = subFormulationService;
            this.inkFormulationService = inkFormulationService;
            this.seFormulationWrapper = seFormulationWrapper;
        }

        /// <summary>
        /// Factory method which creates a new PartiualFormulation instance with the given parameters.
        /// </summary>
        /// <param name="industryOid">The OID of the industry to create formulation in.</param>
        /// <param name="solventName">Name of the solvent.</param>
        /// <param name="technicalBinderName">Name of the technical binder.</param>
        /// <param name="coatingTypeEnum">The coating type.</param>
        /// <returns>
        /// The PartialFormulation instance based on the provided parameters.
        /// </returns>
        public IPartialFormulation CreatePartialFormulation(Guid industryOid, string solventName, string technicalBinderName, CoatingTypeEnum coatingTypeEnum)
        {
            return new PartialFormulation(industryOid, solventName, technicalBinderName, coatingTypeEnum);
        }

        public virtual IPartialFormulation CreatePartialFormulation(ICommonColorantSetPreview colorantSet, CoatingTypeEnum coatingTypeEnum)
        {
            // Throws before any member of the colorant set is read.
            Check.ArgumentNullCheck(colorantSet, "colorantSet", "CreatePartialFormulation");

            // A colorant set with no industry OID falls back to paints and coatings.
            return CreatePartialFormulation(colorantSet.IndustryOid ?? INDUSTRY_GUID.PAINTS_COATINGS, colorantSet.GetSolventName(), colorantSet.GetTechnicalBinderName(), coatingTypeEnum);
        }

        public void CalculateBatch(IPartialFormulation thisFormulation, Result result)
        {
            // The four slots of a result are passed as one array; any of them may be null, and the
            // list overload skips those.
            CalculateBatch(thisFormulation, new[] { result.PhysicalSample, result.PredictedSample, result.StandardSample, result.TargetSample }, result.FormulationParameters, result.CalculationParameters.Volumetric);
        }

        /// <summary>
        /// Forwards directly; the null sample and empty-recipe checks happen in the single-sample
        /// method.
        /// </summary>
        public void CalculateBatch(IPartialFormulation thisFormulation, Sample sample, FormulationParameters formulationParameters, bool volumetric)
        {
            CalculateBatchForSingleSample(thisFormulation, sample, formulationParameters, volumetric);
        }

        public void CalculateBatch(IPartialFormulation thisFormulation, IList<Sample> samples, FormulationParameters formulationParameters, bool volumetric)
        {
            foreach (var sample in samples)
            {
                // Null samples are skipped, so a result with only some samples filled still works.
                if (sample != null)
                {
                    CalculateBatchForSingleSample(thisFormulation, sample, formulationParameters, volumetric);
                }
            }
        }

        public void CalculateBatch(IPartialFormulation thisFormulation, Recipe recipe)
        {
            // A null recipe is a no-op. Otherwise each result is processed with its own
            // formulation and calculation parameters.
            if (recipe == null)
            {
                return;
            }

            foreach (var result in recipe.Results)
            {
                CalculateBatch(thisFormulation, result);
            }
        }

        public void CalculateBatch(IPartialFormulation thisFormulation, IList<IntermediateResult> intermediateResults, FormulationParameters formulationParameters, bool volumetric)
        {
            foreach (var intermediateResult in intermediateResults)
            {
                // The null-conditional chain skips entries that lack a recipe or a predicted
                // sample; only the predicted sample is converted.
                if (intermediateResult?.Recipe?.PredictedSample != null)
                {
                    CalculateBatchForSingleSample(thisFormulation, intermediateResult.Recipe.PredictedSample, formulationParameters, volumetric);
                }
            }
        }

        public void CalculateBatchForSingleSample(IPartialFormulation thisFormulation, ISamplePoco sampleRow, FormulationParameters fP, bool isVolumetric)
        {
            // A null sample or one without solid rows leaves nothing to convert. This also
            // guarantees that the paints/plastics path below has at least one row when it is
            // entered.
            if (sampleRow?.GetOrderedSolidRecipes() == null || sampleRow.GetOrderedSolidRecipes().Count == 0)
            {
                return;
            }

            if (INDUSTRY_GUID.INKS == thisFormulation.IndustryOid)
            {
                // The final argument is passed as null on this path.
                this.inkFormulationService.CalculateBatchForSingleSampleForInks(thisFormulation, sampleRow, fP, isVolumetric, null);
                return;
            }
            
            if (INDUSTRY_GUID.PAINTS_COATINGS == thisFormulation.IndustryOid || INDUSTRY_GUID.PLASTICS == thisFormulation.IndustryOid)
            {
                CalculateBatchForSingleSampleForPaintsAndPlastic(sampleRow, fP, isVolumetric);
                return;
            }

            // Any other industry throws here. The solids direction instead only skips its industry
            // step and still runs the volumetric conversion.
            throw new ArgumentOutOfRangeException("IndustryOid", thisFormulation.IndustryOid, "Unknown Industry!");
        }

        private void CalculateBatchForSingleSampleForPaintsAndPlastic(ISamplePoco sampleRow, FormulationParameters fP, bool isVolumetric)
        {
            // The wrapper runs first in Solids2Batch mode, so every per-type step below works on
            // the batch amounts it has produced.
            seFormulationWrapper.Calculate(CalcMode.Solids2Batch, sampleRow, fP, isVolumetric);

            // The ordered rows are copied into an array once. All later steps, and the carrier
            // rename of element 0, act on the same row objects.
            var solidRowSetPreview = sampleRow.GetOrderedSolidRecipes().ToArray();

            var formulationType = fP.GetFormulationTypeOrDefault();

            switch (formulationType)
            {
                case FORMULATION_TYPE.Weight:

                    // PHR and percentage are each computed only when enabled and when the batch
                    // size for the type is set. The size is Weight for weight formulations,
                    // MasterBatchProduction for concentrate and masterbatch, and Volume for volume
                    // and shots.
                    if (fP.IsPhr)
                    {
                        if (fP.Weight != null)
                        {
                            subFormulationService.CalculatePhr(solidRowSetPreview, (double)fP.Weight, fP.IsBinderAndWhiteCombined);
                        }
                    }

                    if (fP.ShowPercentage)
                    {
                        if (fP.Weight != null)
                        {
                            subFormulationService.CalculatePercentage(solidRowSetPreview, (double)fP.Weight, AmountTypeEnum.Formulation);
                        }
                    }
                    break;
                case FORMULATION_TYPE.Concentrate:
                case FORMULATION_TYPE.Masterbatch:

                    if (fP.IsPhr)
                    {
                        if (fP.MasterBatchProduction != null)
                        {
                            // For concentrate and masterbatch the binder-and-white combined flag
                            // is always passed as false, whatever the parameters say.
                            subFormulationService.CalculatePhr(solidRowSetPreview, (double)fP.MasterBatchProduction, false);
                        }
                    }

                    if (fP.ShowPercentage)
                    {
                        if (fP.MasterBatchProduction != null)
                        {
                            subFormulationService.CalculatePercentage(solidRowSetPreview, (double)fP.MasterBatchProduction, AmountTypeEnum.Formulation);
                        }
                    }

                    // With a null carrier the lifted comparison is false, so only a non-empty
                    // carrier renames the first ordered row.
                    if (fP.MasterBatchCarrier?.Length > 0)
                    {
                        solidRowSetPreview[0].SetIngredientName(fP.MasterBatchCarrier);
                    }

                    break;
                case FORMULATION_TYPE.Volume:
                case FORMULATION_TYPE.Shots:

                    if (fP.IsPhr)
                    {
                        if (fP.Volume != null)
                        {
                            subFormulationService.CalculatePhr(solidRowSetPreview, (double)fP.Volume, fP.IsBinderAndWhiteCombined);
                        }
                    }

                    // Shot formulations always get the shot calculation and never the percentage
                    // step, even when ShowPercentage is set.
                    if (fP.GetFormulationTypeOrDefault() == FORMULATION_TYPE.Shots)
                    {
                        subFormulationService.CalculateShot(solidRowSetPreview, fP);
                    }
                    else if (fP.ShowPercentage)
                    {
                        if (fP.Volume != null)
                        {
                            subFormulationService.CalculatePercentage(solidRowSetPreview, (double)fP.Volume, AmountTypeEnum.Formulation);
                        }
                    }
                    break;
                case FORMULATION_TYPE.PigmentRatio:
                {
                    // Pigment-ratio formulations use no batch size; only the ratio conversion of
                    // the rows applies.
                    subFormulationService.Solids2PigmentRatio(solidRowSetPreview);
                }
                    break;
                // Other formulation types get no per-type post-processing, but tint strength below
                // still applies.
                default:
                    break;
            }

            // Tint strength is applied last, after every per-type step.
            // CalculateSolidsForSingleSample reverses it only after converting back to solids, so
            // the two directions mirror each other.
            if (fP.UseTintStrength)
            {
                subFormulationService.ApplyFormulationTintStrength(solidRowSetPreview, fP);
            }
        }
        public void CalculateSolids(IPartialFormulation thisFormulation, IList<Sample> samples, FormulationParameters fP, bool volumetric)
        {
            // A null list or null parameters is a no-op. Null samples inside the list are handled
            // by the single-sample method.
            if (samples == null || fP == null)
            {
                return;
            }

            foreach (var sample in samples)
            {
                CalculateSolidsForSingleSample(thisFormulation, sample, fP, volumetric);
            }
        }

        public void CalculateSolids(IPartialFormulation thisFormulation, Result result)
        {
            // Mirrors the batch overload for a result. Null slots in the array are skipped by the
            // single-sample method's own null check.
            CalculateSolids(thisFormulation, new[]{result.PhysicalSample, result.PredictedSample, result.StandardSample, result.TargetSample}, result.FormulationParameters, result.CalculationParameters.Volumetric);
        }

        public void CalculateSolids(IPartialFormulation thisFormulation, IList<IntermediateResult> intermediateResults, FormulationParameters fP, bool volumetric)
        {
            foreach (var intermediateResult in intermediateResults)
            {
                // Only each recipe's predicted sample is converted. A null predicted sample
                // returns early in the single-sample method.
                CalculateSolidsForSingleSample(thisFormulation, intermediateResult.Recipe.PredictedSample, fP, volumetric);
            }
        }

        public void CalculateSolidsForSingleSample(IPartialFormulation thisFormulation, ISamplePoco sample, FormulationParameters fP, bool volumetric)
        {
            if (sample == null)
            {
                return;
            }

            // Unlike the batch direction, an unknown industry does not throw. It falls through and
            // only gets the volumetric conversion.
            if (INDUSTRY_GUID.INKS == thisFormulation.IndustryOid)
            {
                this.inkFormulationService.CalculateSolidsForSingleSampleForInks(thisFormulation, sample, fP, volumetric, null);
            }
            else if (INDUSTRY_GUID.PAINTS_COATINGS == thisFormulation.IndustryOid || INDUSTRY_GUID.PLASTICS == thisFormulation.IndustryOid)
            {
                CalculateSolidsForSingleSampleForPaintsAndPlastics(sample, fP, volumetric);

                // Tint strength is reversed after the batch-to-solids conversion, undoing the
                // Apply step done at the end of the batch direction.
                if (fP.UseTintStrength)
                {
                    subFormulationService.ReverseFormulationTintStrength(sample.GetOrderedSolidRecipes(), fP);
                }
            }

            // Runs for every non-null sample regardless of industry, after the solids have been
            // recomputed.
            volumetricGravimetricService.FromSolidsToVolumetricContent(sample);
        }

        private void CalculateSolidsForSingleSampleForPaintsAndPlastics(ISamplePoco sample, FormulationParameters fP, bool volumetric)
        {
            // This reads FormulationType directly, not the defaulted value. A null type therefore
            // goes through the wrapper and not the pigment-ratio path.
            if (fP.FormulationType == FORMULATION_TYPE.PigmentRatio)
            {
                subFormulationService.PigmentRatio2Solids(sample.GetOrderedSolidRecipes());
            }
            else
            {
                // The same wrapper as the batch direction, run in the reverse mode.
                seFormulationWrapper.Calculate(CalcMode.Batch2Solids, sample, fP, volumetric);
            }
        }

        #region NamingContention
        /// <summary>
        /// The same corrected recipe is reused on every iteration, so each call starts from the
        /// amounts and additions the previous call left.
        /// </summary>
        public void CalculateBatchAddition(IHasIndustryOid thisFormulation, ICollection<Sample> physicalSamples, Sample correctedRecipe, FormulationParameters fP)
        {
             foreach (var physicalSample in physicalSamples)
             {
                 CalculateBatchAddition(thisFormulation, physicalSample, correctedRecipe, fP);
             }
        }

        // ReSharper disable once FunctionComplexityOverflow
        public void CalculateBatchAddition(IHasIndustryOid thisFormulation, Sample physicalSample, Sample correctedRecipe, FormulationParameters fP)
        {
            // Manually changed recipes are never recalculated. This is checked before the physical
            // sample's null check, and it assumes correctedRecipe is non-null.
            if (correctedRecipe.ManuallyChanged == true)
            {
                return;
            }

            Check.ArgumentNullCheck(physicalSample, "physicalSample", "CalculateBatchAddition");

            // The addition type selects between the plain difference mode below and the scaling
            // mode that follows it.
            var batchCalculationMode = fP.GetBatchAdditionType();

            // Paints and plastics always use the Formulation amount. Inks use the amount chosen by
            // the ink display type, and other industries throw.
            var amountTypeEnum = GetAmountTypeEnum(thisFormulation, fP);
            // Difference mode: for each corrected row, addition = corrected − physical amount of
            // the same ingredient. Example: corrected 5, physical 3 gives addition 2. With
            // corrected 2 and physical 3 the addition is clamped to 0 and the amount is raised to
            // 3. An ingredient absent from the physical sample gets its whole amount as addition.
            if (BATCH_ADDITION_TYPE.OLD_NEW_COLORANT == batchCalculationMode)
            {
                foreach (var solidRow in correctedRecipe.SolidRecipes)
                {
                    var ingredientOid = solidRow.IngredientOid;

                    var isFinished = false;
                    // The inner loop does not break, so if the physical sample lists an ingredient
                    // twice the last match wins.
                    foreach (var physicalSampleSolidRow in physicalSample.SolidRecipes)
                    {
                        if (ingredientOid == physicalSampleSolidRow.IngredientOid)
                        {
                            var addition = solidRow.GetAmount(amountTypeEnum) - physicalSampleSolidRow.GetAmount(amountTypeEnum);
                            solidRow.SetAddition(addition, amountTypeEnum);
                            isFinished = true;

                            if (solidRow.GetAddition(amountTypeEnum) < 0)
                            {
                                solidRow.SetAddition(0, amountTypeEnum);

                                // ReSharper disable once RedundantAssignment
                                var calcAmount = physicalSampleSolidRow.GetAmount(amountTypeEnum);

                                solidRow.SetAmount(calcAmount, amountTypeEnum);
                            }
                        }
                    }

                    if (!isFinished)
                    {
                        var solidRowAmount = solidRow.GetAmount(amountTypeEnum);
                        solidRow.SetAddition(solidRowAmount, amountTypeEnum);
                    }
                }

                // Returning here keeps difference mode from applying the scaling and dosage
                // warnings below.
                return;
            }


            // Scaling mode: the corrected recipe is scaled up by a factor so that no matched
            // ingredient falls below its physical amount. The additions are then computed as in
            // difference mode.
            var correctionFactor = 0d;
            var highestDifferenceFactor = 0d;
            var targetValueOfReferenceIngredient = 0d;
            var totalRecipeDosage = 0d;
            // This flag starts true and stays true only while every row is fixed, so after the
            // loop it means all rows are fixed. An empty recipe leaves it true. The next flag is
            // true if at least one row is fixed.
            var anyIsFixed = true;
            var anyIsFix = false;
            foreach (var solidRow in correctedRecipe.SolidRecipes)
            {
                if (anyIsFixed)
                {
                    anyIsFixed = solidRow.IsFixed == true;
                }

                if (!anyIsFix)
                {
                    anyIsFix = solidRow.IsFixed == true;
                }

                var ingredientOid = solidRow.IngredientOid;

                var amount = solidRow.GetAmount(amountTypeEnum);

                // Only rows with a positive corrected amount take part. For the first physical row
                // with the same ingredient, the ratio physical/corrected is computed; the largest
                // ratio becomes the scale factor. Example: corrected 2, physical 3 gives 1.5, and
                // scaling by 1.5 brings the row up to 3.
                if (amount > 0)
                {
                    foreach (var pSolidRow in physicalSample.SolidRecipes)
                    {
                        if (ingredientOid == pSolidRow.IngredientOid)
                        {
                            var pAmount = pSolidRow.GetAmount(amountTypeEnum);

                            // Sums the physical amounts of all matched ingredients. This sum is
                            // the denominator of the dosage factor checked after scaling.
                            targetValueOfReferenceIngredient += pAmount;
                            var differenceFactor = pAmount / amount;
                            if (differenceFactor > highestDifferenceFactor)
                            {
                                highestDifferenceFactor = differenceFactor;
                            }

                            if (Math.Abs(correctionFactor) < 1e-07)
                            {
                                correctionFactor = differenceFactor;
                            }

                            break;
                        }
                    }
                }
            }

            if (anyIsFixed)
            {
                // When all rows are fixed, the factor restarts at 1. Only rows where the corrected
                // amount is below a positive physical amount can raise it, so the factor never
                // drops below 1. Example: rows 4/3 and 2/3 give max(1, 1.5) = 1.5.
                highestDifferenceFactor = 1;

                foreach (var correctedRow in correctedRecipe.SolidRecipes)
                {
                    var ingredientOid = correctedRow.IngredientOid;
                    foreach (var psr in physicalSample.SolidRecipes)
                    {
                        if (ingredientOid == psr.IngredientOid)
                        {
                            var differenceFactor = psr.GetAmount(amountTypeEnum) / correctedRow.GetAmount(amountTypeEnum);
                            if (correctedRow.GetAmount(amountTypeEnum) < psr.GetAmount(amountTypeEnum) &&
                                psr.GetAmount(amountTypeEnum) > 0 && correctedRow.GetAmount(amountTypeEnum) > 0)
                            {
                                if (differenceFactor > highestDifferenceFactor)
                                {
                                    highestDifferenceFactor = differenceFactor;
                                }
                            }
                        }
                    }
                }
            }

            // At least one fixed row in an absolute batch correction disables scaling entirely.
            // This overrides any factor found above.
            if (anyIsFix && fP.BatchCalculationMode.HasValue && fP.BatchCalculationMode.Value.IsAbsoluteBatchCorrection())
            {
                highestDifferenceFactor = 1;
            }

            // The factor stays 0 only when no row matched with a positive amount and not all rows
            // were fixed. The recipe and its warnings are then left unchanged.
            if (highestDifferenceFactor > 0)
            {
                foreach (var csr in correctedRecipe.SolidRecipes)
                {
                    var ingredientOid = csr.IngredientOid;
                    // Every row is scaled, including ingredients not present in the physical
                    // sample. The dosage total is taken from the scaled amount before any clamping
                    // raises it.
                    csr.SetAmount(csr.GetAmount(amountTypeEnum) * highestDifferenceFactor, amountTypeEnum);

                    totalRecipeDosage += csr.GetAmount(amountTypeEnum);
                    var isFinished = false;
                    foreach (var physicalSampleSolidRow in physicalSample.SolidRecipes)
                    {
                        // Null physical rows are skipped in this loop.
                        if (physicalSampleSolidRow == null)
                        {
                            continue;
                        }

                        if (ingredientOid == physicalSampleSolidRow.IngredientOid)
                        {
                            // Same clamping as difference mode: a negative addition becomes 0 and
                            // the amount is raised to the physical amount.
                            csr.SetAddition(csr.GetAmount(amountTypeEnum) - physicalSampleSolidRow.GetAmount(amountTypeEnum), amountTypeEnum);
                            isFinished = true;
                            if (csr.GetAddition(amountTypeEnum) < 0)
                            {
                                csr.SetAddition(0, amountTypeEnum);
                                // ReSharper disable once RedundantAssignment
                                var calcAmount = physicalSampleSolidRow.GetAmount(amountTypeEnum);

                                csr.SetAmount(calcAmount, amountTypeEnum);
                            }
                        }
                    }

                    if (!isFinished)
                    {
                        var calcAmount = csr.GetAmount(amountTypeEnum);
                        csr.SetAddition(calcAmount, amountTypeEnum);
                    }
                }

                // Existing warnings are parsed first. Dosage warnings are only added when none are
                // present yet, so an earlier warning is never joined by these.
                var warnings = KeyValuePairs.FromSerialString(correctedRecipe.SeWarning);

                if (warnings.Count == 0)
                {
                    // Ratio of the scaled recipe total to the matched physical total. Example: 12
                    // / 4 = 3 adds "not recommended", and 40 / 4 = 10 adds "not possible". A
                    // factor of 2 or less, allowing a tiny tolerance, adds nothing, and at most
                    // one of the two warnings is added.
                    correctionFactor = totalRecipeDosage / targetValueOfReferenceIngredient;

                    if (correctionFactor > 2.0000001 && correctionFactor < 10)
                    {
                        warnings.Put("DOSAGE_WARNING_CORRECTION_NOT_RECOMMENDED", LiteralsResx.WARNING, LiteralsResx.CORRECTION_NOT_RECOMMENDED);
                    }

                    if (correctionFactor >= 10)
                    {
                        warnings.Put("DOSAGE_WARNING_CORRECTION_NOT_POSSIBLE", LiteralsResx.WARNING, LiteralsResx.CORRECTION_NOT_POSSIBLE);
                    }
                }

                // Written back on every scaling pass, even when no warning was added.
                correctedRecipe.SeWarning = warnings.ToSerialString();
            }
        }

        private static AmountTypeEnum GetAmountTypeEnum(IHasIndustryOid thisFormulation, FormulationParameters fP)
        {
            // The display type is only consulted for inks. Paints and plastics return before it is
            // used.
            var inkDisplayType = fP.GetInkDisplayTypeOrDefault();
            return GetAmountTypeEnum(thisFormulation.IndustryOid, inkDisplayType);
        }

        private static AmountTypeEnum GetAmountTypeEnum(Guid industryGuid, INK_DISPLAY_TYPE inkDisplayType)
        {
            // Paints and plastics ignore the ink display type completely.
            if (INDUSTRY_GUID.PLASTICS == industryGuid || INDUSTRY_GUID.PAINTS_COATINGS == industryGuid)
            {
                return AmountTypeEnum.Formulation;
            }

            if (INDUSTRY_GUID.INKS == industryGuid)
            {
                switch (inkDisplayType)
                {
                    case INK_DISPLAY_TYPE.QC:
                        return AmountTypeEnum.AmountQC;
                    case INK_DISPLAY_TYPE.PRODUCTION:
                        return AmountTypeEnum.AmountPrd;
                    case INK_DISPLAY_TYPE.QC_AND_PRODUCTION:
                        return AmountTypeEnum.AmountQcPrd;
                    default:
                        // Inks with a display type outside the three known ones throw rather than
                        // falling back.
                        throw new ArgumentOutOfRangeException(nameof(inkDisplayType), inkDisplayType, "Unknown Ink Display Type.");
                }
            }

            throw new ArgumentOutOfRangeException(nameof(industryGuid), industryGuid, "Unknown Industry GUID");
        }

        /// <summary>
        /// Builds a display string for an amount in up to three unit parts, such as a whole unit
        /// and a sub-unit. Each part gets its own prefix and suffix, and only the last part is
        /// rounded and shown with decimals.
        /// </summary>
        public string ConvertToUserUnits(
            double amountToConvert, 
            FORMULATION_TYPE formulationType, 
            double ingredientDensity, 
            IFormulationParametersUnitsReadonly initializedUnitsRow, 
            string formatString)
        {
            // Types other than weight and volume get the raw number, before the zero check, so a
            // zero is shown as a number and not as a dash.
            if (formulationType != FORMULATION_TYPE.Volume && formulationType != FORMULATION_TYPE.Weight)
            {
                return amountToConvert.ToString(formatString);
            }

            // Amounts within 1e-07 of zero are shown as a single dash.
            if (Math.Abs(amountToConvert) < 1e-07)
            {
                return "-";
            }

            if (initializedUnitsRow == null)
            {
                return amountToConvert.ToString(formatString);
            }

            var dosageString = string.Empty;

            // The sign is carried only by this prefix. The value itself is converted as an
            // absolute value, so the fraction arithmetic below never sees a negative number.
            if (amountToConvert < 0)
            {
                dosageString = "- ";
            }

            var digits = initializedUnitsRow.DecimalsOfLastUnit;
            var roundOff = initializedUnitsRow.RoundOff;
            // Any rounding type other than Normal rounds the last part to a multiple of RoundOff
            // instead of to DecimalsOfLastUnit decimals.
            var useRoundOff = initializedUnitsRow.GetRoundingType() != FormulationUnitRoundingType.Normal;

            var valueForUnitString = Math.Abs(amountToConvert) * initializedUnitsRow.UnitFactor;

            valueForUnitString = GetWeightVolumeConvertedAmount(valueForUnitString, formulationType, ingredientDensity, initializedUnitsRow);

            // A density below the threshold makes the conversion return -1, which ends up here and
            // is reported as too low a density.
            if (valueForUnitString < 0)
            {
                return LiteralsResx.DENSITY_TOO_LOW;
            }

            // A following multiplier of 1 means there is no further part, so this part is the last
            // and carries the rounded remainder. Example: value 1.75 with Fraction1 = 1 and
            // Fraction2 = 16 gives "1", then 0.75 × 16 = 12 as the last part.
            var isLast = Math.Abs(initializedUnitsRow.GetFraction2OrDefault() - 1) < 1e-07;

            KeyValuePair<string, double> stringifiedFraction;
            stringifiedFraction = GetStringifiedFraction(valueForUnitString * initializedUnitsRow.GetFraction1OrDefault(), initializedUnitsRow.Prefix1,
                initializedUnitsRow.Suffix1, initializedUnitsRow.GetShowIfZero1OrDefault(), isLast, roundOff, digits, useRoundOff);

            var dosageFractionString = dosageString + stringifiedFraction.Key;
            if (isLast)
            {
                return dosageFractionString;
            }

            isLast = Math.Abs(initializedUnitsRow.GetFraction3OrDefault() - 1) < 1e-07;

            // The remainder of the previous part, not the full value, is multiplied into the next
            // unit.
            stringifiedFraction = GetStringifiedFraction(stringifiedFraction.Value * initializedUnitsRow.GetFraction2OrDefault(), initializedUnitsRow.Prefix2,
                initializedUnitsRow.Suffix2, initializedUnitsRow.GetShowIfZero2OrDefault(), isLast, roundOff, digits, useRoundOff);

            dosageFractionString += stringifiedFraction.Key;

            if (isLast)
            {
                return dosageFractionString;
            }

            // The third part is always treated as last, whatever Fraction3's successor would be.
            stringifiedFraction = GetStringifiedFraction(stringifiedFraction.Value * initializedUnitsRow.GetFraction3OrDefault(), initializedUnitsRow.Prefix3,
                initializedUnitsRow.Suffix3, initializedUnitsRow.GetShowIfZero3OrDefault(), true, roundOff, digits, useRoundOff);

            return dosageFractionString + stringifiedFraction.Key;

        }

        /// <summary>
        /// Converts only across unit kinds. A volume amount shown in a weight unit is multiplied by
        /// density, and a weight amount shown in a volume unit is divided by it. Example: 10 with
        /// density 1.2 gives 12 or about 8.33. Matching kinds return the amount unchanged, and a
        /// density below 1e-07 returns -1.
        /// </summary>
        public double GetWeightVolumeConvertedAmount(double amountToConvert, FORMULATION_TYPE formulationType, double ingredientDensity, IFormulationParametersUnitsReadonly initializedUnitsRow)
        {
            if (formulationType == FORMULATION_TYPE.Volume && initializedUnitsRow.GetUnitType() == FORMULATION_TYPE.Weight)
            {
                if (ingredientDensity < 1e-07)
                {
                    return -1;
                }

                amountToConvert *= ingredientDensity;
            }
            else if (formulationType == FORMULATION_TYPE.Weight && initializedUnitsRow.GetUnitType() == FORMULATION_TYPE.Volume)
            {
                if (ingredientDensity < 1e-07)
                {
                    return -1;
                }

                amountToConvert /= ingredientDensity;
            }

            return amountToConvert;
        }

        /// <summary>
        /// A non-last part takes the integer part, truncated by the int cast, and passes the
        /// fractional rest on. The last part rounds and passes on 0.
        /// </summary>
        private KeyValuePair<string, double> GetStringifiedFraction(double remainingValue, string prefix, string suffix, bool showIfZero, bool isLast, double roundOff, int digits, bool useRoundOff)
        {
            if (!isLast)
            {
                var number = (int)remainingValue;
                var rest = remainingValue - number;
                return new KeyValuePair<string, double>(GetUnitPartString(prefix, number, suffix, showIfZero), rest);
            }

            var valueForNotLastFraction = digits;
            var digitsForCalc = digits;

            if (useRoundOff && roundOff > 1E-10)
            {
                // Rounding to a RoundOff step divides by the step, rounds to an integer and
                // multiplies back. Example: 0.37 with step 0.25 gives 1.48, then 1, then 0.25. The
                // number of shown decimals is the length of the step's invariant string minus two,
                // so "0.25" gives 2.
                remainingValue /= roundOff;
                digitsForCalc = 0;
                var numberString = roundOff.ToString("0.########################", CultureInfo.InvariantCulture);
                if (numberString.Contains(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator))
                {
                    valueForNotLastFraction = numberString.ToCharArray().Length - 2;
                }
                else
                {
                    valueForNotLastFraction = 0;
                }
            }
            else
            {
                // Without step rounding the factor is 1, so the amount is simply rounded to
                // DecimalsOfLastUnit decimals.
                roundOff = 1;
            }

            // in great cases 15 9s or 15 0s the further round function does not work why?
            remainingValue = Math.Round(remainingValue, 10, MidpointRounding.AwayFromZero);

            // The earlier 10-decimal rounding removes binary noise, for example 2.4999999999999996
            // becomes 2.5. Rounding away from zero then gives 3 instead of 2.
            var amount = Math.Round(remainingValue, digitsForCalc, MidpointRounding.AwayFromZero) * roundOff;

            // A zero last part is hidden unless the units row asks to show zeros.
            if (amount < 1e-07 && !showIfZero)
            {
                return new KeyValuePair<string, double>(string.Empty, 0);
            }

            // The "N" format uses the current culture, including group separators, while the step
            // length above is measured in the invariant culture.
            return new KeyValuePair<string, double>(prefix + amount.ToString("N" + valueForNotLastFraction) + suffix, 0);
        }

        private string GetUnitPartString(string prefix, int value, string suffix, bool showIfZero)
        {
            // A zero integer part is hidden unless the units row asks to show zeros.
            if (value == 0 && !showIfZero)
            {
                return string.Empty;
            }

            return prefix + value.ToString() + suffix;
        }

        #endregion



        // ReSharper disable once FunctionComplexityOverflow
        public void CalculateCost(IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices, ColorantSet colorantSet, FormulationParameters formulationParameters, List<IntermediateResult> intermediateResults, bool requireAbsoluteCost, bool isVolumetric)
        {
            // Passes no dictionary, so per-row costs are not collected.
            CalculateCost(ingredientPrices, colorantSet, formulationParameters, intermediateResults, null, requireAbsoluteCost, isVolumetric);
        }

        public void CalculateCost(IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices, ColorantSet colorantSet, FormulationParameters formulationParameters, List<IntermediateResult> intermediateResults, IDictionary<Guid, double> absoluteCostPerSolidRecipeRows, bool requireAbsoluteCost, bool isVolumetric)
        {
            // A null list is a no-op. formulationParameters is read without a check, so it must be
            // non-null.
            if (intermediateResults == null)
            {
                return;
            }
            var isInks = false;
            var isLabs = false;
            var isShotFormulation = false;
            var shotCorrection = 1d;
            var isPaintStick = false;


            // The formulation type selects the pricing rule. Weight, concentrate and masterbatch
            // use the paints rule, volume uses the ink rule, shots use the ink rule times the shot
            // correction, and pigment ratio uses the paint-stick rule. A null or unknown type is
            // priced as -1.
            if (formulationParameters.FormulationType != null)
            {
                switch (formulationParameters.FormulationType.Value)
                {
                    case FORMULATION_TYPE.Weight:
                    case FORMULATION_TYPE.Concentrate:
                    case FORMULATION_TYPE.Masterbatch:
                        break;
                    case FORMULATION_TYPE.Volume:
                        isInks = true;
                        break;
                    case FORMULATION_TYPE.Shots:
                        // shot size in mg --> cc --> g
                        shotCorrection = formulationParameters.ShotVolume / 1000.0 / formulationParameters.ShotFraction; // -> in g
                        isInks = true;
                        isShotFormulation = true;
                        break;
                    case FORMULATION_TYPE.PigmentRatio:

                        isPaintStick = true;
                        break;
                    default:
                        isLabs = true;
                        break;
                }
            }
            else
            {
                isLabs = true;
            }

            // Each intermediate result is priced from its predicted sample. Price, ProductionCost,
            // CostPerUnit and NormalizedProductionCost are all written.
            foreach (var intermediateResult in intermediateResults)
            {
                var solidRowSetPreview = intermediateResult.Recipe.PredictedSample;

                var cost = 0d;
                var volumetricCost = 0d;
                var total = 0d;

                if (isLabs)
                {
                    // No pricing takes place here. The total stays 0, so the normalized cost below
                    // also becomes -1.
                    cost = -1;
                    volumetricCost = -1;
                }
                else
                {
                    Ingredient baseIngredient = null;
                    double basePrice = 0;

                    // Rows are priced in Sequence order. This matters because only rows after the
                    // first base ingredient get the base-price share.
                    var sampleRecipes = solidRowSetPreview.SolidRecipes.OrderBy(i => i.Sequence).ToArray();

                    var commonSolids = 0d;
                    if (isPaintStick)
                    {
                        // For paint sticks, the concentrations of all rows other than base, common
                        // solid and blacklist items form the denominator of each ingredient's cost
                        // share. Example: colorants at 30 and 20 give 50.
                        foreach (var solidRow in sampleRecipes)
                        {
                            if (solidRow.IngredientType != IngredientType.Base &&
                                solidRow.IngredientType != IngredientType.CommonSolid &&
                                solidRow.IngredientType != IngredientType.ParticleBlacklistItem)
                            {
                                commonSolids += solidRow.Concentration ?? 0;
                            }
                        }
                    }

                    foreach (var solidRow in sampleRecipes)
                    {
                        // Rows whose ingredient is not in the colorant set are skipped. They add
                        // neither cost nor total.
                        var item = colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == solidRow.IngredientOid);

                        if (item == null)
                        {
                            continue;
                        }

                        var ingredient = item.Ingredient;

                        // A missing formulation concentration is written back to the row as 0, so
                        // this pass changes the sample.
                        if (solidRow.FormulationConcentration == null) solidRow.FormulationConcentration = 0;

                        total += (double)solidRow.FormulationConcentration;

                        double ingredientPrice = 0;

                        // The price comes from the user-group entry when it has a price, otherwise
                        // from the ingredient's global price, and is 0 when neither is set.
                        var ingredientPriceForCustomerColorantSet = GetIngredientUserGroupPrice(ingredientPrices, ingredient);

                        if (ingredientPriceForCustomerColorantSet != null && ingredientPriceForCustomerColorantSet.Price != null)
                        {
                            ingredientPrice = (double)ingredientPriceForCustomerColorantSet.Price;
                        }
                        else if (ingredient.GlobalPrice != null)
                        {
                            ingredientPrice = (double)ingredient.GlobalPrice;
                        }

                        // Only the first base ingredient in sequence order is remembered, with its
                        // price.
                        if (baseIngredient == null && ingredient.IngredientType == IngredientType.Base)
                        {
                            baseIngredient = ingredient;
                            basePrice = ingredientPrice;
                        }

                        var tempCost = 0d;

                        // Volumetric pricing needs VolumetricContent on every matched row and
                        // throws as soon as one lacks it.
                        if (isVolumetric)
                        {
                            if (solidRow.VolumetricContent == null)
                            {
                                throw new InvalidOperationException("solidRow.VolumetricContent requested but was null!");
                            }
                        }

                        double tempVolumetricCost;
                        // The percentage base is volumetric content in volumetric mode, otherwise
                        // the concentration, with a null concentration counted as 0.
                        var percComVol = isVolumetric ? solidRow.VolumetricContent.Value : solidRow.Concentration ?? 0;

                        // paint stick calculation should only be done using concentration -> acceptable for now
                        if (isPaintStick)
                        {
                            // In volumetric mode the price is multiplied by density, with 1 when
                            // the density is unknown. The volumetric cost is then percentage ×
                            // price / 100.
                            var priceG100G = isVolumetric ? (ingredientPrice * (ingredient.Density ?? 1)) : ingredientPrice;
                            tempVolumetricCost = percComVol * priceG100G / 100d;

                            if (ingredient.IngredientType != IngredientType.Base)
                            {
                                // Each non-base row costs its share of the denominator times the
                                // price. Example: 30 of 50 at price 10 gives 6. Base rows add only
                                // volumetric cost.
                                tempCost = (percComVol / commonSolids) * priceG100G;
                            }
                        }
                        else
                        {
                            if (isInks)
                            {
                                // Ink cost is price × density × formulation concentration, and
                                // shots also multiply by the shot correction.
                                var densityKg = ingredientPrice * ingredient.Density.Value;

                                if (isShotFormulation)
                                {
                                    tempCost = solidRow.FormulationConcentration.Value * shotCorrection * densityKg;
                                }
                                else
                                {
                                    tempCost = solidRow.FormulationConcentration.Value * densityKg;
                                }
                            }
                            else // labs / plastics / paints / coatings
                            {
                                // After a base has been seen, a non-base row's unit price mixes
                                // its own price and the base price by IngredientConc. Example:
                                // IngredientConc 40, price 20, base 5 gives 0.4 × 20 + 0.6 × 5 =
                                // 11 per unit of formulation concentration. Rows before the base,
                                // and base rows themselves, use their plain price.
                                var ingredientPriceBaseAfterBase = 1d;

                                var baseIngredientPercentageToAdd = 0d;

                                if (baseIngredient != null && baseIngredient != ingredient && ingredient.IngredientType != IngredientType.Base)
                                {
                                    ingredientPriceBaseAfterBase = solidRow.IngredientConc.Value / 100;
                                    baseIngredientPercentageToAdd = (1 - ingredientPriceBaseAfterBase) * basePrice;
                                }

                                tempCost = solidRow.FormulationConcentration.Value * (ingredientPriceBaseAfterBase * ingredientPrice + baseIngredientPercentageToAdd);
                            }

                            var priceG100G = isVolumetric ? (ingredientPrice * (ingredient.Density ?? 1)) : ingredientPrice;
                            tempVolumetricCost = percComVol * priceG100G / 100d;
                        }

                        if (formulationParameters.ShowPercentage)
                        {
                            // Percentage display divides only the absolute cost, before it is
                            // stored per row. The volumetric cost is left as it is.
                            tempCost /= 100;
                        }

                        // for ingredient margins
                        if (absoluteCostPerSolidRecipeRows != null && !absoluteCostPerSolidRecipeRows.ContainsKey(solidRow.Oid))
                        {
                            absoluteCostPerSolidRecipeRows.Add(new KeyValuePair<Guid, double>(solidRow.Oid, tempCost));
                        }

                        cost += tempCost;
                        volumetricCost += tempVolumetricCost;
                    }

                    // Total sums formulation concentrations of priced rows only. A non-positive or
                    // non-finite total invalidates both costs.
                    if (total <= 0 || double.IsNaN(total) || double.IsInfinity(total))
                    {
                        cost = -1;
                        volumetricCost = -1;
                    }
                }

                // cost or volumetricCost may have invalid values
                if (cost > (double)decimal.MaxValue || cost < (double)decimal.MinValue || double.IsNaN(cost))
                {
                    cost = -1;
                }

                if (volumetricCost > (double)decimal.MaxValue || volumetricCost < (double)decimal.MinValue || double.IsNaN(volumetricCost))
                {
                    volumetricCost = -1;
                }

                // The flag decides which of the two costs becomes the sample's price.
                if (requireAbsoluteCost)
                {
                    solidRowSetPreview.Price = (decimal)cost;
                }
                else
                {
                    solidRowSetPreview.Price = (decimal)volumetricCost;
                }

                // this prices should be newer used, because all results contains the solid recipe sample data
                intermediateResult.ProductionCost = (decimal)cost;
                // Shows the volumetric cost per unit.
                intermediateResult.CostPerUnit = (decimal)volumetricCost;

                // Normalized cost is cost divided by the priced total. Example: 50 / 200 = 0.25.
                // It is -1 when either value is not positive.
                if (total > 0 && cost > 0)
                {
                     intermediateResult.NormalizedProductionCost = (decimal)(cost / total);
                }
                else
                {
                    intermediateResult.NormalizedProductionCost = -1;
                }
            }
        }

        private static Ingredient_UserGroup_Price GetIngredientUserGroupPrice(IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices, Ingredient ingredient)
        {
            // A null or empty list means no user-group price, so the caller falls back to the
            // global price.
            if (ingredientPrices == null || ingredientPrices.Count == 0)
            {
                return null;
            }

            // The first entry whose IngredientOid matches the ingredient's Oid wins.
            return ingredientPrices.FirstOrDefault(i => i.IngredientOid == ingredient.Oid);
        }
    }
}
