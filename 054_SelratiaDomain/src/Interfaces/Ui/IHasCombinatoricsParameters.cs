using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.Domain.Interfaces.Ui;

/// <summary>
/// The combinatorics parameters are fetched on each call rather than held as a property.
/// </summary>
public interface IHasCombinatoricsParameters
{
  /// <remarks>
  /// When a job has been loaded or matching has not yet been run this method might return null.
  /// </remarks>
  CombinatoricsParameters CombinatoricsParameters();
}
