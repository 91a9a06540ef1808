/*
 * Limit preference, choosing between preferring target or job limits and using only one source.
 */
namespace Selratia.Domain.Constants
{
    public enum ColorQualityLimitPreferenceEnum
    {
        PreferTargetLimits=0,
        PreferJobLimits=1,
        OnlyUseTargetLimits=2,
        OnlyUseJobLimits=3,
    }
}
