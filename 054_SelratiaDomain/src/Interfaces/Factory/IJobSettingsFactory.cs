/*
 * Declares three operations that each take a ColorQuality and return nothing, so any effect comes
 * through side effects.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobSettingsFactory
    {
        void SetSettings(ColorQuality colorQuality);
        void SetJobVisibilitySettings(ColorQuality colorQuality);
        void CreateJobLayoutSettings(ColorQuality aColorQuality);
    }
}
