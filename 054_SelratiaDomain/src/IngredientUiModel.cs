/*
 * Wraps up to three versions of one recipe ingredient (physical, predicted and last physical) and
 * exposes their amounts in one amount type, rounded to NumDigits, along with two derived addition
 * amounts. Each setter writes through to the wrapped ingredient and then raises change
 * notifications for every shown property derived from it. The extension class builds these models
 * by matching physical and predicted ingredients on IngredientOid, and turns a list of models back
 * into plain ingredient lists.
 */
using System;
using System. Collections. Generic;
using System. Diagnostics. CodeAnalysis;
using System. Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Static;

namespace Selratia.Domain.Tuples;

public class IngredientUiModel<TIngredient> : NotifyingObject, IEntity<Guid>, IHasReadableOid<Guid> where TIngredient : class, IRecipeIngredient
{
    public IngredientUiModel(TIngredient physicalSampleIngredient, TIngredient? predictedSampleIngredient, AmountType amountType, int numDigits, BatchCorrectionModeTypeSafe batchCorrectionMode, TIngredient? lastPhysicalSampleIngredient = null)
    {
        PhysicalSampleIngredient = physicalSampleIngredient;
        PredictedSampleIngredient = predictedSampleIngredient;
        LastPhysicalSampleIngredient = lastPhysicalSampleIngredient;
        AmountType = amountType;
        NumDigits = numDigits;
        BatchCorrectionMode = batchCorrectionMode;
        // Oid is copied once from IngredientOid. It is Guid.Empty when neither ingredient is
        // present, and it does not follow a later reassignment of PredictedSampleIngredient.
        Oid = IngredientOid;
    }
 
    #region Ingredient
 
    [DoNotSerializeToUi]
    public TIngredient? LastPhysicalSampleIngredient { get; }
    [DoNotSerializeToUi]
    public TIngredient? PhysicalSampleIngredient { get; }
    
    [DoNotSerializeToUi]
    public TIngredient? PredictedSampleIngredient { get; set; }
    [DoNotSerializeToUi]
    public AmountType AmountType { get; }
    [DoNotSerializeToUi]
    public int NumDigits { get; }
    [DoNotSerializeToUi]
    public BatchCorrectionModeTypeSafe BatchCorrectionMode { get; }
 
    /// <summary>
    /// An empty or null physical name falls back to the predicted name, but ProductCode below falls
    /// back only on null.
    /// </summary>
    public string IngredientName => string.IsNullOrEmpty(PhysicalSampleIngredient?.IngredientName) ? PredictedSampleIngredient?.IngredientName ?? "<?>" : PhysicalSampleIngredient!.IngredientName;
    public string ProductCode => PhysicalSampleIngredient?.ProductCode ?? PredictedSampleIngredient?.ProductCode ?? "<?>";

    public int Sequence
    {
        // The physical value wins. The setter writes both ingredients so that they keep the same
        // sequence.
        get => PhysicalSampleIngredient?.GetSequence() ?? PredictedSampleIngredient?.GetSequence() ?? 0;
        set
        {
            PhysicalSampleIngredient?.SetSequence(value);
            PredictedSampleIngredient?.SetSequence(value);
        }
    }

    public string ColorPreview => PhysicalSampleIngredient?.GetColorPreview() ?? PredictedSampleIngredient?.GetColorPreview() ?? "";

    public Guid IngredientOid => PhysicalSampleIngredient?.IngredientOid ?? PredictedSampleIngredient?.IngredientOid ?? Guid.Empty;

    public double LastPhysicalAmountInUserUnits
    {
        get
        {
            // Rounding uses AwayFromZero, so with NumDigits 0 an amount of 2.5 reads as 3 and -2.5
            // reads as -3.
            return Math.Round(LastPhysicalAmount, NumDigits, MidpointRounding.AwayFromZero);
        }
        set
        {
            // The unrounded value is stored; with no last physical ingredient nothing is stored,
            // but the notifications are still raised. The addition amount is notified because it
            // subtracts this value.
            LastPhysicalSampleIngredient?.SetAmount(value, AmountType.Enum);
            OnPropertyChanged(nameof(LastPhysicalAmountInUserUnits));
            OnPropertyChanged(nameof(LastPhysicalAdditionAmountInUserUnits));
        }
    }

    /// <summary>
    /// A missing ingredient counts as an amount of 0, and so do the other private amount properties
    /// below.
    /// </summary>
    private double LastPhysicalAmount => LastPhysicalSampleIngredient?.GetAmount(AmountType.Enum) ?? 0;

    public double PhysicalAmountInUserUnits
    {
        get
        {
            return Math.Round(PhysicalAmount, NumDigits, MidpointRounding.AwayFromZero);
        }
        set
        {
            PhysicalSampleIngredient?.SetAmount(value, AmountType.Enum);
            OnPropertyChanged(nameof(PhysicalAmountInUserUnits));
            // A physical change shifts both addition amounts, because one subtracts it and the
            // other is subtracted from it.
            OnPropertyChanged(nameof(AdditionAmountInUserUnits));
            OnPropertyChanged(nameof(LastPhysicalAdditionAmountInUserUnits));
        }
    }

    private double PhysicalAmount => PhysicalSampleIngredient?.GetAmount(AmountType.Enum) ?? 0;
    public double LastPhysicalAdditionAmountInUserUnits
    {
        get
        {
            var result = PhysicalAmount - LastPhysicalAmount;

            // The difference is rounded and then clamped at zero. For example, physical 10 and
            // last 7.5 read as 2.5, while physical 6 and last 7.5 read as 0.
            return Math.Max(0, Math.Round(result, NumDigits, MidpointRounding.AwayFromZero));
        }
        set
        {
            // The new physical amount is the rounded last amount plus the value, so last 7.5 plus
            // 2 stores 9.5. Unlike AdditionAmountInUserUnits, this setter does not clamp negative
            // values.
            PhysicalAmountInUserUnits = LastPhysicalAmountInUserUnits + value;
            OnPropertyChanged(nameof(PhysicalAmountInUserUnits));
            OnPropertyChanged(nameof(LastPhysicalAdditionAmountInUserUnits));
        }
    }

