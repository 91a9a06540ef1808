/*
 * Compile-time job setting defaults; of these, only the job name is required by default.
 */
namespace Selratia.Domain.Constants;

public static class JobSettingsDefault
{
    public const bool SingleTargetJob = false;
    public const bool ThicknessMandatory = false;
    public const bool MeasurementNameMandatory = false;
    public const bool JobNameMandatory = true;
}
