/*
 * Maps the engine model setting onto the engine's prediction model enum, one to one for four
 * models.
 */
using Selratia.Domain.Constants;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Extensions;

public static class ScientificEngineModelExtensions
{
    public static PredictionModel ToPredictionModelDto(this ScientificEngineModel model)
    {
        // LabSegmentedModel and ColorIntegralRgbModel have no prediction-model counterpart and
        // throw ArgumentException. Any value not named here throws ArgumentOutOfRangeException.
        return model switch
        {
            ScientificEngineModel.SimpleRegressionModel    => PredictionModel.SimpleRegression,
            ScientificEngineModel.FirstDeriveModel         => PredictionModel.FirstDerive,
            ScientificEngineModel.StrongIntegralModel      => PredictionModel.StrongIntegral,
            ScientificEngineModel.StrongIntegralRgbLabModel => PredictionModel.StrongIntegralRgbLab,
            ScientificEngineModel.LabSegmentedModel or ScientificEngineModel.ColorIntegralRgbModel
                => throw new ArgumentException($"No matching value in {nameof(PredictionModel)} for '{model}'", nameof(model)),
            _ => throw new ArgumentOutOfRangeException(nameof(model), model, "Unknown enum value")
        };
    }
}
