/*
 * Extension methods over samples and their solid recipe rows. They sort rows by ingredient type
 * and color group to compute amounts for each weight mode, test colour offsets against a small
 * threshold, set or copy fixed flags, copy ingredient data and comments into rows, and reorder
 * rows by type or sequence. Most readers go through GetOrderedSolidRecipes. The mutators change
 * the rows they receive in place and return nothing.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.DomainMethods.SampleAggregate;

public static class SampleExtensions
{
    /// <summary>
    /// A null row gives a null type, which never equals Solvent, so null rows are skipped rather
    /// than throwing.
    /// </summary>
    public static bool GetHasSolvent(this ISamplePoco sample)
    {
        return sample.GetOrderedSolidRecipes().Any(solidRecipeRow => solidRecipeRow?.GetIngredientType() == IngredientType.Solvent);
    }

    /// <summary>
    /// Returns without change when a tech-binder row already exists, so calling this again does not
    /// stack rows.
    /// </summary>
    public static void AddTechnicalBinder(this ISamplePoco sampleRow)
    {
        if (sampleRow.HasTechnicalBinder())
        {
            return;
        }

        // The viscosity settings come from the first Binder or Leftover row. With neither present,
        // nothing is added.
        var solidRecipe = sampleRow.GetBinderSolidRecipeRow();
        if (solidRecipe == null)
        {
            return;
        }

        // Calls the three-argument overload, not this method, passing the binder row's values as
        // returned by its OrDefault getters.
        sampleRow.AddTechnicalBinder(solidRecipe.GetViscosityOrDefault(), solidRecipe.GetHeavyInkViscosityOrDefault(), solidRecipe.GetViscosityUnitOrDefault());
    }

    public static bool HasTechnicalBinder(this ISamplePoco sample)
    {
        return sample.GetOrderedSolidRecipes().Any(solidRecipeRow => solidRecipeRow?.GetIngredientType() == IngredientType.TechBinder);
    }

    /// <summary>
    /// Walks rows in order and returns the first non-null one typed Binder or Leftover, so a
    /// Leftover row placed before a Binder row wins. Returns null when neither type occurs.
    /// </summary>
    public static ISolidRecipe? GetBinderSolidRecipeRow(this ISamplePoco sampleRow)
    {
        foreach (var solidRecipeRow in sampleRow.GetOrderedSolidRecipes())
        {
            if (solidRecipeRow == null)
            {
                continue;
            }

            if (solidRecipeRow.GetIngredientType() is IngredientType.Binder or IngredientType.Leftover)
            {
                return solidRecipeRow;
            }
        }

        return null;
    }


    /// <summary>
    /// Undefined yields 0 rather than failing. Any enum value not listed throws. Example: binder
    /// 20, white colorant 10, red colorant 5 gives WeightOfBinder 20, WeightOfBinderAndWhite 30 and
    /// WeightOfInks 35.
    /// </summary>
    public static double GetAmount(this ISamplePoco sampleRow, WeightMode weightMode, AmountTypeEnum amountType)
    {
        switch (weightMode.Enum)
        {
            case WeightMode.WeightModeEnum.Undefined:
                return 0;
            case WeightMode.WeightModeEnum.WeightOfTotal:
                return sampleRow.GetTotalAmount(amountType);
            case WeightMode.WeightModeEnum.WeightOfBinder:
                return GetBinderAmount(sampleRow, amountType);
            case WeightMode.WeightModeEnum.WeightOfBinderAndWhite:
                return GetBinderAndWhiteAmount(sampleRow, amountType);
            case WeightMode.WeightModeEnum.WeightOfInks:
                return GetInksAmount(sampleRow, amountType);
            default:
                throw new ArgumentOutOfRangeException(nameof(WeightMode.Enum), weightMode.Enum, "Invalid weight mode.");
        }
    }

    /// <summary>
    /// The total of the Formulation amount over every row, with no type filter.
    /// </summary>
    public static double GetSumOfFormulationConcentration(this ISamplePoco sampleRow)
    {
        return sampleRow.GetTotalAmount(AmountTypeEnum.Formulation);
    }

    /// <summary>
    /// Counts only Binder and Leftover rows.
    /// </summary>
    public static double GetBinderAmount(this ISamplePoco sampleRow, AmountTypeEnum amountType)
    {
        return sampleRow.GetSumBinderAndWhite(false, amountType);
    }

    /// <summary>
    /// Adds White colorant rows to the Binder and Leftover sum.
    /// </summary>
    public static double GetBinderAndWhiteAmount(this ISamplePoco sampleRow, AmountTypeEnum amountType)
    {
        return sampleRow.GetSumBinderAndWhite(true, amountType);
    }

    /// <summary>
    /// Excludes only Solvent and TechBinder, so binders and leftovers count as inks. Example:
    /// binder 20, colorant 10, solvent 30, tech binder 5 gives 30.
    /// </summary>
    public static double GetInksAmount(this ISamplePoco sampleRow, AmountTypeEnum amountType)
    {
        return sampleRow.GetOrderedSolidRecipes().Where(i => i.GetIngredientType() != IngredientType.Solvent && i.GetIngredientType() != IngredientType.TechBinder)
            .Sum(i => i.GetAmount(amountType));
    }

    /// <summary>
    /// With includingWhite false, only Binder and Leftover rows count. With true, Colorant rows
    /// whose color group is White are added. A white ingredient of another type is never included.
    /// </summary>
    public static double GetSumBinderAndWhite(this ISamplePoco sampleRow, bool includingWhite, AmountTypeEnum amountType)
    {
        double sum = 0;
        foreach (var solidRecipeRow in sampleRow.GetOrderedSolidRecipes())
        {
            // The color group is checked only after the type is Colorant, so white binders are not
            // counted twice.
            if (solidRecipeRow.GetIngredientType() == IngredientType.Binder
                || solidRecipeRow.GetIngredientType() == IngredientType.Leftover
                || (includingWhite && solidRecipeRow.GetIngredientType() == IngredientType.Colorant && solidRecipeRow.GetIngredientColorGroup() == ColorGroup.White))
            {
                sum += solidRecipeRow.GetAmount(amountType);
            }
        }

        return sum;
    }

    /// <summary>
    /// True as soon as any of the six offsets exceeds the threshold. The checks stop at the first
    /// hit.
    /// </summary>
    public static bool HasOffset(this IHasOffset standard)
    {
        return standard.HasLOffset() || standard.HasAOffset() || standard.HasBOffset() || standard.HasCOffset() || standard.HasHOffset() || standard.HasGlossOffset();
    }

    public static bool HasLOffset(this IHasOffset standard)
    {
        // Values within 1e-7 of zero count as no offset, so a stored 5e-8 is treated as unset. The
        // other five checks use the same threshold.
        return Math.Abs(standard.GetOffsetLOrDefault()) > 0.0000001;
    }

    public static bool HasAOffset(this IHasOffset standard)
    {
        return Math.Abs(standard.GetOffsetAOrDefault()) > 0.0000001;
    }

    public static bool HasBOffset(this IHasOffset standard)
    {
        return Math.Abs(standard.GetOffsetBOrDefault()) > 0.0000001;
    }

    public static bool HasCOffset(this IHasOffset standard)
    {
        return Math.Abs(standard.GetOffsetCOrDefault()) > 0.0000001;
    }

    public static bool HasHOffset(this IHasOffset standard)
    {
        return Math.Abs(standard.GetOffsetHOrDefault()) > 0.0000001;
    }

    public static bool HasGlossOffset(this IHasOffset standard)
    {
        return Math.Abs(standard.GetOffsetGlossOrDefault()) > 0.0000001;
    }

    /// <summary>
    /// Only a, b, C and h are counted; L and gloss play no part. A tie, including no offsets at
    /// all, picks Lab. Example: a and C set gives 1 against 1, so true. C and h alone give 0
    /// against 2, so false.
    /// </summary>
    public static bool OffsetWithLabInsteadOfLCh(this IHasOffset sample)
    {
        var numOfLabOffsets = 0;
        var numOfLChOffsets = 0;

        if (sample.HasAOffset())
        {
            numOfLabOffsets++;
        }

        if (sample.HasBOffset())
        {
            numOfLabOffsets++;
        }

        if (sample.HasCOffset())
        {
            numOfLChOffsets++;
        }

        if (sample.HasHOffset())
        {
            numOfLChOffsets++;
        }

        return numOfLChOffsets <= numOfLabOffsets;
    }

    public static System.Collections.Immutable.ImmutableSortedSet<Guid> GetUsedIngredientOidsHashSet(this ISamplePoco sample)
    {
        // Duplicate ingredient oids collapse, and the set iterates in Guid sort order whatever the
        // row order.
        return System.Collections.Immutable.ImmutableSortedSet.Create(sample.GetOrderedSolidRecipes().Select(sr => sr.IngredientOid).ToArray());
    }

    /// <summary>
    /// Unions the per-sample sets. An empty sequence of samples yields an empty set.
    /// </summary>
    public static System.Collections.Immutable.ImmutableSortedSet<Guid> GetUsedIngredientOidsHashSet(this IEnumerable<ISamplePoco> samples)
    {
        return System.Collections.Immutable.ImmutableSortedSet.Create(samples.SelectMany(s => s.GetUsedIngredientOidsHashSet()).ToArray());
    }


    /// <summary>
    /// A missing stored preview always needs an update.
    /// </summary>
    public static bool NeedColorPreviewUpdate(this Sample sampleRow, string newColorPreview)
    {
        if (sampleRow.ColorPreview == null)
        {
            return true;
        }

        // Semicolons and commas are stripped from both values so separator differences alone never
        // force an update. Only the stored value is trimmed. Example: stored " 1;2,3 " becomes
        // "123", and a new "1,2,3" also becomes "123", so the result is false.
        var oldColorPreview = sampleRow.ColorPreview.Trim().Replace(";", "").Replace(",", "");
        newColorPreview = newColorPreview.Replace(";", "");
        newColorPreview = newColorPreview.Replace(",", "");
        return oldColorPreview != newColorPreview;
    }

    /// <summary>
    /// For each row, finds the colorant set ingredient with the same oid and copies each non-null
    /// ingredient value onto the row. A null source leaves the row's value as it was. Each lookup
    /// is a linear search, so the cost is rows times ingredients.
    /// </summary>
    public static void CopySomeFieldsToSolidRecipe(this Sample sample, ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors, Framework.Interfaces.IColibriLogger logger)
    {
        // With no colorant set, nothing is copied and the skip is only logged at Debug.
        if (colorantSet == null)
        {
            logger.Debug("colorantSet == null");
            return;
        }

        foreach (var solidRecipeRow in sample.SolidRecipes)
        {
            var ingredientOid = solidRecipeRow.IngredientOid;
            var ingredientRow = colorantSet.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == ingredientOid);

            // Rows whose ingredient is not in the colorant set keep all their values.
            if (ingredientRow == null)
            {
                logger.DebugFormat("ColorantSet_Ingredient == null for ingredientOid '{0}'.", ingredientOid);
                continue;
            }

            // The Ingredient navigation of the matched entry must be populated; it is dereferenced
            // without a check.
            var ingredientRow2 = ingredientRow.Ingredient;
            if (ingredientRow2.DisplayColorOverWhiteBlack != null)
            {
                solidRecipeRow.ColorPreview = ingredientRow2.DisplayColorOverWhiteBlack;
            }

            // The color group is filled only when the row has none, unlike the other fields, which
            // are overwritten.
            if (!solidRecipeRow.IngredientColorGroup.HasValue)
            {
                if (ingredientRow2.ColorGroup.HasValue)
                {
                    solidRecipeRow.IngredientColorGroup = ingredientRow2.ColorGroup;
                }
            }

            // The first matching entry in the list supplies the factor. An entry with a null
            // factor leaves the row unchanged.
            var concentrationFactor = concentrationFactors.FirstOrDefault(i => i.IngredientOid == ingredientOid);
            if (concentrationFactor != null)
            {
                if (concentrationFactor.ConcentrationFactor != null)
                {
                    solidRecipeRow.ConcentrationFactor = concentrationFactor.ConcentrationFactor;
                }
            }

            if (ingredientRow2.InkPasteConc != null)
            {
                solidRecipeRow.InkPasteConc = ingredientRow2.InkPasteConc;
            }

            if (ingredientRow2.LotNo != null)
            {
                solidRecipeRow.LotNo = ingredientRow2.LotNo;
            }


            if (ingredientRow2.Density != null)
            {
                solidRecipeRow.IngredientDensity = ingredientRow2.Density;
            }

            if (ingredientRow2.ExpertRating != null)
            {
                // The nullable rating is cast to int after the null check.
                solidRecipeRow.ExpertRating = (int)ingredientRow2.ExpertRating;
            }

            if (ingredientRow2.BindConc != null)
            {
                solidRecipeRow.IngredientBindConc = ingredientRow2.BindConc;
            }

            if (ingredientRow2.Conc != null)
            {
                solidRecipeRow.IngredientConc = ingredientRow2.Conc;
            }

            if (ingredientRow2.HyperLink != null)
            {
                solidRecipeRow.HyperLink = ingredientRow2.HyperLink;
            }

            if (ingredientRow2.ColorIndex != null)
            {
                solidRecipeRow.ColorIndex = ingredientRow2.ColorIndex;
            }

            if (ingredientRow2.ProductCode != null)
            {
                solidRecipeRow.ProductCode = ingredientRow2.ProductCode;
            }

            if (ingredientRow2.MinConc != null)
            {
                solidRecipeRow.MinimumConcentration = ingredientRow2.MinConc;
            }

            if (ingredientRow2.MaxConc != null)
            {
                solidRecipeRow.MaximumConcentration = ingredientRow2.MaxConc;
            }
        }
    }

    /// <summary>
    /// Each wrapper fixes one ingredient type. The solidColumn default of true sets IsFixed, while
    /// false, used by the FixFormulationConcentration and FixedFormulationConcentration variants,
    /// sets the formulation-concentration flag instead.
    /// </summary>
    public static void SetBindersFixedFlagInSolidRecipeRows(this ISamplePoco sample, bool value, Framework.Interfaces.IColibriLogger logger)
    {
        SetFixedFlagInSolidRecipeRows(sample, value, IngredientType.Binder, logger);
    }

    public static void SetBindersFixFormulationConcentrationInSolidRecipeRows(this ISamplePoco sample, bool value, Framework.Interfaces.IColibriLogger logger)
    {
        SetFixedFlagInSolidRecipeRows(sample, value, IngredientType.Binder, logger, false);
    }

    public static void SetLeftoverFixedFormulationConcentrationInSolidRecipeRows(this ISamplePoco sample, bool value, Framework.Interfaces.IColibriLogger logger)
    {
        SetFixedFlagInSolidRecipeRows(sample, value, IngredientType.Leftover, logger, false);
    }

    public static void SetLeftoverFixedFlagInSolidRecipeRows(this ISamplePoco sample, bool fixedValue, Framework.Interfaces.IColibriLogger logger)
    {
        SetFixedFlagInSolidRecipeRows(sample, fixedValue, IngredientType.Leftover, logger);
    }

    public static void SetFixedFlagInSolidRecipeRows(this ISamplePoco sample, bool fixedValue, IngredientType ingredientType, Framework.Interfaces.IColibriLogger logger, bool solidColumn = true)
    {
        SetFixedFlagInSolidRecipeRows(sample.GetOrderedSolidRecipes(), fixedValue, ingredientType, logger, solidColumn);
    }

    /// <summary>
    /// Only rows of the given type are changed, with one flag chosen by solidColumn. Other rows are
    /// left as they are and only logged at Debug.
    /// </summary>
    public static void SetFixedFlagInSolidRecipeRows(IEnumerable<ISolidRecipe> solidRecipes, bool fixedValue, IngredientType ingredientType, Framework.Interfaces.IColibriLogger logger, bool solidColumn = true)
    {
        foreach (var solidRecipeRow in solidRecipes)
        {
            if (solidRecipeRow.GetIngredientType() == ingredientType)
            {
                if (solidColumn)
                {
                    solidRecipeRow.SetIsFixed(fixedValue);
                }
                else
                {
                    solidRecipeRow.SetFixFormulationConcentration(fixedValue);
                }

                logger.Info("flagging fixed: " + solidRecipeRow.IngredientName + " flagvalue: " + fixedValue);
            }
            else
            {
                logger.Debug("not flagging: " + solidRecipeRow.IngredientName + " flagvalue: " + fixedValue);
            }
        }
    }

    public static void SetFixedFlagInSolidRecipeRows(this ISamplePoco sample, bool value, HashSet<Guid> ingredientList, Framework.Interfaces.IColibriLogger logger)
    {
        SetFixedFlagInSolidRecipeRows(sample.GetOrderedSolidRecipes(), value, ingredientList, logger);
    }

    /// <summary>
    /// Rows whose oid is in the set get IsFixed. Other rows are not cleared. The Debug line is
    /// written for every row, matched or not.
    /// </summary>
    public static void SetFixedFlagInSolidRecipeRows(IEnumerable<ISolidRecipe> solidRecipes, bool value, HashSet<Guid> ingredientList, Framework.Interfaces.IColibriLogger logger)
    {
        foreach (var solidRecipeRow in solidRecipes)
        {
            if (ingredientList.Contains(solidRecipeRow.IngredientOid))
            {
                solidRecipeRow.SetIsFixed(value);
                logger.Info("flagging: " + solidRecipeRow.IngredientName + " flagvalue: " + value);
            }

            logger.Debug("SetFixedFlagInSolidRecipeRows: " + solidRecipeRow.IngredientName + " flagvalue: " + value);
        }
    }

    public static void SetAllFixedFlagInSolidRecipeRows(this ISamplePoco sample, bool value, Framework.Interfaces.IColibriLogger logger)
    {
        SetAllFixedFlagInSolidRecipeRows(sample.GetOrderedSolidRecipes(), value, logger);
    }

    /// <summary>
    /// Sets IsFixed on every row regardless of type, leaving the formulation-concentration flag
    /// alone.
    /// </summary>
    public static void SetAllFixedFlagInSolidRecipeRows(IEnumerable<ISolidRecipe> solidRecipes, bool value, Framework.Interfaces.IColibriLogger logger)
    {
        foreach (var solidRecipeRow in solidRecipes)
        {
            solidRecipeRow.SetIsFixed(value);
            logger.Debug("SetAllFixedFlagInSolidRecipeRows: " + solidRecipeRow.IngredientName + " flagvalue: " + value);
        }
    }

    public static bool AreAllSolidRecipeRowsFixed(this ISamplePoco sample)
    {
        return AreAllSolidRecipeRowsFixed(sample.GetOrderedSolidRecipes());
    }

    /// <summary>
    /// An empty row set counts as all fixed, because All is true on an empty sequence.
    /// </summary>
    public static bool AreAllSolidRecipeRowsFixed(IEnumerable<ISolidRecipe> solidRecipes)
    {
        return solidRecipes.Select(sr => sr.GetIsFixedOrDefault()).All(isFixed => isFixed);
    }

    public static void CopyFixFlagsFrom(this ISamplePoco thisSample, ISamplePoco otherSampleDs)
    {
        CopyFixFlagsFrom(thisSample.GetOrderedSolidRecipes(), otherSampleDs.GetOrderedSolidRecipes());
    }

    /// <summary>
    /// Rows present in the other sample, matched by ingredient oid, take both flags from it. Rows
    /// absent there get both flags cleared. Example: if the other sample has only ingredient X
    /// fixed, then X stays fixed and Y becomes unfixed.
    /// </summary>
    public static void CopyFixFlagsFrom(IEnumerable<ISolidRecipe> thisSample, IEnumerable<ISolidRecipe> otherSampleDs)
    {
        IDictionary<Guid, ISolidRecipe> dict = new Dictionary<Guid, ISolidRecipe>();
        foreach (var sr in otherSampleDs)
        {
            // The indexer overwrites, so if the other sample repeats an oid, its last row supplies
            // the flags.
            dict[sr.IngredientOid] = sr;
        }

        foreach (var thisSolidRecipe in thisSample)
        {
            if (!dict.ContainsKey(thisSolidRecipe.IngredientOid))
            {
                thisSolidRecipe.SetIsFixed(false);
                thisSolidRecipe.SetFixFormulationConcentration(false);
            }
            else
            {
                var isFix = dict[thisSolidRecipe.IngredientOid].GetIsFixedOrDefault();
                thisSolidRecipe.SetIsFixed(isFix);

                var isFixFormulationConcentration = dict[thisSolidRecipe.IngredientOid].GetFixFormulationConcentration();
                thisSolidRecipe.SetFixFormulationConcentration(isFixFormulationConcentration);
            }
        }
    }

    public static void CopyCommentFieldsToSolidRecipe(this ISamplePoco thisSample, ISamplePoco originalToCopyFrom)
    {
        CopyCommentFieldsToSolidRecipe(thisSample.GetOrderedSolidRecipes(), originalToCopyFrom.GetOrderedSolidRecipes());
    }

    public static void CopyCommentFieldsToSolidRecipe(IEnumerable<ISolidRecipe> thisSolidRecipes, IEnumerable<ISolidRecipe> originalSolidRecipesToCopyFrom)
    {
        // Both sequences are materialized so the nested loops do not enumerate them again for each
        // outer row.
        var thisRecipes = thisSolidRecipes.ToArray();
        var otherRecipes = originalSolidRecipesToCopyFrom.ToArray();
        // Each source row with a non-null comment writes it to the first target row with the same
        // oid. A null source comment never clears an existing one. When the source repeats an oid,
        // the later row's comment wins.
        foreach (var otherRecipe in otherRecipes)
        {
            foreach (var thisRecipe in thisRecipes)
            {
                if (thisRecipe.IngredientOid != otherRecipe.IngredientOid)
                {
                    continue;
                }

                if (otherRecipe.GetComment() != null)
                {
                    thisRecipe.SetComment(otherRecipe.GetComment());
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Correction factor 1 and offset 0.
    /// </summary>
    public static void SetRenderCorrectionDefault(this Sample thisSample)
    {
        thisSample.SetRenderCorrection(1, 0);
    }

    /// <summary>
    /// Sets the factor on every over-white spectrum and on its over-black partner when there is
    /// one. The offset parameter goes only to the sample's RenderCorrection.
    /// </summary>
    public static void SetRenderCorrection(this Sample thisSample, double instrumentCorrection, double instrumentOffset)
    {
        foreach (var measurementRow in thisSample.Measurements)
        {
            foreach (var spectrumRow in measurementRow.SpectraOverWhite)
            {
                spectrumRow.InstrumentCorrection = instrumentCorrection;

                if (spectrumRow.OverblackSpectrum != null)
                {
                    spectrumRow.OverblackSpectrum.InstrumentCorrection = instrumentCorrection;
                }
            }
        }

        thisSample.RenderCorrection = instrumentOffset;
    }

    public static double GetTotalAmount(this ISamplePoco sample, AmountTypeEnum amountType)
    {
        var recipes = sample.GetOrderedSolidRecipes();
        return TotalAmount(amountType, recipes);
    }

    /// <summary>
    /// An empty sequence sums to 0.
    /// </summary>
    public static double TotalAmount(AmountTypeEnum amountType, IEnumerable<ISolidRecipe> solidRecipes)
    {
        return solidRecipes.Sum(sr => sr.GetAmount(amountType));
    }

    /// <summary>
    /// A null sample is rejected with an empty message rather than the range text.
    /// </summary>
    public static Tuple<bool, string> CustomValidatorWithdrawalValidating(this ISamplePoco sample, double withdrawalAmount, AmountTypeEnum amountType)
    {
        if (sample == null)
        {
            return new Tuple<bool, string>(false, string.Empty);
        }

        // The upper limit is the sample's total amount for the same amount type.
        var maxAmount = sample.GetTotalAmount(amountType);

        return CustomValidatorWithdrawalValidating(withdrawalAmount, maxAmount);
    }

    /// <summary>
    /// The accepted range is 0 to maxAmount inclusive. Example: with max 100, a withdrawal of 100
    /// passes, while 100.5 or -1 fails with the message formatted with 100.
    /// </summary>
    public static Tuple<bool, string> CustomValidatorWithdrawalValidating(double withdrawalAmount, double maxAmount)
    {
        if (withdrawalAmount > maxAmount || withdrawalAmount < 0)
        {
            return new Tuple<bool, string>(false, string.Format(LiteralsResx.ValueNotBetweenZeroAndUpper, maxAmount));
        }

        return new Tuple<bool, string>(true, string.Empty);
    }

    /// <summary>
    /// Moves Binder rows ahead of all others, keeping the relative order within each group, then
    /// renumbers Sequence from 1. Example: Colorant, Binder, Solvent becomes Binder 1, Colorant 2,
    /// Solvent 3.
    /// </summary>
    public static void Rearrange(this Sample sample)
    {
        // Both groups are copied to arrays before the clear. The lazy Where queries would
        // otherwise read the emptied collection and re-add nothing.
        var binderRows = sample.SolidRecipes.Where(i => i.GetIngredientType() == IngredientType.Binder).ToArray();
        var otherRows = sample.SolidRecipes.Where(i => i.GetIngredientType() != IngredientType.Binder).ToArray();

        sample.SolidRecipes.ClearIKnowWhatIAmDoing();

        sample.SolidRecipes.AddRange(binderRows);
        sample.SolidRecipes.AddRange(otherRows);

        for (var i = 0; i < sample.SolidRecipes.Count; i++)
        {
            sample.SolidRecipes[i].Sequence = i + 1;
        }
    }

    /// <summary>
    /// Parses the SeWarning serial string into key-value pairs.
    /// </summary>
    public static Framework.Collections.KeyValuePairs GetSeWarnings(this ISamplePoco sample)
    {
        return Framework.Collections.KeyValuePairs.FromSerialString(sample.SeWarning);
    }

    /// <summary>
    /// Reorders rows by sequence only when the current order is not already strictly ascending;
    /// deleted rows are ignored for sorting and stay in the collection. When two live rows share a
    /// sequence, a later duplicate is re-added directly after the first row with that sequence.
    /// </summary>
    public static void RearrangeSolidRecipeRowsBySequence(this Sample sample)
    {
        // The SortedList keys each live row by sequence, so iterating it yields ascending sequence
        // order. The first row seen for a sequence claims its key.
        var solidRecipeRows = new SortedList<int, SolidRecipe>();
        var needsRearrange = false;
        // Starting at -1 means the first live row never sets the flag.
        var previousSequence = -1;
        var duplicateRows = new List<SolidRecipe>();
        foreach (var solidRecipe in sample.SolidRecipes)
        {
            if (solidRecipe.TrackingState != Selratia.Domain.Abstractions.Tracking.TrackingState.Deleted)
            {
                if (!solidRecipeRows.ContainsKey(solidRecipe.GetSequence()))
                {
                    solidRecipeRows.Add(solidRecipe.GetSequence(), solidRecipe);
                    // Only a newly seen sequence that is not greater than the previous one sets
                    // the flag. Duplicates go to the side list and leave the flag as it is.
                    // Example: 1, 3, 2 sets it at 2, while 1, 1, 2 does not.
                    if (previousSequence >= solidRecipe.GetSequence())
                    {
                        needsRearrange = true;
                    }

                    previousSequence = solidRecipe.GetSequence();
                }
                else
                {
                    duplicateRows.Add(solidRecipe);
                }
            }
        }

        // Nothing moves unless the flag was set.
        if (needsRearrange)
        {
            var toInsert = new List<SolidRecipe>();
            foreach (var sr in solidRecipeRows)
            {
                toInsert.Add(sr.Value);
                // Duplicates are placed right after the first row with their sequence, keeping
                // their original relative order.
                toInsert.AddRange(duplicateRows.Where(d => d.GetSequence() == sr.Key));
            }

            // Iterates backwards so each RemoveAt leaves earlier indices valid. Deleted rows stay,
            // and the sorted live rows are appended after them. Example: A(1), D(deleted), B(3),
            // C(2) becomes D, A, C, B.
            for (var i = sample.SolidRecipes.Count - 1; i >= 0; i--)
            {
                if (sample.SolidRecipes[i].TrackingState != Selratia.Domain.Abstractions.Tracking.TrackingState.Deleted)
                {
                    sample.SolidRecipes.RemoveAt(i);
                }
            }

            foreach (var ins in toInsert)
            {
                sample.SolidRecipes.Add(ins);
            }
        }
    }


    /// <summary>
    /// Looks only at the first Binder row; Leftover rows are not considered. A null sample, null
    /// collection or missing binder gives false. Otherwise the result is true if the heavy, paste
    /// or print-ready amount is negative, and the checks stop at the first negative.
    /// </summary>
    public static bool HasNegativeInkAmountForBinder(this ISampleWithSolidRecipes sample)
    {
        var binderRecipe = sample?.GetOrderedSolidRecipes()?.FirstOrDefault(sr => sr?.GetIngredientType() == IngredientType.Binder);
        if (binderRecipe == null)
        {
            return false;
        }

        if (binderRecipe.GetAmount(AmountTypeEnum.HeavyInk) < 0)
        {
            return true;
        }

        if (binderRecipe.GetAmount(AmountTypeEnum.PasteInk) < 0)
        {
            return true;
        }

        if (binderRecipe.GetAmount(AmountTypeEnum.PrintReadyInk) < 0)
        {
            return true;
        }

        return false;
    }
}
