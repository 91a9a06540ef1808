/*
 * Record of spectral values with an integer start and step, unvalidated.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record SpectralDataDto(
    int Start, int Step,
    double[] Values);
