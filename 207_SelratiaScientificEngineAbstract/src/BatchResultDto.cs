/*
 * Record returning a batch dosage together with its array of paste values.
 */
namespace Selratia.ScientificEngine.Abstractions;

public record BatchResultDto(double dosage, double[] paste);
