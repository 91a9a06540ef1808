/*
 * Presents one recipe correction option by pairing a physical and a predicted job measurement. The
 * constructor stores both and builds the ingredient UI rows from their two ingredient lists under
 * the given amount type, digit count and correction mode. The totals, the recommendation flag and
 * the Oid are then derived on each read from the stored data.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.Tuples;

public class RecipeCorrectionSuggestion
{
    /// <summary>
    /// Kept private so that GetPrediction and GetPhysical are the only way out, and so that
    /// Recommended and Oid can read the predicted recipe.
    /// </summary>
    private readonly JobMeasurement prediction;
    private readonly JobMeasurement physical;
    private readonly BatchCorrectionModeTypeSafe mode;

    public RecipeCorrectionSuggestion(
        JobMeasurement physicalJobMeasurement,
        JobMeasurement predictedJobMeasurement,
        double deltaEUser,
        string deltaTypeDisplayName,
        AmountType amountType,
        int numDigits,
        BatchCorrectionModeTypeSafe batchCorrectionMode,
        bool isVirtual
    )
    {
        prediction = predictedJobMeasurement;
        physical = physicalJobMeasurement;
        
        DeltaEUser = deltaEUser;
        DeltaTypeDisplayName = deltaTypeDisplayName;
        IsVirtual = isVirtual;
        mode = batchCorrectionMode;

        // The ingredient list is built once, here; both totals below sum over this list on every
        // read.
        Ingredients = IngredientUiModelExtension.Create(
            physicalJobMeasurement.MeasurementRecipe.Ingredients,
            predictedJobMeasurement.MeasurementRecipe.Ingredients,
            amountType,
            numDigits,
            batchCorrectionMode);
    }

    public bool IsVirtual { get; }

    /// <summary>
    /// The option is recommended only when the predicted recipe has no transient warnings and
    /// DeltaEUser is strictly below 5. For example, 4.9 with zero warnings gives true, while 5.0 or
    /// any single warning gives false.
    /// </summary>
    public bool Recommended =>  prediction.MeasurementRecipe.TransientWarnings.Count == 0
                                && DeltaEUser < 5;

    public double DeltaEUser { get; }
    public string DeltaTypeDisplayName { get; }

    public bool IsAdditionMode => mode.IsAdditionMode;
    
    /// <summary>
    /// Recomputed on each access; an empty ingredient list gives 0.
    /// </summary>
    public double TotalAdditionInUserUnits 
        => Ingredients.Sum(i => i.AdditionAmountInUserUnits);

    public double TotalAmountInUserUnits
        => Ingredients.Sum(i => i.PredictedAmountInUserUnits);

    /// <summary>
    /// The suggestion's identity is the predicted recipe's Oid, not the physical one's.
    /// </summary>
    public Guid Oid => prediction.MeasurementRecipe.Oid;

    public JobMeasurement GetPrediction()
        => prediction;

    public JobMeasurement GetPhysical()
        => physical;
    
    public List<IngredientUiModel<JobRecipeIngredient>> Ingredients { get; }
}
