using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Base class for prediction correction modes.
    /// </summary>
    // Serialization discriminators for JSON polymorphic deserialization
    [JsonDerivedType(typeof(FromScratchDto), "fromScratch")]
    [JsonDerivedType(typeof(PredictionDto), "prediction")]
    [JsonDerivedType(typeof(MinimalAdditionDto), "minimalAddition")]
    [JsonDerivedType(typeof(AdditionWithTargetAmountDto), "additionWithTargetAmount")]

    public abstract record CorrectionModeDto(double[] current_ingredient_amounts);
}
