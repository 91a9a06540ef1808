/*
 * Holds one double constant, DEFAULT_INSTRUMENT_OFFSET, whose value is zero.
 */
#region Using Directives

using Selratia.Produce.Cq.Entities.Common.Enums;

#endregion

namespace Selratia.Produce.Cq.Entities.Constants
{
    public static class CQSampleConstants
    {
        public const double DEFAULT_INSTRUMENT_OFFSET = 0;
    }
}
