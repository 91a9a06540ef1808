using Selratia.Domain.Abstractions.Tracking;
namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

/// <summary>
///     All settings for specific QC standard in one MeasurementPoint
/// </summary>
[Serializable]
public class QcGridChartSettings : ModelBase
{
}
