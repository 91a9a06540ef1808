using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
///     Request DTO for scientific engine ink-optical-data calculation.
/// </summary>
/// <param name="Input">The ink-optical-data calculation input payload.</param>
public record CalculateInkOpticalDataSeRequest(ColibriInkOpticalDataCalculationInputDto Input);
