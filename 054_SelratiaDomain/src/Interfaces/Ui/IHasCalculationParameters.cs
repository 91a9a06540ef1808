using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

namespace Selratia.Domain.Interfaces.Ui;

/// <summary>
/// The calculation parameters come from the job aggregate's blob types and are read through a
/// method call.
/// </summary>
public interface IHasCalculationParameters
{
  /// <remarks>
  /// When a job has been loaded or matching has not yet been run this method might return null.
  /// </remarks>
  CalculationParameters CalculationParameters();
}
