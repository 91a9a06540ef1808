/*
 * Chooses whether tone value tolerances use Sctv or DeltaSctv values.
 */
namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings
{
    public enum ToneValueChartToleranceTypeEnum
    {
        Sctv,
        DeltaSctv
    }
}
