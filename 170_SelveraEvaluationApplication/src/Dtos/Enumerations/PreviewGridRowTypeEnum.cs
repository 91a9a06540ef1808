/*
 * Tells whether a preview grid row is a standard or a batch.
 */
namespace Selvera.Evaluation.Application.Dtos.Enumerations;

public enum PreviewGridRowTypeEnum
{
    Standard = 0,
    Batch = 1
}
