/*
 * Flags for axis display, where BOTH (3) equals VALUES | LABELS (1 | 2).
 */
using System;

namespace Selratia.Domain.Constants
{
    [Flags]
    public enum AXIS_TYPE
    {
        NONE = 0,
        VALUES = 1,
        LABELS = 2,
        BOTH = 3
    }
}
