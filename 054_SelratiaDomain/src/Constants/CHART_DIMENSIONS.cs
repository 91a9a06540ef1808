/*
 * Marked Obsolete, so any use of this enum produces a compiler warning.
 */
using System;

namespace Selratia.Domain.Constants
{

    [Obsolete("Not used and could be deduced from RowSize")]
    public enum CHART_DIMENSIONS
    {
        STRIP = 1,
        CHART = 2
    }
}
