/*
 * Lists QTX UV content states: included, excluded or calibrated.
 */
namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
public enum QtxUVContentEnum
{
    Included,
    Excluded,
    Calibrated
}
