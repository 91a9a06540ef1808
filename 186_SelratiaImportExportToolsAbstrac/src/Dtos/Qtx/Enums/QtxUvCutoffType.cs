/*
 * Lists QTX UV cutoffs; default 0 is Cutoff_400, while None is 4.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos.Qtx.Enums;

public enum QtxUvCutoffType
{
    Cutoff_400,
    Cutoff_420,
    Cutoff_460,
    Cutoff_480,
    None,
}
