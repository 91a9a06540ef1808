/*
 * Record states: DEFAULT is 0, DELETED 1, INACTIVE 2.
 */
namespace Selratia.Domain.Constants;

public enum RECORD_STATUS
{
    DEFAULT,
    DELETED,
    INACTIVE,
}
