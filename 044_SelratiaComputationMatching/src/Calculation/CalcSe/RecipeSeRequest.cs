/*
 * Groups a target sample with physical samples, pigments, substrates, a list of lights, expert
 * keys, a PredictionModel and an integer MaxIter into one positional record.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record RecipeSeRequest(ColibriTargetSampleDto TargetSample,List<ColibriPhysicalSampleDto> PhysicalSamples, List<ColibriPigmentDto> Pigments, List<ColibriMeasuredSubstrateDto> Substrates, List<LightDto> Lights, PredictionModel Model, List<ExpertKeyDto> Keys, int MaxIter);
