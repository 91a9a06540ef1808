using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

/// <summary>
///     Request DTO for scientific engine correction calculation.
/// </summary>
/// <param name="CorrectionInput">The correction calculation input payload.</param>
public record CalculateCorrectionSeRequest(ColibriCorrectionInputDto CorrectionInput);
