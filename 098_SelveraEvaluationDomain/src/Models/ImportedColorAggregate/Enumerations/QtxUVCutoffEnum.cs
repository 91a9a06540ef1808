/*
 * Lists QTX UV cutoff options, named by wavelength from 400 to 480.
 */
namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
public enum QtxUVCutoffEnum
{
    Cutoff_400,
    Cutoff_420,
    Cutoff_460,
    Cutoff_480
}
