/*
 * Read-only flags for each reason a strip chart entry can be invalid.
 */
namespace Selratia.Domain.Interfaces.Services.Job;

public interface IStripChartInvalidInformation
{
  bool InkDefinitionInvalid { get; }
  bool NoMeasurement { get; }
  bool CustomPropertiesInvalid { get; }
  bool IsMemberOfAnInvalidGroup { get; }
}
