/*
 * Lists QTX UV content states; default value 0 means Included.
 */
namespace Selratia.ImportExportTools.Abstractions.Dtos.Qtx.Enums;

public enum QtxUvContentType
{
    Included,
    Excluded,
    Calibrated
}
