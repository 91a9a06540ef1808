/*
 * Auto-assignment defaults. The initial MaxDeltaE of 10 lies within the allowed range of 0 to 100
 * set by the next two members. The remaining members are boolean switches.
 */
namespace Selratia.Domain.Constants
{
    public static class AutoAssignmentDefault
    {
        public const double MaxDeltaE = 10.0;
        public const double MaximumAllowedMaxDeltaE = 100;
        public const double MinimumAllowedMaxDeltaE = 0;
        public const bool AutomaticallyCloseDialogWhenAllMeasurementsAreAssigned = true;
        public const bool AlwaysAutoAssignSingleTarget = true;
        public const bool ForceSubstrateMeasurement = false;
    }
}
