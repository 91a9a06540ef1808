/*
 * Picks which colors an import takes; StandardsOnly is the zero default.
 */
namespace Selvera.Evaluation.Application.Dtos;

public enum ImportTypeEnum
{
    StandardsOnly,
    BatchesOnly,
    StandardsAndBatches
}
