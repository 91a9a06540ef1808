using System.Collections;
using System.Data.SqlTypes;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Ingredient = Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient;

namespace Selratia.Domain.DomainMethods.ColorantSetAggregate;

public static class ColorantSetExtensions
{
    public static bool GetHasTiter(this ColorantSet colorantSet)
    {
        return colorantSet.SubIndustryOid == SUB_INDUSTRY_GUID.FIBERS;
    }

    /// <summary>
    /// Ensures that the calibrationSample, the recipeRow, and OptionalFormulationParameters have a valid viscosity value, derived from
    /// the calibration sample's viscosity value, or the colorant set viscosity value.<para/>
    /// If none of these viscosity values are valid, this method does nothing.<para/>
    /// The method will correct the viscosity value of the row passed in and the viscosity values of related rows.
    /// </summary>
    /// <param name="colorantSet"></param>
    /// <param name="calibrationSample">The reference sample for which to check the viscosity value</param>
    /// <param name="recipeRows">The reference recipe rows for which to check the viscosity values</param>
    /// <param name="ingredientGetter">gets for the ingredients that have to correspond to the recipe rows, method needs viscosity calibration values of its ingredients.</param>
    /// <param name="viscosityCalibrationGetter">gets the viscosity calibration to an ingredient. First parameter the concentration level, the second the desired unit and the last one is the target viscosity.</param>
    /// <param name="optionalFormulationParameterRow">Can be null, if provided then the viscosity value is also updated here.</param>
    public static void FixViscosityProperties(this ICommonColorantSetPreview colorantSet,
        ISamplePoco calibrationSample,
        IReadOnlyCollection<ISolidRecipe> recipeRows,
        Func<Guid, IReadOnlyCommonIngredient> ingredientGetter,
        Func<IReadOnlyCommonIngredient, ViscosityUnitObject, double, IReadOnlyCommonViscosity> viscosityCalibrationGetter,
        IFormulationParameters? optionalFormulationParameterRow)
    {
        if (!colorantSet.GetHasViscosity())
            return; // no viscosity at all

        // accept a viscosity that is different from 0 and NaN (unless default not available)
        var sampleRowViscosity = calibrationSample.GetViscosity()
            ?.GetSqlCompatibleValue();
        var colorantSetDefaultViscosity = colorantSet.GetDefaultViscosity()
            ?.GetSqlCompatibleValue();
        var validViscosity = GetValidViscosityOrNull(sampleRowViscosity, colorantSetDefaultViscosity);
        var validViscosityUnit = colorantSet.GetDefaultViscosityUnit();
        var viscosity = validViscosity ?? double.NaN;
        // With no valid viscosity the value falls back to NaN; that is accepted, except for basic
        // ink input, which cannot proceed without one.
        if (double.IsNaN(viscosity) && colorantSet.GetInkCalibrationSampleInputTypeOrDefault() == InkCalibrationSampleInputType.BasicInks)
            throw new InvalidOperationException("No viscosity available, but basic ink input defined!");

        if (optionalFormulationParameterRow != null)
        {
            // The formulation parameters receive NaN when no valid viscosity exists, while the
            // sample and recipe rows are left untouched in that case.
            optionalFormulationParameterRow.SetViscosity(viscosity);
            optionalFormulationParameterRow.SetViscosityUnit(validViscosityUnit.Unit);
        }

        // override zero visocisy values of recipe rows (invalid zero viscosity values would break the computation. NULL values are not so problematic)
        if (sampleRowViscosity == null)
        {
            // Only a missing sample viscosity is filled in; a sample value of zero or below the
            // threshold is kept as it is, even when the default was used instead. This may set
            // null when no valid viscosity exists.
            calibrationSample.SetViscosity(validViscosity);
        }

        if (validViscosity != null)
        {
            foreach (var recipeRow in recipeRows.Where(r => r != null))
            {
                var viscosity1 = recipeRow.GetViscosityOrDefault();
                var solvConc1 = recipeRow.GetSolvConcOrDefault();
                var inkConc1 = recipeRow.GetInkConcOrDefault();
                // A row is refilled when solvent concentration, ink concentration or viscosity is
                // below 1e-7 or NaN; all four fields are then taken together from the one
                // calibration row, so they stay consistent with each other.
                if (solvConc1 < 1.0e-7 || double.IsNaN(solvConc1) || inkConc1 < 1.0e-7 || double.IsNaN(inkConc1) || viscosity1 < 1.0e-7 || double.IsNaN(viscosity1))
                {
                    var ingredientRow = ingredientGetter.Invoke(recipeRow.IngredientOid)
                        ?? throw new Exception($"Unable to find ingredient row for ingredient '{recipeRow.IngredientOid}'.");

                    // The lookup is made with the chosen valid viscosity and the colorant set's
                    // default unit, so every refilled row is matched against the same target.
                    var viscosityRow = viscosityCalibrationGetter.Invoke(ingredientRow, validViscosityUnit, validViscosity.Value)
                        ?? throw new Exception($"Unable to find viscosity entries for ingredient '{ingredientRow.GetName()}'!");

                    recipeRow.SetSolventConcentration(viscosityRow.GetSolvConcOrDefault());
                    recipeRow.SetInkConcentration(viscosityRow.GetInkConcOrDefault());
                    recipeRow.SetViscosity(viscosityRow.GetViscosity());
                    recipeRow.SetViscosityUnit(viscosityRow.GetViscosityUnitOrDefault());
                }
            }
        }
    }

