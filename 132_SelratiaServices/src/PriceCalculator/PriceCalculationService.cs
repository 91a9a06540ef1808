/*
 * Calculates the price of a tinted product from a price list, a can, a prefilled recipe and a
 * dispensed recipe, and reports each problem as an error through an IProgress sink.
 * CalculateStatic runs the steps in order: IsValid checks the inputs, GetPricesAndAmountsInRecipe
 * turns each recipe line into an amount and a unit price in the target quantity unit, and the
 * dispensed paste cost per unit is worked out. A price group is then looked up by collection or
 * shade, or by cost range. The group price or the derived per-unit cost is combined with the can
 * price, and ApplyDealerMargin adds the margins when they are set. Calculate is the instance entry
 * point that forwards to the static method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Framework.Entities;
using Selratia.ImportExportTools;
using Selratia.Localization.Abstractions;
using Selratia.Specify;

namespace Selratia.Services.PriceCalculator
{
    public class PriceCalculationService : IPriceCalculationService
    {
        /// <summary>
        /// Sums amount times price over all lines; for example 0.2 at 50 plus 0.1 at 20 gives 12.
        /// An empty sequence gives 0.
        /// </summary>
        private static decimal CalcTotalPrice(IEnumerable<IngredientAmountPrice> pasteAmountPrices)
        {
            var sum = default(decimal);
            foreach (var item in pasteAmountPrices)
                sum += item.Amount * item.Price;
            return sum;
        }

        /// <summary>
        /// Divides the summed cost of the given lines by a separately supplied amount, so the
        /// caller decides which amount the cost is spread over. A zero amount throws
        /// DivideByZeroException, so the caller checks it first.
        /// </summary>
        private static decimal CalcAveragePricePerUnit(IEnumerable<IngredientAmountPrice> pasteAmountPrices, decimal amountInCostUnit)
        {
            return CalcTotalPrice(pasteAmountPrices) / amountInCostUnit;
        }

        /// <summary>
        /// Converts a price between the two formulation types using density. Going from gravimetric
        /// to volumetric multiplies by density: 10 per gravimetric unit at density 1.25 becomes
        /// 12.5 per volumetric unit. Every other unequal pair divides by density. Density must be
        /// non-zero, which IsValid enforces for recipe lines.
        /// </summary>
        private static decimal GetPricePerTargetUnit(decimal priceValue, PriceCalculationFormulationType sourceUnitEnum, PriceCalculationFormulationType targetUnitEnum, decimal density)
        {
            if (targetUnitEnum == sourceUnitEnum) return priceValue;

            if (targetUnitEnum == PriceCalculationFormulationType.Volumetric && sourceUnitEnum == PriceCalculationFormulationType.Gravimetric)
                return priceValue * density;
            return priceValue * (1 / density);
        }

        /// <summary>
        /// Converts an amount in the opposite direction to GetPricePerTargetUnit, so that amount
        /// times price stays the same. For example, 2 gravimetric units at density 1.25 become 1.6
        /// volumetric units; any other unequal pair multiplies by density.
        /// </summary>
        private static decimal GetAmountInTargetUnit(decimal amount, PriceCalculationFormulationType sourceUnitEnum, PriceCalculationFormulationType targetUnitEnum, decimal density)
        {
            if (targetUnitEnum == sourceUnitEnum) return amount;

            if (targetUnitEnum == PriceCalculationFormulationType.Volumetric && sourceUnitEnum == PriceCalculationFormulationType.Gravimetric)
                return amount * (1 / density);
            return amount * density;
        }

        private static decimal CalcTotalAmount(IEnumerable<IngredientAmountPrice> pastesWithPrices)
        {
            return pastesWithPrices.Sum(i => i.Amount);
        }

        /// <summary>
        /// Returns an empty result when validation fails and null when the total amount is not
        /// positive or the price list has no ingredient prices. It returns a partly filled result
        /// when the chosen price group has no price; otherwise it returns a full result.
        /// </summary>
        public static CalculationResult CalculateStatic(PriceCalculationParameters parameters, IList<IngredientCodeAmountTuple> prefilledRecipe, IList<IngredientCodeAmountTuple> dispensedRecipe, IProgress<ProgressInformation> progress)
        {
            // A handler-less Progress instance stands in for a null sink, so every later Report
            // call can run without null checks.
            if (progress == null) progress = new Progress<ProgressInformation>();

            if (!IsValid(parameters, prefilledRecipe, dispensedRecipe, progress))
            {
                // already reported by IsValid
                return new CalculationResult();
            }

            var calculationAlgorithm = parameters.PriceList.CalculationAlgorithmEnum;

            // With the LookupPriceGroup algorithm the collection or shade lookup runs first. If it
            // finds nothing, the cost-range lookup below can still pick a group.
            PriceGroup priceGroup = null;
            if (calculationAlgorithm == PriceCalculationAlgorithm.LookupPriceGroup)
            {
                priceGroup = GetPriceGroupByCollectionOrShade(parameters.PriceList, parameters.ColorantSet, parameters.Collection, parameters.Shade);
            }

            // Case CAN price
            var canPrice = parameters.PriceList.CanPrices.FirstOrDefault(i => i.CanReferenceOid == parameters.Can)?.Price;

            // Calc average prices for dispensed and prefilled parts of the recipe (material prices)
            var dispensedPastesWithPrices = GetPricesAndAmountsInRecipe(dispensedRecipe, parameters.PriceList.IngredientPrices, PriceCalculationFormulationType.FromEnumOrDefault(parameters.PriceList.QuantityUnit), parameters.TargetQuantityUnitEnum, progress);
            // Prefilled lines use the same price list unit and target unit as dispensed lines.
            // Their amounts count toward the total amount, but their prices never enter the
            // per-unit cost.
            var prefilledPastesWithPrices = GetPricesAndAmountsInRecipe(prefilledRecipe, parameters.PriceList.IngredientPrices, PriceCalculationFormulationType.FromEnumOrDefault(parameters.PriceList.QuantityUnit), parameters.TargetQuantityUnitEnum, progress);

            // The total covers both recipe parts, so the dispensed cost is spread over the whole
            // mix. For example, dispensed lines costing 12 in total plus 0.7 of prefilled
            // material, with 0.3 dispensed, give 12 / 1.0 = 12 per unit.
            var totalAmount = CalcTotalAmount(dispensedPastesWithPrices) + CalcTotalAmount(prefilledPastesWithPrices);

            // A non-positive total is rejected here because later steps divide by totalAmount.
            if (totalAmount <= 0)
            {
                progress.Report(ErrorInformation(LiteralsResx.InvalidTotalAmount));
                return null;
            }

            var pastesCostNormalizedPerUnit = CalcAveragePricePerUnit(dispensedPastesWithPrices, totalAmount);

            // The cost-range lookup runs only when no group was found yet, there are priced
            // dispensed lines, and the derived per-unit cost is above zero.
            if (priceGroup == null && dispensedPastesWithPrices != null && dispensedPastesWithPrices.Count > 0 && pastesCostNormalizedPerUnit > 0)
            {
                // Ranges are sorted by descending upper bound, so where ranges overlap, the one
                // with the higher upper bound wins.
                var priceRangeLookups = parameters.PriceList.GetDataByColorantSet(parameters.ColorantSet)?.PriceRangeLookups.OrderByDescending(p => p.RangeTo).ToList();
                if (priceRangeLookups != null)
                    foreach (var pg in priceRangeLookups)
                    {
                        // A range includes its lower bound and excludes its upper bound. With
                        // ranges [0,10) and [10,20), a cost of exactly 10 falls into the second
                        // range and a cost of 12 does as well.
                        if (pastesCostNormalizedPerUnit < pg.RangeTo && pastesCostNormalizedPerUnit >= pg.RangeFrom)
                        {
                            priceGroup = parameters.PriceList.GetDataByColorantSet(parameters.ColorantSet).PriceGroups.FirstOrDefault(i => i.Oid == pg.PriceGroupOid);
                            break;
                        }
                    }
            }

            // An empty ingredient price list is caught only here; IsValid rejects only a null
            // list. The recipe lookups above have already run by this point and reported a missing
            // price for each line.
            if (parameters.PriceList.IngredientPrices == null || parameters.PriceList.IngredientPrices.Count == 0)
            {
                progress.Report(ErrorInformation(LiteralsResx.PricesAreUndefined));
                return null;
            }

            var calculationResult = new CalculationResult();
            calculationResult.QuantityUnit = parameters.TargetQuantityUnitEnum;
            calculationResult.PricelistCurrencyLabel = parameters.PriceList.PriceCurrencyLabel;

            // The can price can be null when no can entry or price exists, because IsValid reports
            // that case without failing. The nullable arithmetic below then makes the
            // can-dependent totals null.
            calculationResult.Price.BaseMaterialCost = canPrice;

            // A group price takes priority unless the algorithm is Mathematical. In that case a
            // group found by cost range is ignored and the derived per-unit cost is used instead.
            if (priceGroup != null && calculationAlgorithm != PriceCalculationAlgorithm.Mathematical)
            {
                calculationResult.UsedPriceGroupDisplayName = priceGroup.Name;
                // Stops with the group's display name already set, so the caller gets that name
                // together with the reported error.
                if (priceGroup.Price == null)
                {
                    progress.Report(ErrorInformation(LiteralsResx.ThePriceOnAPriceGroupIsEmpty));
                    return calculationResult;
                }

                calculationResult.Price.PastesCostNormalizedPerUnit = priceGroup.Price;
            }
            else if (dispensedPastesWithPrices?.Count > 0)
            {
                calculationResult.UsedPriceGroupDisplayName = parameters.PriceList.LabelIfIngredientPriceIsUsed;
                calculationResult.Price.PastesCostNormalizedPerUnit = pastesCostNormalizedPerUnit;
            }

            // Scaling the per-unit cost back by totalAmount turns a group's per-unit price into a
            // cost for the whole amount. For the derived cost, this gives back the summed
            // dispensed cost.
            calculationResult.Price.PastesCost = calculationResult.Price.PastesCostNormalizedPerUnit * totalAmount;
            calculationResult.Price.TotalCost = calculationResult.Price.BaseMaterialCost + calculationResult.Price.PastesCost;
            // totalAmount is known to be positive here because of the earlier check.
            calculationResult.Price.BaseMaterialCostNormalizedPerUnit = calculationResult.Price.BaseMaterialCost / totalAmount;
            calculationResult.Price.TotalCostNormalizedPerUnit = calculationResult.Price.BaseMaterialCostNormalizedPerUnit + calculationResult.Price.PastesCostNormalizedPerUnit;

            calculationResult.Amount = totalAmount;

            // Margins are applied only when the margin object reports values. Otherwise
            // PriceWithMargin is cleared to null.
            if (parameters.DealerMargin != null && parameters.DealerMargin.HasValues())
            {
                ApplyDealerMargin(parameters.DealerMargin, calculationResult);
            }
            else
            {
                calculationResult.PriceWithMargin = null;
            }

            return calculationResult;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, after reporting it. The one
        /// exception is a null parameters object, which fails without any report.
        /// </summary>
        private static bool IsValid(PriceCalculationParameters parameters, IList<IngredientCodeAmountTuple> prefilledRecipe, IList<IngredientCodeAmountTuple> dispensedRecipe, IProgress<ProgressInformation> progress)
        {
            if (parameters == null)
            {
                return false;
            }

            if (progress == null) progress = new Progress<ProgressInformation>();

            if (parameters.ColorantSet == Guid.Empty)
            {
                progress.Report(ErrorInformation(LiteralsResx.ColorantSetNotFound));
                return false;
            }

            if (parameters.TargetQuantityUnitEnum == PriceCalculationFormulationType.Undefined)
            {
                progress.Report(ErrorInformation(LiteralsResx.TargetUnitIsUndefined));
                return false;
            }

            if (parameters.PriceList.QuantityUnit == PriceCalculationFormulation.Undefined)
            {
                progress.Report(ErrorInformation(LiteralsResx.PriceUnitIsUndefined));
                return false;
            }

            // Validate Case CAN price
            var canPrice = parameters.PriceList.CanPrices.FirstOrDefault(i => i.CanReferenceOid == parameters.Can);

            // A missing can price is reported but does not fail validation, so the calculation
            // continues without a base material cost.
            if (canPrice == null || canPrice.Price == null)
            {
                progress.Report(ErrorInformation(LiteralsResx.PriceIsUndefinedForCan));
            }

            // An empty prefilled recipe fails with the binder message, and an empty dispensed
            // recipe fails with the no-pastes message.
            if (prefilledRecipe.Count == 0)
            {
                progress.Report(ErrorInformation(LiteralsResx.NO_BINDER_DEFINED));
                return false;
            }

            foreach (var codeAmountTuple in prefilledRecipe)
            {
                if (string.IsNullOrWhiteSpace(codeAmountTuple.ProductCode))
                {
                    progress.Report(ErrorInformation(LiteralsResx.IngredientIsMissingProductCode));
                    return false;
                }

                if (codeAmountTuple.QuantityUnit == PriceCalculationFormulationType.Undefined)
                {
                    progress.Report(ErrorInformation(string.Format(LiteralsResx.IngredientIsMissingAQuantityUnit, codeAmountTuple.ProductCode)));
                    return false;
                }

                // A density equal to the default value (zero) is rejected because the unit
                // conversions divide by density.
                if (codeAmountTuple.IngredientDensity == default)
                {
                    progress.Report(ErrorInformation(string.Format(LiteralsResx.IngredientHasADensityOf0, codeAmountTuple.ProductCode)));
                    return false;
                }
            }

            // Only a null price list is rejected here; an empty list passes and is handled later
            // in CalculateStatic.
            if (parameters.PriceList.IngredientPrices == null)
            {
                progress.Report(ErrorInformation(LiteralsResx.PricesAreUndefined));
                return false;
            }

            if (dispensedRecipe.Count == 0)
            {
                progress.Report(ErrorInformation(LiteralsResx.NoPastesDefined));
                return false;
            }

            foreach (var codeAmountTuple in dispensedRecipe)
            {
                if (string.IsNullOrWhiteSpace(codeAmountTuple.ProductCode))
                {
                    progress.Report(ErrorInformation(LiteralsResx.IngredientIsMissingProductCode));
                    return false;
                }

                if (codeAmountTuple.QuantityUnit == PriceCalculationFormulationType.Undefined)
                {
                    progress.Report(ErrorInformation(string.Format(LiteralsResx.IngredientIsMissingAQuantityUnit, codeAmountTuple.ProductCode)));
                    return false;
                }

                if (codeAmountTuple.IngredientDensity == default)
                {
                    progress.Report(ErrorInformation(string.Format(LiteralsResx.IngredientHasADensityOf0, codeAmountTuple.ProductCode)));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the given dealer margin on the calculation result.
        /// </summary>
        /// <param name="dealerMargin">Margins to apply</param>
        /// <param name="calculationResult">Target to apply margin</param>
        private static void ApplyDealerMargin(DealerMargin dealerMargin, CalculationResult calculationResult)
        {
            if (dealerMargin != null)
            {
                // Margins are percentages, so a margin of 25 gives a factor of 1.25. Paste and
                // base material values each use their own factor, and the totals are rebuilt from
                // the adjusted parts rather than scaled.
                var pastesMarginFactor = 1 + (decimal)(dealerMargin.MarginPastes / 100);
                var basematerialMarginFactor = 1 + (decimal)(dealerMargin.MarginBaseMaterial / 100);

                calculationResult.PriceWithMargin.PastesCost = calculationResult.Price.PastesCost * pastesMarginFactor;
                calculationResult.PriceWithMargin.BaseMaterialCost = calculationResult.Price.BaseMaterialCost * basematerialMarginFactor;
                calculationResult.PriceWithMargin.PastesCostNormalizedPerUnit = calculationResult.Price.PastesCostNormalizedPerUnit * pastesMarginFactor;
                calculationResult.PriceWithMargin.BaseMaterialCostNormalizedPerUnit = calculationResult.Price.BaseMaterialCostNormalizedPerUnit * basematerialMarginFactor;
                calculationResult.PriceWithMargin.TotalCost = calculationResult.PriceWithMargin.BaseMaterialCost + calculationResult.PriceWithMargin.PastesCost;
                calculationResult.PriceWithMargin.TotalCostNormalizedPerUnit = calculationResult.PriceWithMargin.BaseMaterialCostNormalizedPerUnit + calculationResult.PriceWithMargin.PastesCostNormalizedPerUnit;
            }
        }

        /// <summary>
        /// Looks up the PriceGroup by the given combination of Collection and Shade
        /// </summary>
        private static PriceGroup GetPriceGroupByCollectionOrShade(PriceList priceList, Guid colorantSet, string collection, string shade)
        {
            Guid? foundPriceGroup = null;
            foreach (var collectionShadeLookup in priceList.GetDataByColorantSet(colorantSet).CollectionShadeLookups)
            {
                // When a collection is given, a lookup row matches on collection and, if a shade
                // is also given, on shade as well. When only a shade is given, the shade alone
                // must match; when neither is given, nothing matches. The first matching row wins.
                if (!string.IsNullOrWhiteSpace(collection) && collectionShadeLookup.Collection == collection)
                {
                    if (string.IsNullOrWhiteSpace(shade) || !string.IsNullOrWhiteSpace(shade) && collectionShadeLookup.Shade == shade)
                    {
                        foundPriceGroup = collectionShadeLookup.PriceGroupOid;
                        break;
                    }
                }

                if (string.IsNullOrWhiteSpace(collection) && !string.IsNullOrWhiteSpace(shade) && collectionShadeLookup.Shade == shade)
                {
                    foundPriceGroup = collectionShadeLookup.PriceGroupOid;
                    break;
                }
            }

            // A matched row whose group id is Guid.Empty counts as no match. A matched id with no
            // group of that id in the list also yields null.
            if (foundPriceGroup != null && foundPriceGroup != Guid.Empty)
            {
                return priceList.GetDataByColorantSet(colorantSet).PriceGroups.FirstOrDefault(i => i.Oid == foundPriceGroup);
            }

            return null;
        }


        /// <summary>
        /// Converts a colorant recipe to pastes and tries to find the associated prices. 
        /// </summary>
        private static List<IngredientAmountPrice> GetPricesAndAmountsInRecipe(IList<IngredientCodeAmountTuple> ingredientCodeAmountTuples, IList<IngredientPrice> ingredientPrices, PriceCalculationFormulationType ingredientPriceUnit, PriceCalculationFormulationType targetQuantityUnitEnum, IProgress<ProgressInformation> progress)
        {
            var result = new List<IngredientAmountPrice>();

            // Collects every product code that appears more than once in the recipe.
            var duplicatedPasteCodes = new HashSet<string>(ingredientCodeAmountTuples.Select(i => i.ProductCode)
                .GroupBy(x => x)
                .Where(g => g.Count() > 1)
                .Select(y => y.Key).ToList());

            // When duplicates exist, every code is reported in one message and an empty list is
            // returned. The whole recipe part then adds nothing to the amounts or costs.
            if (duplicatedPasteCodes.Count > 0)
            {
                progress.Report(ErrorInformation(LiteralsResx.FoundMultipleIngredientsWithTheSameProductCode + ": " + String.Join(", ", duplicatedPasteCodes)));
                return result;
            }

            foreach (var codeAmountTuple in ingredientCodeAmountTuples)
            {
                IngredientPrice pastePrice = null;
                try
                {
                    pastePrice = ingredientPrices?.FirstOrDefault(i => i.ProductCode == codeAmountTuple.ProductCode);
                }
                catch (InvalidOperationException e)
                {
                    if (e.Message == "Sequence contains more than one matching element")
                    { // Already validated, this branch can never be reached, kept as security measure if the first check fails
                        progress.Report(ErrorInformation(LiteralsResx.FoundMultipleIngredientsWithTheSameProductCode + ": " + codeAmountTuple.ProductCode));
                    }
                    else throw;
                }

                var amountInTargetUnit = GetAmountInTargetUnit(codeAmountTuple.AmountInRecipe, codeAmountTuple.QuantityUnit, targetQuantityUnitEnum, codeAmountTuple.IngredientDensity);

                // A line with no price, or a null price, is reported and still added with a zero
                // price when its amount exceeds 1e-7. Its amount then raises the total and lowers
                // the per-unit cost. A line below that threshold is dropped entirely.
                if ((pastePrice == null || !pastePrice.Price.HasValue) && amountInTargetUnit > 1e-7m)
                {
                    progress.Report(ErrorInformation(LiteralsResx.PricesAreUndefinedFor + " " + codeAmountTuple.ProductCode));
                    result.Add(new IngredientAmountPrice(default, amountInTargetUnit));
                }
                else if (pastePrice != null)
                {
                    if (pastePrice.Price.HasValue)
                    {
                        // The price is converted from the price list unit using the density of
                        // this recipe line, matching the conversion of its amount.
                        var pricePerTargetUnit = GetPricePerTargetUnit(pastePrice.Price.Value, ingredientPriceUnit, targetQuantityUnitEnum, codeAmountTuple.IngredientDensity);
                        result.Add(new IngredientAmountPrice(pricePerTargetUnit, amountInTargetUnit));
                    }
                }
            }

            return result;
        }

        private static ProgressInformation ErrorInformation(string error)
        {
            // Every error built here is tagged Error, with -1 in each of its three numeric fields.
            return new ProgressInformation(error, ProgressInfoType.Error, -1, -1, -1);
        }

        /// <summary>
        /// Calculates the material and total cost for a formulation (prefilled and dispensed recipe).
        /// </summary>
        public CalculationResult Calculate(PriceCalculationParameters parameters, IList<IngredientCodeAmountTuple> prefilledRecipe, IList<IngredientCodeAmountTuple> dispensedRecipe, IProgress<ProgressInformation> progress)
        {
            return CalculateStatic(parameters, prefilledRecipe, dispensedRecipe, progress);
        }
    }
}
