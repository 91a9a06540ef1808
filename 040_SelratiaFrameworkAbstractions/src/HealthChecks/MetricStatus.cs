/*
 * Bit-flag metric states, one bit each, so a status can combine values: Warning |
 * AutoHealingSuggested gives 2 + 8 = 10.
 */
using System;

namespace Selratia.Framework.Abstractions.HealthChecks
{
    [Flags]
    public enum MetricStatus
    {
        None = 0b_0000_0000,
        Ok = 0b_0000_0001,
        Warning = 0b_0000_0010,
        Error = 0b_0000_0100,
        AutoHealingSuggested = 0b_0000_1000,
        IsReachable = 0b_0001_0000,
        UnknownMetric = 0b_0010_0000,
    }
}
