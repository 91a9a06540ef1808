using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

namespace Selratia.Domain.Interfaces.Ui;

/// <summary>
/// The expert system parameters are read through a method, like the other blob accessors.
/// </summary>
public interface IHasExpertSystemParameters
{
  /// <remarks>
  /// When a job has been loaded or matching has not yet been run this method might return null.
  /// </remarks>
  ExpertSystemParameters ExpertSystemParameters();
}