    public static IReadOnlyCommonIngredient? GetIngredient(this ColorantSet colorantSet, Guid ingredientOid)
    {
        return colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == ingredientOid)?.Ingredient;
    }

    public static IReadOnlyViscosity? GetViscosityCalibration(this ColorantSet colorantSet, IViscosityService viscosityService, IReadOnlyCommonIngredient ingredientArg, ViscosityUnitObject viscosityUnitArg, double targetViscosityArg, IProgress<ProgressInformation>? progress)
    {
        var ingredient = colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == ingredientArg.Oid)?.Ingredient;
        return GetViscosityRow(colorantSet, viscosityService, ingredient, viscosityUnitArg.Unit, targetViscosityArg, progress);
    }

    private static double? GetValidViscosityOrNull(double? sampleRowViscosity, double? colorantSetDefaultViscosity)
    {
        // The threshold is 0.01, so a sample viscosity of 0.005 is skipped and a default of 12.0
        // is returned instead; zero and NaN both fail the comparison.
        if (sampleRowViscosity.HasValue && sampleRowViscosity.Value > 0.01)
            return sampleRowViscosity.Value;

        if (colorantSetDefaultViscosity.HasValue && colorantSetDefaultViscosity.Value > 0.01)
            return colorantSetDefaultViscosity.Value;

        return null;
    }

    public static Viscosity? GetViscosityRow(this ColorantSet thisColorantSet, IViscosityService viscosityService, Ingredient? iRow, VISCOSITY_UNIT targetUnit, double targetViscosity, IProgress<ProgressInformation>? progress)
    {
        Viscosity? result = null;
        // A null ingredient throws here; the caller passes null when the ingredient is not part of
        // this colorant set.
        var viscosityArray = iRow!.Viscosities.ToArray();
        var minDiff = double.MaxValue;

        foreach (var viscosityRow in viscosityArray)
        {
            if (viscosityRow.Viscosity1.HasValue)
            {
                // Rows without a viscosity value are skipped, but a row with a value and no unit
                // is treated as broken data and stops the search.
                if (!viscosityRow.Unit.HasValue)
                    throw new ApplicationException("row.Unit was null.");

                var unit = viscosityRow.Unit.Value;
                // Each stored value is converted into the target unit before comparing, so rows in
                // different units compete fairly; the closest one wins, and on equal distance the
                // first row is kept because the comparison is strict.
                var diff = Math.Abs(viscosityService.ConvertViscosityUnit(viscosityRow.Viscosity1.Value, unit, targetUnit, progress) - targetViscosity);
                if (diff < minDiff)
                {
                    result = viscosityRow;
                    minDiff = diff;
                }
            }
        }
        // Null when the ingredient has no rows with a viscosity value.
        return result;
    }

    /// <summary>
    /// Sorts the ColorantSet ingredients by their ingredient oid, in SQL guid order.
    /// </summary>
    /// <param name="colorantSet"></param>
    public static void OrderIngredients(this ColorantSet colorantSet)
    {
        // Get row sorting keys from the ColorantSet_Ingredients table
        ArrayList sortedGuids = new ArrayList();
        // SqlGuid is used so the order matches SQL Server's guid ordering, which differs from
        // Guid's own byte-wise ordering.
        foreach (var csi in colorantSet.ColorantSetIngredient)
        {
            sortedGuids.Add(new SqlGuid((Guid)csi.IngredientOid));
        }

        // sort the sorting keys
        sortedGuids.Sort();

        // Reorder ColorantSet_Ingredients rows according to sorting keys
        var newSortedColorantSetIngredients = new List<ColorantSet_Ingredient>();
        foreach (SqlGuid key in sortedGuids)
        {
            // Each key is matched back to the first row with that oid, so duplicate oids would
            // yield the same row twice and drop the other.
            var sorted = colorantSet.ColorantSetIngredient.First(csi => csi.IngredientOid == (Guid?)key);
            newSortedColorantSetIngredients.Add(sorted);
        }

        // The collection is cleared and refilled instead of sorted in place; every row must be
        // collected into the new list before clearing.
        colorantSet.ColorantSetIngredient.ClearIKnowWhatIAmDoing();
        colorantSet.ColorantSetIngredient.AddRange(newSortedColorantSetIngredients);
    }

    public static void OrderIngredients(this IList<ColorantSet> colorantSets)
    {
        foreach (var colorantSet in colorantSets)
        {
            OrderIngredients(colorantSet);
        }
    }

    public static void RearrangeAll(this IList<ColorantSet> colorantSets)
    {
        foreach (var colorantSet in colorantSets)
        {
            RearrangeAll(colorantSet);
        }
    }

    public static ColorantSet RearrangeAll(this ColorantSet colorantSet)
    {
        colorantSet.RearrangeAll(null);
        return colorantSet;
    }

    public static void RearrangeAll(this ColorantSet colorantSet, CombinatoricsParameters? combiParamsDs)
    {
        var ingredientComparator = new ColorantSetIngredientComparator(combiParamsDs);
        // Solvents, hardeners and tech-binders are dropped from the collection here, not only
        // reordered, so calling this removes them from the colorant set.
        var sortedColorantSetIngredients = colorantSet.FilterColorantSetIngredients()
            .OrderBy(i => i.Ingredient, ingredientComparator)
            .ToList();

        colorantSet.ColorantSetIngredient.ClearIKnowWhatIAmDoing();
        colorantSet.ColorantSetIngredient.AddRange(sortedColorantSetIngredients);
    }

    /// <summary>
    /// keeps only the ingredients that are not solvents, hardeners or tech-binders
    /// </summary>
    /// <param name="colorantSet"></param>
    /// <returns></returns>
    public static List<ColorantSet_Ingredient> FilterColorantSetIngredients(this ColorantSet colorantSet)
    {
        return colorantSet.ColorantSetIngredient.Where(i => i.Ingredient.IngredientType.IsNotSolventOrHardenerOrTechBinder()).ToList();
    }

    /// <summary>
    /// Tests whether all ingredients of the colorant set have density 1.0
    /// </summary>
    /// <param name="colorantSet"></param>
    /// <returns></returns>
    /// <param name="logger"></param>
    public static bool AreAllIngredientDensitiesOne(this ColorantSet colorantSet, IColibriLogger? logger)
    {
        // An empty set answers false rather than the vacuous true, so callers do not treat a set
        // without ingredients as all density 1.
        if (colorantSet.ColorantSetIngredient == null || colorantSet.ColorantSetIngredient.Count == 0)
        {
            logger.Debug("ColorantSet has no ingredients at all, so it is strange to ask whether all ingredients have density 1.");
            return false;
        }

        foreach (var ingredient in colorantSet.ColorantSetIngredient)
        {
            // A missing ingredient or missing density counts as not equal to 1.
            if (ingredient.Ingredient?.Density != null && ingredient.Ingredient.Density.Value.Equal(1))
            {
                continue;
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// sets the default binder to "recommended" if there is only one binder. Return false if there are more than one default binder
    /// </summary>
    /// <param name="colorantSet"></param>
    public static bool CheckDefaultBinder(this ColorantSet colorantSet, IColibriLogger? logger)
    {
        try
        {
            // DefaultBinder throws when more than one binder is marked recommended; that case is
            // reported as false.
            if (colorantSet.DefaultBinder() != null)
                return true;
        }
        catch (Exception e)
        {
            logger.Debug("There are multiple default binders! " + e);
            return false;
        }

        var binders = colorantSet.GetIngredientsOfACertainType(IngredientType.Binder);
        if (binders.Count == 0)
        {
            return true;
        }

        if (binders.Count > 1)
        {
            return false;
        }

        // With exactly one binder and none marked, that binder becomes the recommended one; with
        // none the check passes, with several it fails since no choice can be made.
        binders[0].ColorantSet_Ingredient.First(csi => csi.IngredientOid == binders[0].Oid).Recommended = true;
        return true;
    }

    public static IList<Ingredient> GetIngredientsOfACertainType(this ColorantSet colorantSet, IngredientType ingredientType)
    {
        var ingredients = new List<Ingredient>();
        foreach (var csi in colorantSet.ColorantSetIngredient)
        {
            if (csi?.Ingredient != null && csi.Ingredient.IngredientType == ingredientType)
            {
                ingredients.Add(csi.Ingredient);
            }
        }

        return ingredients;
    }

    /// <summary>
    /// We have measurement data for each ingredient basis. Take out ingredients (colorants) without that data
    /// </summary>
    /// <param name="colorantSet"></param>
    public static void RemoveColorantsWithoutOpticalData(this ColorantSet colorantSet)
    {
        // Iterating backwards keeps the remaining indices valid while rows are removed.
        for (int i = colorantSet.ColorantSetIngredient.Count - 1; i >= 0; --i)
        {
            var csi = colorantSet.ColorantSetIngredient[i];
            var ingredient = csi.Ingredient;
            // A missing ingredient gives null here, which is not equal to zero, so such rows are
            // kept.
            if (ingredient?.OpticalDatas.Count == 0)
            {
                colorantSet.ColorantSetIngredient.Remove(csi);
            }
        }
    }

    public static Ingredient? DefaultBinder(this ColorantSet colorantSet)
    {
        var binders = colorantSet.GetIngredientsOfACertainType(IngredientType.Binder);
        return colorantSet.TryGetSingleDefaultIngredient(binders, "Binder");
    }

    public static Ingredient? DefaultWhite(this ColorantSet colorantSet)
    {
        var whites = colorantSet.GetIngredientsOfACertainType(IngredientType.Colorant).Where(i => i.ColorGroup is ColorGroup.White).ToList();
        return colorantSet.TryGetSingleDefaultIngredient(whites, "White");
    }

    public static Ingredient? DefaultBlack(this ColorantSet colorantSet)
    {
        var whites = colorantSet.GetIngredientsOfACertainType(IngredientType.Colorant).Where(i => i.ColorGroup is ColorGroup.Black).ToList();
        return colorantSet.TryGetSingleDefaultIngredient(whites, "Black");
    }

    private static Ingredient? TryGetSingleDefaultIngredient(this ColorantSet colorantSet, IList<Ingredient> binders, string searchItem)
    {
        IList<Ingredient> defaultBinders = new List<Ingredient>();
        foreach (var binder in binders)
        {
            // First throws if the ingredient has no link row for its own oid, so the null check
            // only guards against a null link row.
            var recommended = binder.ColorantSet_Ingredient.First(csi => csi.IngredientOid == binder.Oid)?.Recommended;
            if (recommended == true)
            {
                defaultBinders.Add(binder);
            }
        }

        if (defaultBinders.Count == 0)
        {
            return null;
        }

        // Several recommended ingredients of the same kind are treated as a data error rather than
        // picking one.
        if (defaultBinders.Count > 1)
        {
            throw new ApplicationException($"More than one default '{searchItem}' in Colorant Set '{colorantSet.Name}' ({colorantSet.Oid})");
        }

        return defaultBinders[0];
    }

    public static bool IsInkIndustry(this ICommonColorantSetPreview colorantSet)
    {
        return colorantSet.GetIndustryOrDefault().IsInkIndustry;
    }

    /// <summary>
    /// Finds the spectrum conditions associated with all ingredients.<para/>
    /// This list is not up-to-date until the colorant set has been fully loaded.
    /// </summary>
    /// <param name="colorantSet"></param>
    public static IList<SpectrumCondition> CollectDistinctSpectrumConditions(this ColorantSet colorantSet)
    {
        return colorantSet.CollectSpectrumConditions().GetDistinctSpectrumConditions();
    }

    /// <summary>
    /// Finds the spectrum conditions associated with all ingredients.<para/>
    /// This list is not up-to-date until the colorant set has been fully loaded.
    /// </summary>
    /// <param name="colorantSet"></param>
    public static IList<SpectrumCondition> CollectSpectrumConditions(this ColorantSet colorantSet)
    {
        return colorantSet.ColorantSetIngredient.SelectMany(i => i.Ingredient.CollectSpectrumConditions()).ToList();
    }

    /// <summary>
    /// Return the list of distinct substrates of the colorant set
    /// </summary>
    /// <param name="colorantSet"></param>
    /// <param name="logger"></param>
    public static IList<Substrate> CollectDistinctSubstrates(this ColorantSet colorantSet, IColibriLogger? logger)
    {
        IList<Substrate> substrates = colorantSet.CollectSubstrates(logger);
        var distinctSubstrates = new List<Substrate>();
        // Null substrates and empty oids are excluded; for each remaining oid the first occurrence
        // is kept, so the result has one entry per substrate oid.
        foreach (var substrateOid in new HashSet<Guid>(substrates.Select(i => i?.Oid ?? Guid.Empty)).Where(i => i != Guid.Empty))
        {
            var substrate = substrates.FirstOrDefault(i => i.Oid == substrateOid);
            if (substrate != null)
            {
                distinctSubstrates.Add(substrate);
            }
        }

        return distinctSubstrates;
    }

    /// <summary>
    /// Finds the substrates of all calibration samples of all colorants of the colorant set
    /// </summary>
    /// <param name="colorantSet"></param>
    /// <param name="logger"></param>
    public static IList<Substrate> CollectSubstrates(this ColorantSet colorantSet, IColibriLogger? logger)
    {
        var substrates = new List<Substrate>();
        foreach (ColorantSet_Ingredient csi in colorantSet.ColorantSetIngredient!)
        {
            foreach (IngredientCalibration ic in csi.Ingredient!.IngredientCalibrations!)
            {
                // Samples without a substrate are logged and skipped instead of stopping the
                // collection.
                if (ic.Sample.Substrate == null)
                {
                    logger.ErrorFormat("No substrate available for sample '{0}' of ingredient '{1}' of colorant set '{2}'.", ic.Sample.Name, csi.Ingredient.Name, colorantSet.Name);
                }
                else
                {
                    substrates.Add(ic.Sample.Substrate);
                }
            }
        }

        return substrates;
    }

    public static Tuple<bool, string> IsViscosityDefinedForEveryApprovedIngredient(this ICommonColorantSetPreview colorantSet, IReadOnlyCollection<IReadOnlyCommonIngredient> ingredients, HashSet<Guid> ingredientOidsWithViscosity, IColibriLogger logger)
    {
        Check.ArgumentNullCheck(colorantSet, nameof(colorantSet), nameof(IsViscosityDefinedForEveryApprovedIngredient));
        Check.ArgumentNullCheck(ingredients, nameof(ingredients), nameof(IsViscosityDefinedForEveryApprovedIngredient));
        Check.ArgumentNullCheck(ingredientOidsWithViscosity, nameof(ingredientOidsWithViscosity), nameof(IsViscosityDefinedForEveryApprovedIngredient));

        // An empty ingredient list or no ingredient with viscosity at all means viscosity cannot
        // be used for this set.
        if (ingredients.Count == 0 || ingredientOidsWithViscosity.Count == 0)
        {
            logger.InfoFormat("ColorantSet '{0}' does not have viscosity calibration defined.", colorantSet.Name);
            return new(false, LiteralsResx.EMPTY_COLORANT_SET);
        }

        var approvedIngredientOids = new HashSet<Guid>();
        foreach (var ingredient in ingredients)
        {
            if (ingredient.GetApprovedOrDefault())
            {
                approvedIngredientOids.Add(ingredient.Oid);
            }
        }

        var ingredientListWithoutViscosity = new System.Text.StringBuilder((int)2000);
        var allIngredientsWithViscositySet = true;
        foreach (IReadOnlyCommonIngredient approvedIngredient in ingredients)
        {
            Guid ingredientOid = approvedIngredient.Oid;
            // Only approved ingredients are required to have viscosity; unapproved ones without it
            // are ignored.
            if (!ingredientOidsWithViscosity.Contains(ingredientOid) && approvedIngredientOids.Contains(ingredientOid))
            {
                logger.InfoFormat("Ingredient '{0}' | '{1}'  ({2}) does not have viscosity defined. Cannot work with viscosity for ColorantSet '{3}'.", approvedIngredient.GetName(), approvedIngredient.GetProductCode(), ingredientOid, colorantSet.Name);
                ingredientListWithoutViscosity.Append(LiteralsResx.MissingViscosity).AppendFormat(" '{0}'/'{1}' | ", approvedIngredient.GetName(), approvedIngredient.GetProductCode()).AppendLine();
                allIngredientsWithViscositySet = false;
            }
        }

        // The message lists every missing approved ingredient, one per line, and is empty when all
        // are covered.
        return new(allIngredientsWithViscositySet, ingredientListWithoutViscosity.ToString());
    }

    public static IReadonlyCommonSpectrumConditionWithOid GetSpectrumCondition(this ColorantSet colorantSet, int substrateSpectrumFormat, string targetGeometryCode, int targetColorFormat)
    {
        var spectrumconditions = colorantSet.CollectDistinctSpectrumConditions().Where(s => s.Geometry == targetGeometryCode).ToList();
        // When several conditions share the geometry, the one whose value count matches the larger
        // of the target and substrate formats is chosen.
        var maxFormat = Math.Max(targetColorFormat, substrateSpectrumFormat);
        return spectrumconditions.Count switch
        {
            0 => colorantSet.CollectDistinctSpectrumConditions().FirstOrDefault() ?? throw new Exception("Colorant set has no spectrum conditions!"),
            1 => spectrumconditions.First(),
            _ => spectrumconditions.FirstOrDefault(s => s.ValuesCount == maxFormat) ?? throw new Exception("Colorant set has multiple spectrum conditions with the selected geometry."),
        };
    }
}
