/*
 * Production data states numbered 0 to 6 in order, NEW first.
 */
namespace Selratia.Domain.Constants;

public enum PRODUCTION_DATA_STATE
{
    NEW,
    READY,
    DISPENSED,
    COMPLETED,
    NEEDS_QC,
    NEEDS_CORRECTION,
    NEEDS_RECIPE,
}