    public double PredictedAmountInUserUnits
    {
        get
        {
            return Math.Round(PredictedAmount, NumDigits, MidpointRounding.AwayFromZero);
        }
        set
        {
            PredictedSampleIngredient?.SetAmount(value, AmountType.Enum);

            OnPropertyChanged(nameof(AdditionAmountInUserUnits));
            OnPropertyChanged(nameof(PredictedAmountInUserUnits));
        }
    }
    
    private double PredictedAmount => PredictedSampleIngredient?.GetAmount(AmountType.Enum) ?? 0;

    public bool IsAdditionMode => BatchCorrectionMode.IsAdditionMode;
    
    public double AdditionAmountInUserUnits
    {
        get
        {
            var result = PredictedAmount - PhysicalAmount;

            // For example, predicted 12 and physical 10 read as 2. A predicted amount below the
            // physical one reads as 0.
            return Math.Max(0, Math.Round(result, NumDigits, MidpointRounding.AwayFromZero));
        }
        set
        {
            // Negative additions are allowed only outside addition mode. Even then the getter
            // still reports 0, because it clamps.
            if (IsAdditionMode && value < 0)
                value = 0;
            
            // The value is added to the rounded physical amount, so physical 10 plus 2 stores a
            // predicted amount of 12.
            PredictedAmountInUserUnits = PhysicalAmountInUserUnits + value;
            OnPropertyChanged(nameof(PredictedAmountInUserUnits));
            OnPropertyChanged(nameof(AdditionAmountInUserUnits));
        }
    }

    public bool? Fix
    {
        // This is null when there is no physical ingredient.
        get => PhysicalSampleIngredient?.GetIsFixedOrDefault();
        set
        {
            // Assigning null stores false.
            PhysicalSampleIngredient?.SetIsFixed(value ?? default);
            OnPropertyChanged();
        }
    }
 
    #endregion

    public Guid Oid { get; set; }
}

public static class IngredientUiModelExtension
{
	public static List<TIngredient> GetPredictedIngredients<TIngredient>(this IEnumerable<IngredientUiModel<TIngredient>> ingredientUiModels) where TIngredient : class, IRecipeIngredient
	{
		// Null models and models without a predicted ingredient are skipped, and input order is
		// kept.
		return ingredientUiModels.Where(d => d?.PredictedSampleIngredient != null).Select(d => d.PredictedSampleIngredient).ToList();
	}

	public static List<TIngredient> GetPhysicalIngredients<TIngredient>(this IEnumerable<IngredientUiModel<TIngredient>> ingredientUiModels)  where TIngredient : class, IRecipeIngredient
	{
		// Null models and models without a physical ingredient are skipped, and input order is
		// kept.
		return ingredientUiModels.Where(d => d?.PhysicalSampleIngredient != null).Select(d => d.PhysicalSampleIngredient).ToList();
	}
    
	// Extension form (this): used by the web UI, which calls it on the physical ingredients.
	[return: NotNull]
	public static List<IngredientUiModel<TIngredient>> Create<TIngredient>(this IList<TIngredient> physicalRecipes, IList<TIngredient> predictedIngredients, AmountType amountType, int numDigits, BatchCorrectionModeTypeSafe batchCorrectionMode, IList<TIngredient>? lastPhysicalIngredients = null, JobMeasurementRecipe? jobMeasurementRecipe = null) where TIngredient : class, IRecipeIngredient
	{
		// Physical ingredients come first in their input order, then predicted-only ones. For
		// example, physical A,B with predicted B,C gives (A,none), (B,B), (none,C).
		List<IngredientUiModel<TIngredient>> result = new();
		// Every physical oid is recorded here so that the second loop skips predicted ingredients
		// that are already paired.
		HashSet<Guid> physicalIngredientOids = [];
		
		foreach (var physicalRecipe in physicalRecipes)
		{
			physicalIngredientOids.Add(physicalRecipe.IngredientOid);
    
			// Only the first predicted match is paired. Later predicted entries with the same oid
			// are dropped in the second loop, because the oid is in the set.
			var predictedIngredient = predictedIngredients.FirstOrDefault(i => i.IngredientOid == physicalRecipe.IngredientOid);
			// This is null when no last-physical list is given or none of its entries matches.
			var lastPhysicalIngredient = lastPhysicalIngredients?.FirstOrDefault(i => i.IngredientOid == physicalRecipe.IngredientOid) ?? null;
			
    
			var item = new IngredientUiModel<TIngredient>(physicalRecipe, predictedIngredient, amountType, numDigits, batchCorrectionMode, lastPhysicalIngredient);
			result.Add(item);
		}
		
		foreach (var predictedIngredient in predictedIngredients)
		{
			if (!physicalIngredientOids.Contains(predictedIngredient.IngredientOid))
			{
				// Predicted-only models get no last physical ingredient, so their last-physical
				// amounts read 0.
				var item = new IngredientUiModel<TIngredient>(null, predictedIngredient, amountType, numDigits, batchCorrectionMode);
				result.Add(item);
			}
		}
		
		// The list goes through IngredientUiModelOrder only when a job measurement recipe is
		// supplied; otherwise the construction order is returned.
		if (jobMeasurementRecipe != null)
			return IngredientUiModelOrder<TIngredient>.Order(result, jobMeasurementRecipe);

		return result;
	}
}
