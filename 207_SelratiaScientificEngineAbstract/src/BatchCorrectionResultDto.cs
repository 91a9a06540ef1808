/*
 * Record carrying corrected concentrations, paste values, a fit-calculation flag and the batch
 * amount.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record BatchCorrectionResultDto(double[] concentration, double[] paste, bool calc_fit, double batch_amount);
