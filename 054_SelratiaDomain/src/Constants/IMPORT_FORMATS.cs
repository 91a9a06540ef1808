/*
 * Five import format choices, implicitly numbered 0 through 4 in order.
 */
namespace Selratia.Domain.Constants;

public enum IMPORT_FORMATS
{
    XML,
    CSV,
    TAGGED,
    FIX_NUMBER_OF_LINES,
    SPREADSHEET,
}
