/*
 * Observer codes 2 and 10, plus Wildcard 0 as the default.
 */
namespace Selratia.Domain.Constants;

public enum StdObserverEnum
{
    Wildcard = 0,
    Two = 2,
    Ten = 10,
}
